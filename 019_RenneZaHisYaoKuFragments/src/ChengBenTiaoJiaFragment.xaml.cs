/*
 * Edits one cost price adjustment document, whose rows are dynamic objects in Model.Items.
 * InitializeData fills the lookup dictionaries first and then, when an id is given, loads an
 * existing document through NetworkLoadData. NetworkLoadData needs Waies and Places already
 * filled, because it resolves the selected way and department by searching them.
 * OnCommandStatistics rebuilds row and header totals, and DoCommit runs it before turning the rows
 * into a JSON detail string for YkPriceAdjustmentRecApi.Save. Audit and reverse audit send only
 * hospital, auditor and document number, then close the fragment. The Model is the one state all
 * these methods share, including IsEnablePlace, which keeps the department selector locked while
 * the document has rows.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YaoKu.Constant;

namespace RenneZa.His.YaoKu.Fragments
{
    [DesignTimeVisible(false)]
    public partial class ChengBenTiaoJiaFragment : FragmentList
    {
        #region InitialData

        /// <summary>
        /// 模块ID
        /// </summary>
        public static int MODULE_ID = 401300;

        /// <summary>
        /// 关闭动作
        /// </summary>
        public Action CloseAction { get; set; }

        /// <summary>
        /// 重写关闭动作，用于关闭动画完成后的动作
        /// </summary>
        /// <param name="e"></param>
        public override void OnClosed(EventArgs e)
        {
            // The base closing runs first, then the optional CloseAction callback, which stays
            // null unless a caller assigns it.
            base.OnClosed(e);
            CloseAction?.Invoke();
        }

        /// <summary>
        /// 空参数
        /// </summary>
        public ChengBenTiaoJiaFragment()
        {
            InitializeComponent();
            // With no document id the load skips NetworkLoadData, and the title switch uses
            // whatever value Model.Mode already holds.
            InitializeData(null);
        }

        /// <summary>
        /// 带参数的构造
        /// </summary>
        /// <param name="documentId"></param>
        public ChengBenTiaoJiaFragment(string documentId, ViewMode mode)
        {
            InitializeComponent();
            // A blank or whitespace id forces Add mode whatever mode was passed, since there is
            // nothing to load for edit, audit or view.
            Model.Mode = string.IsNullOrWhiteSpace(documentId) ? ViewMode.Add : mode;
            // InitializeData is async void, so the constructor returns before loading finishes,
            // and WaitMessage stays set until that method's finally block clears it.
            InitializeData(documentId);
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandSave = new ActionCommand(OnCommandSave);
            Model.CommandSubmit = new ActionCommand(OnCommandSubmit);
            Model.CommandAudit = new ActionCommand(OnCommandAudit);
            Model.CommandBack = new ActionCommand(OnCommandBack);
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
            Model.CommandStatistics = new ActionCommand(OnCommandStatistics, 0);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private async void InitializeData(string documentId)
        {
            try
            {
                // MODULE_ID is also the key DoCommit passes to HisModule.HaveSplerParam.
                Model.ModuleId = MODULE_ID;
                Model.WaitMessage = "页面初始化中";
                // Add and Edit make the grid editable, while Audit and View make it read-only;
                // OnCommandExcel picks which grid to export by the same flag.
                switch (Model.Mode)
                {
                    case ViewMode.Add:
                        Model.IsEditable = true;
                        Title = Model.Title = "成本调价调整单 >> 制单";
                        break;
                    case ViewMode.Edit:
                        Model.IsEditable = true;
                        Title = Model.Title = $"成本调价调整单 >> 编辑 >> {documentId}";
                        break;
                    case ViewMode.Audit:
                        Model.IsEditable = false;
                        Title = Model.Title = $"成本调价调整单 >> 审核 >> {documentId}";
                        break;
                    case ViewMode.View:
                        Model.IsEditable = false;
                        Title = Model.Title = $"成本调价调整单 >> 查看 >> {documentId}";
                        break;
                }

                // Load Data
                Model.Author = RenneZa.His.Common.His.his.UserAccount;
                Model.AuthorName = RenneZa.His.Common.His.his.UserName;

                var model = Model;
                // Units maps each unit id, as a string, to its name, and the same dictionary
                // serves both unit columns below. If the API returns null, Units and both column
                // entries stay null.
                var list = await BaseUnitApi.List(RenneZa.His.Common.His.his.HospitalCode);
                model.Units = list?.ToDictionary<BaseUnit, object, object>(k => k.Id.ToString(), v => v.Name);

                Model.KVColumns = new Dictionary<string, IDictionary<object, object>>
                {
                    { "UnitName", Model.Units },
                    { "MaterialModeUnitName", Model.Units },
                };

                var d = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Jx);
                d = new List<CachedBaseDict>(d.OrderBy(x => x.Id)); // ID排序保序列表
                Model.Dosages = d.ToDictionary<CachedBaseDict, object, object>(k => k.Id, v => v.Name);
                var w = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Wfs);
                // Unlike the other dictionaries, Waies maps name to id, which is why
                // NetworkLoadData matches the stored occurWay against Value rather than Key.
                Model.Waies = w.ToDictionary<CachedBaseDict, object, object>(k => k.Name, v => v.Id);
                // An index of -1 leaves nothing selected, and with exactly one choice that choice
                // is preselected. DoCommit applies the same rule again after an Add-mode save.
                Model.WayIndex = Model.Waies.Count == 1 ? 0 : -1;
                Model.Places = HisLocalCacheUtil.YaoKuMap(false, false);
                Model.PlaceIndex = Model.Places.Count == 1 ? 0 : -1;

                // The document must load after Waies and Places are filled, because
                // NetworkLoadData resolves WayIndex and PlaceIndex by searching them.
                if (string.IsNullOrWhiteSpace(documentId) == false)
                {
                    Model.WaitMessage = "载入表单信息中";
                    await NetworkLoadData(documentId);
                }

                // Load KVColumns
                var materialModes = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                // Each cached row maps to itself.
                Model.MaterialModes = materialModes?.ToDictionary(k => k, v => v);

                // Initial Audit Date
                Model.IsEnableDate = true;
                Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;

                //自动聚焦第一格
                Model.ClearError();
                Focus();
            }
            catch (Exception ex)
            {
                // Any failure here ends the load, and later steps are skipped; this includes the
                // ArgumentException that ToDictionary throws on a duplicate key. The error is
                // shown as a message and the page stays open.
                Model.ShowMessage(ex, "初始化命令异常 >> ", IconType.Error);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }
        #endregion

        #region NetworkLoadData

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="documentId"></param>
        private async Task NetworkLoadData(string documentId)
        {
            // The response is read dynamically: result.model holds the header fields and
            // result.detail holds the rows.
            dynamic result = await Api.V2.His.Api.YkPriceAdjustmentRecApi.GetModel(RenneZa.His.Common.His.his.HospitalCode, documentId);
            if (result != null)
            {
                // 用于解析数据的动态格式（防止新增字段解析失败）
                dynamic model = result.model;
                // charge defaults to "" so the Replace below still works when the field is
                // missing.
                string charge = model.charge ?? "";
                // The lookup compares against the full stored charge, which still carries the
                // hospital code prefix that DoCommit adds.
                var user = LocalCachedQuery<CachedUser>.New().Query().Find(u => u.UserAcct.Equals(model.charge));

                Model.Remark = model.remark;
                Model.TotalNumber = (decimal)model.totalPrice;
                Model.TotalDifference = (decimal)model.totalDifference;
                Model.DocumentNumber = model.adjustmentDocument;
                Model.ManufacturerId = model.manufactureId;
                // The manufacturer id is shown in place of the name when the name is blank.
                Model.ManufacturerName = string.IsNullOrWhiteSpace(model.manufacturerName) ? model.manufactureId : model.manufacturerName;

                Model.CreateDate = model.createDate;
                // Replace removes every occurrence of the hospital code, not only the prefix. For
                // example, hospital code "H01" and charge "H01li" give Author "li".
                Model.Author = charge.Replace(RenneZa.His.Common.His.his.HospitalCode, ""); // 过滤HospitalCode
                // AuthorName falls back to the account when no cached user matches.
                Model.AuthorName = user?.Name ?? Model.Author;

                // FindIndex gives -1 when the stored way or department is not among the choices,
                // which leaves the selector empty.
                Model.WayIndex = Model.Waies.ToList().FindIndex(m => string.Equals(m.Value, model.occurWay));
                Model.PlaceIndex = Model.Places.ToList().FindIndex(m => string.Equals(m.Key, model.inventoryDepartment));
                dynamic detailList = result.detail;
                foreach (var item in detailList ?? new List<object>())
                {
                    // Each row is passed with its materialModeId to HisUtils.AddKVColumn before
                    // the rows are bound to the grid.
                    HisUtils.AddKVColumn(item.materialModeId, item);
                }

                Model.Items = new ObservableCollection<object>(detailList);
                // The department selector is locked while the document has lines. OnCommandAdd,
                // OnExecuteDel and the Add-mode reset in DoCommit keep the same rule.
                Model.IsEnablePlace = Model.Items.Count == 0;
            }
        }
        #endregion

        #region CommandImplement

        /// <summary>
        /// 打印方法
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandPrint(object obj)
        {
            // Shows a warning message and does nothing else.
            Model.ShowMessage("功能预备中", IconType.Warning);
        }
        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandExcel(object obj)
        {
            // ExcelExport工具类显示方法，用原始网格导出可不考虑分组网格列嵌套样式
            ExcelExport.ExportExcel(this, Model.IsEditable ? GridEditable : GridReadonly, "成本调价调整单", false);
        }
        /// <summary>
        /// 审核命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandAudit(object obj)
        {
            // Nothing is sent unless the user confirms with OK.
            if (MessageBoxResult.OK == MessageBox.Show(ParentWindow, @"此操作完成后将更改药品价格，请确认无误后再进行审核。\n确认要执行审核吗?", @"审核操作", MessageBoxButton.OKCancel, MessageBoxImage.Question))
            {
                try
                {
                    Model.WaitMessage = "审核中...";
                    // The auditor goes as hospital code plus account, the same prefix form used
                    // for charge in DoCommit, and the server finds the document by DocumentNumber.
                    var reuslt = await Api.V2.His.Api.YkPriceAdjustmentRecApi.Audit(new Dictionary<string, object>
                    {
                        { "hospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                        { "auditor", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount },
                        { "documentNumber", Model.DocumentNumber }
                    });
                    // WaitMessage is cleared before the blocking dialog, and cleared again in
                    // finally for the failure path.
                    Model.WaitMessage = null;
                    MessageBox.Show(ParentWindow, $"审核成功，{reuslt}责任人：", "审核成功", MessageBoxButton.OK, MessageBoxImage.Information);
                    // A successful audit closes the fragment; on failure the fragment stays open
                    // and shows the warning.
                    Close();
                }
                catch (Exception ex)
                {
                    Model.ShowMessage(ex, null, IconType.Warning);
                }
                finally
                {
                    Model.WaitMessage = null;
                }
            }
        }

        /// <summary>
        /// 反审核命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandBack(object obj)
        {
            // Sends the same request shape as OnCommandAudit, but to Back, and likewise closes the
            // fragment on success.
            if (MessageBoxResult.OK == MessageBox.Show(ParentWindow, @"此操作会撤销审核并可以重新修改单据,\n药品的价格信息也会恢复为执行审核前的价格，\n确认要执行反审核吗?", "审核操作", MessageBoxButton.OKCancel, MessageBoxImage.Question))
            {
                try
                {
                    Model.WaitMessage = "审核中...";
                    var reuslt = await Api.V2.His.Api.YkPriceAdjustmentRecApi.Back(new Dictionary<string, object>
                    {
                        { "hospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                        { "auditor", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount },
                        { "documentNumber", Model.DocumentNumber }
                    });
                    Model.WaitMessage = null;
                    MessageBox.Show(ParentWindow, $"反审核成功", "反审核成功", MessageBoxButton.OK, MessageBoxImage.Information);
                    Close();
                }
                catch (Exception ex)
                {
                    Model.ShowMessage(ex, null, IconType.Warning);
                }
                finally
                {
                    Model.WaitMessage = null;
                }
            }
        }

        /// <summary>
        /// 重写添加命令
        /// </summary>
        /// <param name="parameter"></param>
        protected override void OnCommandAdd(object parameter)
        {
            Model.ClearError();

            // A line can't be added until a stock department is chosen, because adding a line
            // locks the department selector.
            if (string.IsNullOrWhiteSpace(Model.PlaceValue))
            {
                Model.SetError("库存科室不能未空", "PlaceValue");
                Model.ShowMessage(Model.ErrorMessage, IconType.Warning);
                return;
            }

            dynamic newLine = new ExpandoObject();

            // Numeric fields start as the string "0" so OnCommandStatistics can parse a fresh line
            // without throwing.
            newLine.numberAfter = "0";
            newLine.costPriceAfter = "0";
            newLine.costPriceBefore = "0";
            newLine.numberBefore = "0";
            newLine.number = "0";
            // Validate reads the pricing method and amount of every line (its 定价方式 and 成本定价金额 columns).
            newLine.PRICE_PERCENTAGE = "";
            newLine.PRICE_EXCHANGE = "0";
            // Rows created here carry isNew = true, and rows loaded by NetworkLoadData are not
            // given this flag here.
            newLine.isNew = true;
            Model.Items.Add(newLine);

            // 进行编辑转移
            Model.IsEnablePlace = false;
            // Selecting the new line moves editing onto it.
            Model.SelectedItem = newLine;
        }
        /// <summary>
        /// 刷新方法
        /// </summary>
        /// <param name="parameter"></param>
        private async void OnCommandRefresh(object parameter)
        {
            try
            {
                // 加载编号不为空时刷新
                if (string.IsNullOrEmpty(Model.DocumentNumber) == false)
                {
                    // A document not yet saved has no DocumentNumber, so refresh does nothing for
                    // it.
                    Model.Message = $"正在加载中";
                    Model.MessageLevel = IconType.Info;
                    // The wait overlay appears only when there are no rows yet; otherwise the
                    // status message alone reports the reload and the current rows stay visible.
                    Model.WaitMessage = Model.Items == null ? "正在加载中" : null;
                    await NetworkLoadData(Model.DocumentNumber);
                    // The count reported is the number of rows loaded into Items.
                    Model.ShowMessage($"数据刷新成功，共加载{Model.Items.Count}条单据信息", IconType.Success);
                }
            }
            catch (Exception ex)
            {
                Model.MessageLevel = IconType.Warning;
                // Load errors go to the status bar rather than to a dialog.
                Model.Message = $"数据加载异常 >> {ex.GetMessage()}";
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

        /// <summary>
        /// 重构的统计方式
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandStatistics(object obj)
        {
            // number on a line becomes numberAfter × costPriceAfter, and difference is that
            // product minus numberBefore. For example, numberAfter "10", costPriceAfter "2.5" and
            // numberBefore "20" give number 25 and difference 5. TotalNumber sums number, so two
            // lines with number 25 and 8 give 33.
            decimal number = 0, dif = 0;
            // Totals start from zero on every call, and each row's number and difference fields
            // are overwritten in place.
            foreach (dynamic item in Model.Items)
            {
                // An empty value throws FormatException. A null field formats as "" and throws
                // too.
                item.number = decimal.Parse($"{item.numberAfter}") * decimal.Parse($"{item.costPriceAfter}");
                item.difference = item.number - decimal.Parse($"{item.numberBefore}");
                number += item.number;
                dif += item.difference;
            }
            // If a row fails to parse, the exception leaves before these assignments, so the
            // totals keep their old values while earlier rows already hold new ones.
            Model.TotalNumber = number;
            Model.TotalDifference = dif;
        }
        #endregion

        #region DoCommit

        /// <summary>
        /// 保存命令实现
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandSave(object parameter)
        {
            // Save sends "1" and submit sends "2" in the save field, and both otherwise take the
            // same DoCommit path.
            DoCommit(true);
        }
        /// <summary>
        /// 提交命令实现
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandSubmit(object parameter)
        {
            DoCommit(false);
        }

        /// <summary>
        /// 执行保存提交操作
        /// </summary>
        /// <param name="isSave"></param>
        private async void DoCommit(bool isSave)
        {
            // The action name only labels the wait text, the success text and the error prefix.
            var actionName = isSave ? "保存" : "提交";

            try
            {
                // 验证并保存
                if (Model.Validate())
                {
                    // Totals are rebuilt from the rows before sending so the header matches the
                    // details. A parse error here lands in the catch below.
                    OnCommandStatistics(null);
                    // 判断该院区是否有特殊规则则判断特有字段
                    if (RenneZa.His.Common.HisModule.HaveSplerParam(MODULE_ID, "hospitalCode") && string.IsNullOrWhiteSpace(Model.ManufacturerName))
                    {
                        // The manufacturer name is required only when HaveSplerParam reports a
                        // special rule for this module, and returning here leaves the document
                        // unsent.
                        WdWinUtils.Alert(this.Messager, "单据信息中关键字段不能为空", IconType.Warning, "信息校验");
                        return;
                    }

                    Model.WaitMessage = $"正{actionName}中";


                    // kvColumns is set to null on each live row object, so lookup data is not
                    // sent. The rows are then cast to IDictionary<string, object> and passed to
                    // DbDataConvert.ParseCameCaseList with '_' as the separator argument.
                    List<Dictionary<string, object>> list = DbDataConvert.ParseCameCaseList<Dictionary<string, object>>(Model.Items.Select((Func<dynamic, IDictionary<string, object>>)(item =>
                    {
                        item.kvColumns = null;
                        return (IDictionary<string, object>)item;
                    })).ToList<IDictionary<string, object>>(), '_');

                    List<object> detailList = new List<object>();
                    list.ForEach(item =>
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        foreach (var kv in item)
                        {
                            // 如果值是日期类型,则转换成long传输
                            if (kv.Value is DateTime)
                            {
                                // DateTime values become long timestamps through DateTimeUtil, and
                                // every other value is copied unchanged.
                                dic[kv.Key] = DateTimeUtil.DateTimeToLongTimeStamp((DateTime?)kv.Value);
                            }
                            else
                            {
                                dic[kv.Key] = kv.Value;
                            }
                        }
                        detailList.Add(dic);
                    });
                    // All rows travel as one JSON string in the detail field, serialized with
                    // ServiceRequestV2.CamelCaseSettings.
                    string detail = JsonConvert.SerializeObject(detailList, ServiceRequestV2.CamelCaseSettings);
                    // The charge field gets the hospital code prefix, which NetworkLoadData strips
                    // again when the document is loaded.
                    var result = await Api.V2.His.Api.YkPriceAdjustmentRecApi.Save(new Dictionary<string, object>
                    {
                        { "createDate", Model.CreateDate },
                        { "wayIndex",  Model.WayValue},
                        { "placeIndex", Model.PlaceValue },
                        { "totalDifference", Model.TotalDifference },
                        { "totalNumber", Model.TotalNumber },
                        { "manufacturerName", Model.ManufacturerName},// 销售/生产厂家名
                        { "remark", Model.Remark },
                        { "save", isSave ? "1" : "2" },
                        { "charge", RenneZa.His.Common.His.his.HospitalCode + Model.Author }, // 制单人
                        { "hospitalCode", RenneZa.His.Common.His.his.HospitalCode }, // 机构
                        { "detail", detail }, // 明细
                        {"documentNumber",Model.DocumentNumber}
                    });
                    // In any mode other than Add, a dialog confirms the result and the fragment
                    // closes. In Add mode the fragment stays open for the next document.
                    if (Model.Mode != ViewMode.Add)
                    {
                        MessageBox.Show(ParentWindow, $"成功{actionName}，共修改数据{result}", $"{actionName}成功", MessageBoxButton.OK, MessageBoxImage.Information);
                        Close();
                    }
                    else
                    {
                        //明细中的信息需要重置
                        Model.Remark = null;
                        // Header fields and rows are reset, but CreateDate and Author are kept.
                        // The selectors return to their load-time defaults and the department
                        // selector unlocks.
                        Model.TotalNumber = 0;
                        Model.TotalDifference = 0;
                        Model.DocumentNumber = null;
                        Model.ManufacturerId = null;
                        Model.ManufacturerName = null;
                        Model.IsEnablePlace = true;
                        Model.WayIndex = (Model.Waies.Count == 1) ? 0 : -1;
                        Model.PlaceIndex = (Model.Places.Count == 1) ? 0 : -1;
                        Model.Items.Clear();
                        Model.ClearError();
                        Model.Message = $"成功{actionName}，共修改数据{result}";
                        Model.MessageLevel = IconType.Success;
                    }
                }
                else
                {
                    // The errors are numbered, and the Reverse, Union and Reverse steps put the
                    // heading first. For example, errors "A" and "B" give the heading, then "1.
                    // A", then "2.  B".
                    var strings = Model.Errors.Select((e, i) => (i + 1) + ".  " + e).Reverse().Union(new string[] { "单据信息校验失败" }).Reverse();
                    // The same catch below shows this exception, with the action name as its
                    // prefix.
                    throw new Exception(String.Join("\n", strings.ToArray()));
                }
            }
            catch (Exception ex)
            {
                // Failed validation, a parse error and a service error all end here as a warning
                // message.
                Model.ShowMessage(ex, $"{actionName}命令运行异常", IconType.Warning);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }
        #endregion

        #region May Overwrite

        /// <summary>
        /// 删除后对选择状态的影响
        /// </summary>
        /// <param name="selectedItem"></param>
        protected override void OnExecuteDel(object selectedItem)
        {
            base.OnExecuteDel(selectedItem);
            // Deleting the last line unlocks the department selector again.
            Model.IsEnablePlace = Model.Items.Count == 0;
        }
        /// <summary>
        /// 重写聚焦规则
        /// </summary>
        /// <returns></returns>
        protected override bool OnFocusMoveOutside()
        {
            // Moving focus out of the grid appends a blank line through OnCommandAdd, which still
            // refuses and warns when no department is chosen.
            OnCommandAdd(null);
            return true;
        }
        #endregion
    }
}
