/*
 * Loads and saves a drug stock-out document, with the form's state held in the shared Model.
 * LoadData sets the title and editability from the view mode and fills the lookup tables (units,
 * dosage forms, departments, places, ways, material codes). When an id is given, it then loads
 * that document through DoAction. CommandSaveData validates the form, builds a remark and a JSON
 * detail list from Model.Items, and posts a header dictionary to YkOutStockRecApi.Save. Save
 * indexes Departments, Waies and Places, so it depends on LoadData having filled them first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YaoKu.Constant;
using System.Text.RegularExpressions;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using Newtonsoft.Json;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinChuKuFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinChuKuFragment : FragmentList
    {
        /// <summary>
        /// LoadData
        /// </summary>
        /// <param name="documentId"></param>
        protected async void LoadData(string documentId)
        {
            // The method is async void, so callers cannot await it. Any failure, including one
            // from the awaited API or DoAction, shows up only through Model.ShowMessage.
            try
            {
                Model.ModuleId = MODULE_ID;
                Model.WaitMessage = "正在加载数据...";
                // A Mode outside these four cases leaves IsEditable and Title unchanged.
                switch (Model.Mode)
                {
                    case ViewMode.Add:
                        Model.IsEditable = true;
                        Title = Model.Title = "药品出库";
                        break;

                    case ViewMode.Edit:
                        Model.IsEditable = true;
                        Title = Model.Title = "药品出库：" + documentId;
                        break;

                    case ViewMode.Audit:
                        Model.IsEditable = false;
                        Title = Model.Title = "药品出库：" + documentId;
                        break;

                    case ViewMode.View:
                        Model.IsEditable = false;
                        Title = Model.Title = "药品出库：" + documentId;
                        break;
                }

                Model.Author = His.Common.His.his.UserAccount;
                Model.AuthorName = His.Common.His.his.UserName;

                var m = Model;
                var units = await BaseUnitApi.List(His.Common.His.his.HospitalCode);
                // If the API returns null, Units stays null, and both KVColumns entries below then
                // map to null. Unit ids are turned into strings so the keys match the other
                // string-keyed lookups.
                m.Units = units?.ToDictionary(x => (object)x.Id.ToString(), x => (object)x.Name);

                Model.KVColumns = new Dictionary<string, IDictionary<object, object>>
                {
                    {"PackingUnit", Model.Units },
                    {"UnitGp", Model.Units }
                };

                Model.Dosages = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Jx).ToDictionary(x => (object)x.Code, x => (object)x.Name);
                Model.Departments = LocalCachedQuery<CachedDepartment>.New().Query().ToDictionary(x => (object)x.Id.ToString(), x => (object)x.Name);
                // An index of -1 means nothing is selected. A department is preselected only when
                // exactly one exists.
                Model.DepartmentIndex = Model.Departments.Count == 1 ? 0 : -1;

                Model.Places = HisLocalCacheUtil.YaoKuMap(false, false);
                // The first place is always selected here. After a save, the reset in
                // CommandSaveData selects a place only when there is exactly one.
                Model.PlaceIndex = 0;

                var ways = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Wfs);

                // An id containing "TY" anywhere (e.g. "TY001" gives IndexOf 0) keeps every way
                // and locks the way choice. A null id yields -1, so it takes the filtered branch.
                if ((documentId?.IndexOf("TY") ?? -1) > -1)
                {
                    Model.Waies = ways.ToDictionary(x => (object)x.Code, x => (object)x.Name);
                    Model.IsEnableWay = false;
                    Model.IsWayEnable = false;
                }
                else
                {
                    // Keeps only ways whose InSys column equals "0". A way where the lookup gives
                    // null fails the comparison and is dropped.
                    ways = ways.Where(it => it.ColValue.Where(col => col.Name == "InSys").HasValue()?.Value == "0").ToList();
                    if (Model.IsEnableAdd)
                    {
                        // In add mode the list is narrowed further, to ways flagged IsDefault "1".
                        ways = ways.Where(it => it.ColValue.Where(col => col.Name == "IsDefault").HasValue()?.Value == "1").ToList();
                    }
                    Model.Waies = ways.ToDictionary(x => (object)x.Code, x => (object)x.Name);
                    Model.IsEnableWay = true;
                    Model.IsWayEnable = true;
                }
                Model.WayIndex = Model.Waies.Count == 1 ? 0 : -1;

                Model.IsEnableDate = true;

                // The document loads after the lookups and filters above are in place, and only
                // for a non-blank id.
                if (!string.IsNullOrWhiteSpace(documentId))
                {
                    Model.WaitMessage = "正在加载单据...";
                    await DoAction(documentId);
                }

                var ymCodes = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                // Duplicate codes in the cache make ToDictionary throw, and the whole load is
                // reported as failed. The cached rows are ExpandoObjects, read by key through their dictionary.
                Model.MaterialModes = ymCodes.ToDictionary(x => ((IDictionary<string, object>)x)["Code"], x => ((IDictionary<string, object>)x)["Code"]);

                // CommandSaveData reads this flag to decide whether an empty supplier is
                // acceptable.
                Model.IsAllowEmptyGys = HisModule.HaveHisParam(MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100331, HisSysParam.IS_USEING_PARAM_VALUE, "允许供应商为空");

                Model.HospitalCode = His.Common.His.his.HospitalCode;

                Model.ClearError();
                Focus();
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, "加载药品出库数据失败！", RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }
        
        /// <summary>
        /// CommandSaveData
        /// </summary>
        /// <param name="isSave"></param>
        protected async void CommandSaveData(bool isSave)
        {
            var action = isSave ? "保存" : "调拨";
            try
            {
                if (!Model.Validate())
                {
                    // Reverse, Union, Reverse puts the summary line first and the field errors
                    // after it, in order. For example, [a, b] becomes [summary, a, b]. Union also
                    // drops duplicate messages.
                    var msgs = Model.Errors.Select(e => e).Reverse().Union(new string[] { "数据验证未通过！" }).Reverse();

                    throw new Exception(string.Join("\r\n", msgs.ToArray()));
                }

                // This runs before TotalRetail and TotalCost are copied into the request.
                OnCommandStatistics(null);

                // A supplier is required only when the supplier parameter is on and empty
                // suppliers are not allowed. This check returns before WaitMessage is set.
                if (HisModule.HaveSplerParam(MODULE_ID, HisSysParam.IS_USEING_PARAM_VALUE, "") && !Model.IsAllowEmptyGys && string.IsNullOrWhiteSpace(Model.ManufacturerId))
                {
                    WdWinUtils.Alert(Messager, "供应商不能为空！", RenneZa.Common.Constant.IconType.Warning, "提示");
                    return;
                }

                Model.WaitMessage = $"正在{action}单据...";

                var remark = Model.Remark;
                if (Model.IsEnableDepartment)
                {
                    // A DepartmentIndex of -1 makes this indexer throw. That surfaces as a
                    // failed-save message.
                    var dept = Model.Departments.ToList()[Model.DepartmentIndex];
                    var deptName = dept.Key as string;
                    // Only the text after the first dot is kept, so "12.34" gives "34". A dot at
                    // position 0 leaves the key whole.
                    var pointIdx = deptName.IndexOf(".");
                    if (pointIdx > 0)
                    {
                        deptName = deptName.Substring(pointIdx + 1);
                    }
                    // Any earlier department tag is removed before the new one is appended. For
                    // example, saving "abc[申请科室:5]" with key "5" again gives "abc[申请科室:5]", not a
                    // doubled tag.
                    remark = Regex.Replace(remark ?? "", @"(\[申请科室[\s]*\:[^\]]+\])", "");
                    remark += "[申请科室:" + deptName + "]";
                }

                // Each row with Code filled but no AppflagName adds one line to the error text,
                // and any such row stops the save before anything is sent.
                var detailData = Model.Items.ToList().FindAll(it =>
                {
                    var item = it as dynamic;
                    return !string.IsNullOrWhiteSpace(item.Code) &&
                        string.IsNullOrWhiteSpace(item.AppflagName);
                });
                string errors = "";
                if (detailData.Count > 0)
                {
                    foreach (dynamic item in detailData)
                    {
                        errors += string.Format("去药品缓存中查询不到{0}信息,请更新药品缓存!\r\n", (object)item.Name);
                    }
                }
                if (!string.IsNullOrWhiteSpace(errors))
                {
                    throw new Exception(errors);
                }

                // The lookups below read these converted key names (the typed 出库数量 operationCount becomes
                // Operationcount). A missing key throws KeyNotFoundException and the save fails.
                var detailRows = Renneza.Service.Client.Data.DbDataConvert.ParseCameCaseList<Dictionary<string, object>>(
                    Model.Items.Select(it => it as IDictionary<string, object>).ToList(), '_');

                var detailList = new List<dynamic>();
                // Each converted row becomes one anonymous detail object. Property names such as
                // AppfylagCode are kept as written and become the JSON field names.
                detailRows.ForEach(it => detailList.Add(new
                {
                    Code = it["PackingGoodsCode"],
                    Num = it["Operationcount"],
                    UnitCode = it["PackingUnit"],
                    PackingNum = it["Multiple"],
                    UnitCodeOfPacking = it["UnitGp"],
                    Cost = it["CostPrice"],
                    BatchNumber = it["BatchNo"],
                    Price = it["RetailPrice"],
                    ProduceDate = it["ProduceDate"],
                    AppfylagCode = it["AppflagCode"],
                    Barcode = it["Barcode"],
                    SpecialFlag = it["SpecialFlag"],
                    AfterTreatment = it["Turnout"],
                    BuyCode = it["BuyCode"]
                }));
                // The details are serialized to a string, so drugDetails travels as JSON text
                // nested inside the request dictionary.
                var detailJson = JsonConvert.SerializeObject(detailList, ServiceRequestV2.CamelCaseSettings);

                // State DJZT02 is used for a save and DJZT03 for the transfer action. The author
                // is sent as the hospital code followed by the account.
                var data = new Dictionary<string, object>
                    {
                        { "code", Model.DocumentNumber },
                        { "remark", remark },
                        { "manufacturer", Model.ManufacturerId },
                        { "fs0", Model.WayValue},
                        { "fs1", Model.PlaceValue },
                        { "totalRetail", Model.TotalRetail },
                        { "totalCost", Model.TotalCost },
                        { "fs5", Model.DepartmentValue},
                        { "state", isSave ? "DJZT02" : "DJZT03" },
                        { "author", His.Common.His.his.HospitalCode + Model.Author },
                        { "hospitalCode", His.Common.His.his.HospitalCode },
                        { "drugDetails", detailJson }
                    };

                // The returned message is shown to the user in both outcomes below.
                var message = await YkOutStockRecApi.Save(data);

                // Outside add mode, the fragment closes after the modal confirmation. In add mode,
                // the form is cleared so the next document can be entered.
                if (Model.Mode != ViewMode.Add)
                {
                    MessageBox.Show(this.ParentWindow, $"单据{action}成功！\r\n{message}", $"{action}单据", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    Close();
                }
                else
                {
                    Model.Remark = null;

                    Model.TotalCost = 0;
                    Model.TotalRetail = 0;

                    Model.DocumentNumber = null;
                    Model.ManufacturerId = null;
                    Model.ManufacturerName = null;

                    Model.IsEnablePlace = true;
                    // Way and place are reselected only when exactly one option exists. Otherwise
                    // the index is -1 and the user must choose again.
                    Model.WayIndex = Model.Waies.Count == 1 ? 0 : -1;
                    Model.PlaceIndex = Model.Places.Count == 1 ? 0 : -1;

                    // The items are cleared after the header fields are reset, and errors are
                    // cleared after that.
                    Model.Items.Clear();
                    Model.ClearError();

                    Model.MessageLevel = RenneZa.Common.Constant.IconType.Info;
                    Model.Message = $"单据{action}成功！\r\n{message}";
                }
            }
            catch (Exception ex)
            {
                // Save failures use the Warning icon, while load failures use Error. Validation
                // and detail-row exceptions also end up here with their joined text.
                Model.ShowMessage(ex, $"{action}单据失败！", RenneZa.Common.Constant.IconType.Warning);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }
    }
}
