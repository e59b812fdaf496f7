/*
 * Backs an editing screen for a drug procurement plan, made of a header (PlaneInfo) and detail
 * rows (Items). InitDatas must run first. It loads the cached doctor, drug and unit tables, and
 * loads an existing plan by its code or starts a new one from the rows passed in. It then fills
 * each row from the drug cache and creates the commands. Save, submit, audit and revoke each
 * recompute the totals, call the procurement service, report a status code through SubmitAction
 * and close Fragment. Selecting a drug in a row goes through DrugSelectedItem, which fills that
 * row's price and drug fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using Renneza.Service.Client;

namespace RenneZa.His.YaoKu.Fragments
{
    public class ProcurePlaneViewModel : ListViewModel<YkProcurePlaneDetailExt>
    {
        /// <summary>
        /// 关联的穿透
        /// </summary>
        public Fragment Fragment { get; internal set; }

        public bool IsViewOnly
        {
            get => GetBool(nameof(IsViewOnly));
            set => SetValue(value, nameof(IsViewOnly));
        }

        public bool IsEditable
        {
            get => GetBool(true, nameof(IsEditable));
            set => SetValue(value, nameof(IsEditable));
        }

        /// <summary>
        /// 计划单总金额
        /// </summary>
        public decimal TotalCost
        {
            get => GetDecimal(nameof(TotalCost));
            set => SetValue(value, nameof(TotalCost));
        }

        public YkProcurePlane PlaneInfo
        {
            get => (YkProcurePlane)GetValue(nameof(PlaneInfo));
            set => SetValue(value, nameof(PlaneInfo));
        }

        public YkProcurePlaneDetailExt SelectedRow
        {
            get => (YkProcurePlaneDetailExt)GetValue(nameof(SelectedRow));
            set
            {
                // The value is stored first. When editing is allowed, the row is then flagged as a
                // 3-type drug if its FareType, filled by InitDrugInfo, equals "3". The row is also
                // marked editable. Rows are not changed when IsEditable is false.
                SetValue(value, nameof(SelectedRow));
                if (value != null && IsEditable)
                {
                    value.IsChDrug = "3".Equals(value.FareType);
                    value.IsEditable = true;
                }
            }
        }

        /// <summary>
        /// 医生信息缓存
        /// </summary>
        public Dictionary<object, object> Doctors
        {
            get => (Dictionary<object, object>)GetValue(nameof(Doctors));
            set => SetValue(value, nameof(Doctors));
        }

        /// <summary>
        /// 药品计量单位
        /// </summary>
        public Dictionary<object, object> Units
        {
            get => (Dictionary<object, object>)GetValue(nameof(Units));
            set => SetValue(value, nameof(Units));
        }

        public List<object> DrugDatas
        {
            get => (List<object>)GetValue(nameof(DrugDatas));
            set => SetValue(value, nameof(DrugDatas));
        }

        /// <summary>
        /// 药品输入下拉框选中事件绑定
        /// </summary>
        public object DrugSelectedItem
        {
            get => GetValue(nameof(DrugSelectedItem));
            set
            {
                // A non-null item requires SelectedRow to be set already, or the next line throws.
                // OnCommandAdd sets it for new rows. InitDrugInfo is run in selection mode, so it
                // may remove the row again if the drug is already listed.
                SetValue(value as dynamic, nameof(DrugSelectedItem));
                if (value == null) return;
                SelectedRow.DrugCode = (value as dynamic).药品编码;
                InitDrugInfo(SelectedRow, true);
            }
        }

        public ICommand CommandSave
        {
            get => (ICommand)GetValue(nameof(CommandSave));
            set => SetValue(value, nameof(CommandSave));
        }

        public ICommand CommandSubmit
        {
            get => (ICommand)GetValue(nameof(CommandSubmit));
            set => SetValue(value, nameof(CommandSubmit));
        }

        public ICommand CommandAudit
        {
            get => (ICommand)GetValue(nameof(CommandAudit));
            set => SetValue(value, nameof(CommandAudit));
        }

        public ICommand CommandBack
        {
            get => (ICommand)GetValue(nameof(CommandBack));
            set => SetValue(value, nameof(CommandBack));
        }

        public ICommand CommandExcel
        {
            get => (ICommand)GetValue(nameof(CommandExcel));
            set => SetValue(value, nameof(CommandExcel));
        }

        public ICommand CommandPrint
        {
            get => (ICommand)GetValue(nameof(CommandPrint));
            set => SetValue(value, nameof(CommandPrint));
        }

        public ICommand CommandStatistics
        {
            get => (ICommand)GetValue(nameof(CommandStatistics));
            set => SetValue(value, nameof(CommandStatistics));
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="planeCode">计划单号</param>
        /// <param name="details">计划单明细</param>
        public async void InitDatas(string planeCode, List<YkProcurePlaneDetailExt> details)
        {
            try
            {
                // Waits until the local cache has finished loading, because the tables below are
                // read from it.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                Loading?.Show();
                // 医生信息缓存
                var doctors = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Doctor_Info);
                // Keys are the doctor IDs as strings and values are the names. ToDictionary throws
                // on a duplicate ID, and the catch below turns that into the generic warning.
                Doctors = doctors.ToDictionary(k => k.ID.ToString(), v => v.NAME);
                // 药品信息
                DrugDatas = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.YaoPin_Info);
                // 药品计量单位缓存
                var units = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Project_Unit);
                Units = units.ToDictionary(k => k.ID.ToString(), v => v.NAME);

                var planeInfo = new YkProcurePlane();
                // With a blank plan code, a new empty header is used together with the caller's
                // details. Otherwise the header and rows come from the server, and the details
                // argument is replaced.
                if (!string.IsNullOrWhiteSpace(planeCode))
                {
                    planeInfo = await ServiceRequestV2.Get("analyze/fc/procure/plane/one")
                            .Arg("planeCode", planeCode)
                            .RequestOne<YkProcurePlane>("Data");
                    details = await ServiceRequestV2.Get("analyze/fc/procure/plane/detail")
                            .Arg("planeCode", planeCode)
                            .RequestList<YkProcurePlaneDetailExt>("Data");
                }

                // The current user's doctor ID becomes the author for both new and loaded plans.
                planeInfo.AuthorId = RenneZa.His.Common.His.his.DoctorIdString;
                PlaneInfo = planeInfo;

                // Runs before Items is assigned. The list overload does not use selection mode, so
                // Items is never read here.
                InitDrugInfo(details);
                Items = new ObservableCollection<YkProcurePlaneDetailExt>(details);

                // Totals are only recomputed for plans loaded from the server.
                if (!string.IsNullOrWhiteSpace(planeCode))
                {
                    // 重新统计总金额
                    OnCommandStatistics(null);
                }
                // 添加明细行
                CommandAdd = new ActionCommand(OnCommandAdd);
                // 删除明细行
                CommandDel = new ActionCommand(OnCommandDel);
                // 保存药品清单
                CommandSave = new ActionCommand(OnCommandSave);
                // 提交药品清单
                CommandSubmit = new ActionCommand(OnCommandSubmit);
                // 审核药品清单
                CommandAudit = new ActionCommand(OnCommandAudit);
                // 返回
                CommandBack = new ActionCommand(OnCommandBack);
                // 明细统计
                CommandStatistics = new ActionCommand(OnCommandStatistics, 0);
            }
            catch (Exception exception)
            {
                // If an exception happens before the command assignments, the commands stay unset.
                // The user only sees the generic failure warning.
                Console.WriteLine(exception.Message);
                Messager?.Warning("初始化采购计划单调失败");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 初始化药品信息
        /// </summary>
        /// <param name="details"></param>
        private void InitDrugInfo(List<YkProcurePlaneDetailExt> details)
        {
            // A null list is treated as empty, so a new plan with no rows is allowed.
            foreach (var detailExt in details ?? (new List<YkProcurePlaneDetailExt>()))
            {
                InitDrugInfo(detailExt);
            }
        }

        /// <summary>
        /// 初始化药品信息
        /// </summary>
        /// <param name="detailExt"></param>
        /// <param name="isAfterSelected">是否是选中药品后触发</param>
        private void InitDrugInfo(YkProcurePlaneDetailExt detailExt, bool isAfterSelected = false)
        {
            // Does a linear search of the cached drug list, matching by drug code. A row whose
            // DrugCode is null throws here. When no drug matches, a warning is shown and the row
            // is left unchanged.
            if (DrugDatas.FirstOrDefault(a => detailExt.DrugCode.Equals((a as dynamic).药品编码)) is var drug && drug == null)
            {
                Messager?.Warning($"{detailExt.DrugCode}-未查询到药品信息-请检查药品状态以及编码正确");
                return;
            }

            // This usage unit is stored on the row, and is compared below with the stock-in unit.
            string packageUnit = (drug as dynamic).药品使用单位;

            // 指定新增下拉框选中药品后查询该药品是否已存在
            if (isAfterSelected)
            {
                // The first row in Items with the same code is found. A new row added at the end
                // finds itself only when no earlier row has that code. If an earlier row matches,
                // the new row is removed.
                if (Items.FirstOrDefault((a) => detailExt.DrugCode.Equals(a.DrugCode)) is var itemt && itemt != detailExt)
                {
                    Messager?.Warning($"当前药品已存在无需添加");
                    Items.Remove(detailExt);
                    return;
                }
                // 价格
                var price = (decimal)(drug as dynamic).批发价;
                // 自动转换使用单位
                if (!packageUnit.Equals((drug as dynamic).药品入库单位))
                {
                    // When the usage unit differs from the stock-in unit, the wholesale price is
                    // combined with the stock-in ratio by NumberUtil.GetTotalAmount at two
                    // decimals. OnCommandStatistics uses the same helper for line money.
                    price = NumberUtil.GetTotalAmount(price, (decimal)(drug as dynamic).药品入库比例, 2);
                }

                detailExt.Price = price;
                // Money starts equal to the unit price. The next OnCommandStatistics run
                // recalculates it as price with quantity.
                detailExt.Money = price;
            }

            // These descriptive fields are refreshed on every call, both when loading and after a
            // selection.
            detailExt.DrugName = (drug as dynamic).NAME;
            detailExt.Specs = (drug as dynamic).规格;
            detailExt.PackageUnit = packageUnit;
            detailExt.DosageForm = (drug as dynamic).剂型;
            // Concatenating with "" turns the flag into a string. A null flag gives "", which
            // SelectedRow compares against "3".
            detailExt.FareType = "" + (drug as dynamic).西药药品标记;
            detailExt.Manufacturer = (drug as dynamic).药品生产企业;
        }

        internal void OnCommandAdd(object parameter)
        {
            // 添加空行
            var item = new YkProcurePlaneDetailExt() { NameFocus = true };
            // The row is selected right after it is added. DrugSelectedItem then writes into this
            // row, and the SelectedRow setter marks it editable.
            Items.Add(item);
            // 换行
            SelectedRow = item;
        }

        private void OnCommandDel(object obj)
        {
            var item = SelectedRow;
            if (item == null)
            {
                Messager?.Warning("请选中一条药品清单后再试");
                return;
            }

            // Only rows that already have a drug need confirmation. Blank rows are removed
            // straight away.
            if (string.IsNullOrWhiteSpace(item.DrugCode) == false && RenneZa.His.Common.WdWinUtils.WinConfirm("确定删除该药品吗？", "提示") == false)
            {
                return;
            }

            Items.Remove(item);
        }

        private void OnCommandSave(object parameter)
        {
            // true saves the plan with status 0. OnCommandSubmit passes false, which gives status
            // 1.
            DoCommit(true);
        }

        private void OnCommandSubmit(object parameter)
        {
            DoCommit(false);
        }

        /// <summary>
        /// 保存/提交
        /// </summary>
        /// <param name="isSave"></param>
        private async void DoCommit(bool isSave)
        {
            try
            {
                Loading?.Show();
                // Recomputed first so that Money on the header matches the current prices and
                // quantities.
                OnCommandStatistics(null);

                var planeInfo = PlaneInfo;
                // 状态
                planeInfo.Status = isSave ? 0 : 1;
                // 金额
                planeInfo.Money = TotalCost;

                // Validation failures are thrown as exceptions. The catch shows their message in
                // an error alert.
                if (string.IsNullOrEmpty(planeInfo.SupplierCode)) throw new Exception("供应商为空请先选择供应商");

                // 明细行数据校验
                var medicinalItems = Items;
                // With no rows, nothing is posted and no message is shown. The finally block still
                // hides Loading.
                if (medicinalItems == null || medicinalItems.Count == 0) return;
                // Row numbers in the messages start at 1. For example, a missing drug at index 0
                // is reported as row [1]. A zero price or zero quantity is also rejected.
                for (var i = 0; i < medicinalItems.Count; i++)
                {
                    var item = medicinalItems[i];
                    if (string.IsNullOrEmpty(item.DrugCode)) throw new Exception($"第[{i + 1}]行药品不能为空");
                    if (item.Price == decimal.Zero) throw new Exception($"第[{i + 1}]行药品价格不能为空");
                    if (item.Quantity == 0) throw new Exception($"第[{i + 1}]行药品数量不能为空");
                }

                // 单据头及明细数据
                dynamic planeData = new ExpandoObject();
                // The property names PlaneInfo and medicinalItems become the keys of the JSON
                // body.
                planeData.PlaneInfo = planeInfo;
                planeData.medicinalItems = medicinalItems;

                // 保存药品采购计划单&提交
                await ServiceRequestV2.Post("analyze/fc/procure/plane/save")
                    .Json()
                    .AddDataValues((object)planeData)
                    .RequestAsync();

                var successTip = isSave ? "保存成功" : "提交成功";
                WdWinUtils.Alert($"【药品采购计划单】{successTip}，如无需编辑该单据了请尽快完成该单的审核动作！", "提示");
                //保存完成后抛出事件，确保下一步刷新数据保存状态
                SubmitAction?.Invoke(isSave ? 1 : 0);
                // Fragment is set from outside through its internal setter. It must be assigned
                // before any save, audit or revoke reaches this call.
                Fragment.Close();
            }
            catch (Exception exception)
            {
                // Validation errors and service errors both end up here.
                WdWinUtils.Alert(Messager, exception.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void OnCommandAudit(object parameter)
        {
            try
            {
                Loading?.Show();

                // The confirmation is asked while Loading is shown. Cancelling returns, and the
                // finally block hides Loading.
                if (!WdWinUtils.WinConfirm("确认审核本计划单吗？", "提示"))
                {
                    return;
                }

                // Totals are refreshed locally, but only the plan code is sent to the service.
                OnCommandStatistics(null);
                var planeInfo = PlaneInfo;

                await ServiceRequestV2.Post("analyze/fc/procure/plane/audit")
                  .Add("planeCode", planeInfo.PlaneCode)
                  .RequestAsync();
                // The count shown is the number of local rows, not a figure returned by the
                // service.
                WdWinUtils.Alert($"采购计划单共[{Items.Count}]条药品数据入库成功", "提示");
                // Code 2 reports an audit. Save reports 1, and submit and revoke report 0.
                SubmitAction?.Invoke(2);
                Fragment.Close();

            }
            catch (Exception exception)
            {
                WdWinUtils.Alert(Messager, exception.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void OnCommandBack(object obj)
        {
            try
            {
                Loading?.Show();
                // Cancelling returns without calling the service, and the finally block hides
                // Loading.
                if (!WdWinUtils.WinConfirm("确认撤销该单据吗？撤销后该单据采购药品不计入库存", "提示"))
                {
                    return;
                }

                OnCommandStatistics(null);
                var planeInfo = PlaneInfo;

                await ServiceRequestV2.Post("analyze/fc/procure/plane/back")
                  .Add("planeCode", planeInfo.PlaneCode)
                  .RequestAsync();

                WdWinUtils.Alert("单据已撤销，如果已经审核入库的药品需要手动回退库存", "提示");
                // A revoke reports 0, the same code as a submit.
                SubmitAction?.Invoke(0);
                Fragment.Close();
            }
            catch (Exception exception)
            {
                WdWinUtils.Alert(Messager, exception.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private void OnCommandStatistics(object obj)
        {
            // Every line's Money is recomputed before being summed. For example, line totals of
            // 14.00 and 6.25 give a TotalCost of 20.25. With no rows, the total becomes 0.
            decimal totalCost = default;
            if (Items?.Count > 0)
            {
                foreach (var item in Items)
                {
                    // 计算单行金额
                    item.Money = NumberUtil.GetTotalAmount(item.Price, item.Quantity, 2);
                    // 计算总金额
                    totalCost += item.Money;
                }
            }

            TotalCost = totalCost;
        }

        /// <summary>
        /// Set by the screen's owner to learn how the plan ended. It receives 1 after save, 0 after
        /// submit or revoke, and 2 after audit.
        /// </summary>
        internal System.Action<int> SubmitAction;
    }
}
