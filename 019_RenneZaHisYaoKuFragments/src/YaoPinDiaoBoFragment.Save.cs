using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2;
using Newtonsoft.Json;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinDiaoBoFragment : FragmentList
    {
        private async void Save(bool isSave)
        {
            string actionText = isSave ? "保存" : "调拨";
            try
            {
                if (!Model.Validate())
                {
                    // The double Reverse around Union puts the header line first, then the
                    // numbered errors, and drops duplicate lines. For example, errors "A" and "B"
                    // give "请检查表单填写的项!\n1.A\n2.B".
                    throw new Exception(string.Join("\n", Model.Errors.Select((item, index) => $"{index + 1}.{item}").Reverse().Union(new List<string>() { "请检查表单填写的项!" }).Reverse().ToArray()));
                }
                OnCommandStatistics(null);
                // The manufacturer is required only when this module parameter is set and the
                // model does not allow an empty one. The early return still clears WaitMessage in
                // finally.
                if (HisModule.HaveSplerParam(MODULE_ID, "SPLER_PARAM_NOT_ALLOW_EMPTY_MANUFACTURER_FOR_YAOKU_RECEIPTS", ""))
                {
                    if (!Model.IsAllowEmptyGys && string.IsNullOrWhiteSpace(Model.ManufacturerId))
                    {
                        WdWinUtils.Alert(Messager, "请选择生产厂家", IconType.Error, "保存失败");
                        return;
                    }
                }
                Model.WaitMessage = $"正在{actionText}药品调拨";
                var remark = Model.Remark;
                if (Model.BranchValue != null)
                {
                    // A null Remark concatenates as empty, so only ",分院:" plus the branch is sent.
                    remark += ",分院:" + Model.BranchValue;
                }
                // "detailList" is sent as a JSON string, not a nested object. Item keys are
                // converted with '_' as the separator before serializing.
                var result = await YkTransferRecApi.Save(new Dictionary<string, object>()
                {
                    { "createDate",Model.CreateDate},
                    { "sendKuId",Model.OutPlaceValue},
                    { "receiveKuId",Model.InPlaceValue},
                    {"moveOutCost",Model.TotalCost },
                    {"moveOutRetail",Model.TotalRetail },
                    {"remark",remark },
                    { "status",isSave?"DJZT02":"DJZT03"},
                    { "author",RenneZa.His.Common.His.his.HospitalCode+ Model.Author },
                    { "trankId",RenneZa.His.Common.His.his.HospitalCode},
                    { "madeFirm",Model.ManufacturerId},
                    { "detailList",JsonConvert.SerializeObject(DbDataConvert.ParseCameCaseList<Dictionary<string,object>>(Model.Items.Select(it=>it as IDictionary<string,object>).ToList(), '_').Select(item=>{
                        var res=new Dictionary<string,object>();
                        foreach(var kv in item){
                            // DateTime values in item lines are sent as long timestamps. All other
                            // values pass through unchanged.
                            if(kv.Value is DateTime){
                                res[kv.Key]=DateTimeUtil.DateTimeToLongTimeStamp((DateTime)kv.Value);
                            }else{
                                res[kv.Key]=kv.Value;
                            }
                        }
                        return res;
                    }).ToList(),ServiceRequestV2.CamelCaseSettings)
                    },
                    { "docId",Model.DocumentNumber}
                });
                // When not adding, the window closes after the message. In add mode, the form is
                // reset for the next transfer.
                if (Model.Mode != Constant.ViewMode.Add)
                {
                    MessageBox.Show(ParentWindow, $"药品调拨{actionText}成功.订单号:{result}", $"{actionText}药品调拨", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.Close();
                }
                else
                {
                    Model.Remark = null;
                    Model.TotalCost = 0M;
                    Model.TotalRetail = 0M;
                    Model.DocumentNumber = null;
                    Model.ManufacturerId = null;
                    Model.ManufacturerName = null;
                    Model.IsEnableOutPlace = true;
                    Model.BranchIndex = -1;
                    // The receiving storeroom is preselected only when exactly one is available.
                    Model.InPlaceIndex = Model.InPlaces.Count == 1 ? 0 : -1;
                    Model.OutPlaceIndex = -1;
                    Model.Items.Clear();
                    Model.ClearError();
                    Model.MessageLevel = IconType.Success;
                    Model.Message = $"药品调拨{actionText}成功.订单号:{result}";
                }
            }
            catch (Exception e)
            {
                Model.ShowMessage(e, $"{actionText}药品调拨失败,", IconType.Error);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

#if false // written against a framework the program does not have (BaseUnitManagerApi, DiaoKuYaopinDetail, YkTransferRecApi.GetYkMoveTable); nothing calls it
        /// <summary>
        /// 已调出未入库药品明细
        /// </summary>
        /// <param name="documentId">单据号</param>
        private async void InitExecute(string documentId)
        {
            var viewModel = Model;
            try
            {
                viewModel.WaitMessage = "正在获取药品数据";
                var baseUnitDict = (await new BaseUnitManagerApi().GetDict("baseUnitId", "baseUnitName")).ToDictionary(kv => kv.Key, kv => kv.Value);
                // Items are cleared only after the unit dictionary loads, so a failed lookup
                // leaves the previous lines in place.
                viewModel.Items.Clear();
                var items = JsonConvert.DeserializeObject<List<DiaoKuYaopinDetail>>(await YkTransferRecApi.GetYkMoveTable(documentId)).Select(item => item.GetMine());
                foreach (var item in items)
                {
                    item["baseUnitId"] = item["jldwbm"];
                    // An unknown unit id gets an empty name. A null id makes ContainsKey throw,
                    // and that ends the whole load.
                    item["baseUnitName"] = baseUnitDict.ContainsKey(item["baseUnitId"] as string) ? baseUnitDict[item["baseUnitId"] as string] : "";
                    item["drugCommonId"] = item["ypId"];
                    item["commonName"] = item["ypMingCheng"];
                    item["receiveDoseCost"] = item["ypDanJia"];
                    item["receiveDoseRetail"] = item["ypJiaGe"];
                    item["receiveSquareCost"] = item["changGuiDanJia"];
                    item["receiveSquareRetail"] = item["changGuiJiaGe"];
                    item["prodNumber"] = item["preMark1"];
                    item["expireDateMonth"] = item["preMark2"];
                    // Empty date strings are stored as null.
                    item["prodDate"] = (item["preMark3"] == null || item["preMark3"] as string == "") ? null : item["preMark3"];
                    item["expireDate"] = (item["preMark4"] == null || item["preMark4"] as string == "") ? null : item["preMark4"];
                    item["cLASSRId"] = item["drugRepertoryClassId"];
                    item["receiveQty"] = item["qty"];
                    item["copyBase"] = item["copy_Base"];
                    item["productDate"] = (item["prodDate"] == null || item["prodDate"] as string == "") ? null : item["prodDate"];
                    decimal receiveRetailSum;
                    // The "preMark7" value is used as the retail sum only when it parses to a
                    // decimal above zero. Otherwise the sums fall back to the square prices.
                    if (item["preMark7"] != null && item["preMark7"] as string != "" && decimal.TryParse((item["preMark7"] as string), out receiveRetailSum) && receiveRetailSum > 0)
                    {
                        item["receiveRetailSum"] = item["preMark7"];
                        item["ReceiveCostSum"] = item["preMark6"];
                        // The difference is the stored sum minus the line's "receiveRetailSum1"
                        // value. For example, 12.50 minus 10.00 gives 2.50. The decimal casts
                        // throw unless both values are boxed decimals, and the catch below reports
                        // that.
                        item["receiveRetailDif"] = ((decimal)item["receiveRetailSum"] - (decimal)item["receiveRetailSum1"]);
                        item["ReceiveCostDif"] = ((decimal)item["ReceiveCostSum"] - (decimal)item["_ReceiveCostSum1"]);
                    }
                    else
                    {
                        item["receiveRetailSum"] = item["receiveSquareRetail"];
                        item["ReceiveCostSum"] = item["receiveSquareCost"];
                        item["receiveRetailDif"] = ((decimal)item["receiveRetailSum"] - (decimal)item["receiveRetailSum1"]);
                        item["ReceiveCostDif"] = ((decimal)item["ReceiveCostSum"] - (decimal)item["_ReceiveCostSum1"]);
                    }
                    viewModel.Items.Add(item);
                }
                // WaitMessage is cleared here and in the catch, because there is no finally.
                viewModel.WaitMessage = null;
            }
            catch (Exception e)
            {
                Model.ShowMessage(e, $"获取药品调拨数据失败!");
                Model.WaitMessage = null;
            }
        }
#endif
    }
}
