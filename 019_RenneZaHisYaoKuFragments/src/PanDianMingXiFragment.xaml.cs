/*
 * Shows the stock-count detail rows of one YkInventoryRec and lets the user record counted
 * quantities, save differences, clear counts or export the grid. The constructor fills the filter
 * choices from the local cache, then runs a first search, which loads rows from
 * YkInventoryDetailApi. For each loaded row, OnCommandStatistics works out the surplus or shortage
 * and the amounts, and marks the row selected. The save commands send the difference in
 * YingKuiQuantity to the API. All state is shared through Model, and a Status of "1" (完结) blocks
 * the editing commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Converter;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Excel;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 盘点明细
    /// </summary>
    public partial class PanDianMingXiFragment : FragmentList
    {
        public PanDianMingXiFragment(YkInventoryRec panDian) : base()
        {
            InitializeComponent();
            // InitializeData sets the Executable flags of CommandPrint and CommandClear, so those
            // commands must already exist on Model when it runs.
            InitializeData(panDian);
        }

        private void InitializeData(YkInventoryRec model)
        {
            try
            {
                Model.WaitMessage = "正在初始化数据";
                Model.Model = model;
                // Print is enabled only for a finished record, and Clear only for an unfinished
                // one.
                Model.CommandPrint.Executable = (model.Status == "1");
                Model.CommandClear.Executable = (model.Status != "1");
                //库房
                var place = HisLocalCacheUtil.YaoKuMap(false);
                Model.Places = place;
                //是否有合批
                var keys = new List<object>(place.Keys);
                if (model.HeBingBatchNo>0 && keys.Contains(model.HeBingBatchNo.ToString()))
                {
                    Model.PlaceIndex = keys.IndexOf(model.HeBingBatchNo.ToString());
                }
                //药品名
                var names = HisLocalCacheUtil.LoadBaseDict("CM_YPMC");
                // The "全部" entry with an empty Id is put at index 0, so ClassIndex 0 sends an
                // empty drugName filter. A duplicate drug name makes ToDictionary throw, which
                // ends initialisation with 初始化失败.
                names.Insert(0, new CachedBaseDict()
                {
                    Id = "",
                    Name = "全部"
                });
                Model.Classes = names.ToDictionary(k => (object)k.Name, v => (object)v.Id);
                Model.ClassIndex = 0;

                // The values go to the search as "type": an empty value means no filter, "1" means
                // rows with inbound quantity and "0" means rows without.
                Model.Basics = new Dictionary<object, object>
                {
                    {"全部", ""},
                    {"有入库数", "1"},
                    {"未入库数", "0"}
                };
                Model.BasicIndex = 0;


                var units = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                // Unit names map to ids, and KVColumns lets the UNIT_ID and DEF_UNIT_ID columns
                // use this lookup. Duplicate unit names throw here.
                Model.Units = units.ToDictionary(k => k.name.ToString(), v => v.id);
                Model.KVColumns = new Dictionary<string, IDictionary<object, object>>
                {
                    {"UNIT_ID",Model.Units },
                    { "DEF_UNIT_ID", Model.Units }
                };

                // Both filters start on, but IsYingKui is set only for a finished record. So the
                // fallback in OnCommandSearch can only fire for finished records.
                Model.IsNonZero = true;
                if (model.Status == "1")
                {
                    Model.IsYingKui = true;
                }

                Model.WaitMessage = "正在加载数据";
                // The record is passed rather than null so OnCommandSearch can tell this is the
                // first load. OnCommandSearch is async void, so it returns at its first await. The
                // finally below therefore clears WaitMessage before the rows arrive, and search
                // errors are handled inside OnCommandSearch.
                OnCommandSearch(model);
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, "初始化失败", IconType.Error);
            }
            finally
            {
                Model.WaitMessage = null;
            }
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();

            
            Model.CommandSave = new ActionCommand(OnCommandSave, 500);
            Model.CommandSaveAll = new ActionCommand(OnCommandSaveAll, 500);
            Model.CommandExcel = new ActionCommand(OnCommandExcel, 500);
            Model.CommandClear = new ActionCommand(OnCommandClear, 500);
            
            Model.CommandSearch = new ActionCommand(OnCommandSearch, 500);
            Model.CommandPrint = new ActionCommand(OnCommandPrint, 500);
            Model.CommandDetail = new ActionCommand(OnCommandDetail, 500);
            Model.CommandStatistics = new ActionCommand(OnCommandStatistics);
        }
        /// <summary>
        /// 双击数据
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandDetail(object obj)
        {
            Model.ConfirmSelectedItem((item) =>
                {
                    // Opening the count-entry fragment is refused for a finished record.
                    if (("1").Equals(Model.Model.Status))
                    {
                        Model.ShowErrorMsg("已完结,禁止操作", IconType.Warning);
                        return;
                    }

                    // The entry fragment gets the row, the record and the store and unit lookups.
                    // On success it refreshes with null, so the empty-result fallback of the first
                    // load is not retried.
                    var detailFragment = new PanDianLuRuShiCunFragment(item, Model.Model, Model.Places, Model.Units)
                    {
                        SuccessAction = (value) =>
                        {
                            Model.ShowMessage("录入实存成功", IconType.Info);
                            OnCommandSearch(null);
                        }
                    };
                    FragmentStackPush(new FragmentHolder(detailFragment, false));
                }
            );
        }
        /// <summary>
        /// 操作 保存
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandSaveAll(object obj)
        {
            if (("1").Equals(Model.Model.Status))
            {
                Model.ShowErrorMsg("已完结,禁止操作", IconType.Warning);
                return;
            }
            try
            {
                Model.WaitMessage = "正在操作数据";

                // Only rows with IsSeleted are sent. OnCommandStatistics sets that flag, and
                // OnCommandSearch clears it after loading.
                var list = new List<YkInventoryDetail>();
                foreach (var item in Model.Items)
                {
                    if (item.IsSeleted)
                    {
                        list.Add(new YkInventoryDetail()
                        {
                            Remark =item.Remark,
                            ProduceBatchNo = item.ProduceBatchNo,
                            StoreId = Model.Model.HeBingBatchNo?.ToString(),
                            YingKuiQuantity = item.YingKuiQuantity == null ? null : decimal.Parse(item.YingKuiQuantity + ""),
                            DrugCode = item.DrugCode,
                            DrugStockId = item.DrugStockId,
                            InventoryId = Model.Model.Id,
                            HospitalCode = His.Common.His.his.HospitalCode
                        });

                        // The selection is cleared and InventoryId stamped as each row is queued,
                        // before the API call runs.
                        item.IsSeleted = false;
                        item.InventoryId = Model.Model.Id;
                    }
                }
                // All queued rows go in one call. An empty list is still sent when nothing is
                // selected.
                await YkInventoryDetailApi.Save(list);
                Model.WaitMessage = null;
                Model.ShowMessage("保存成功", IconType.Info);
            }
            catch (Exception ex)
            {
                Model.WaitMessage = null;
                Model.ShowMessage(ex, "操作失败", IconType.Warning);
            }
                
        }

        /// <summary>
        /// 操作 保存
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandSave(object obj)
        {
            if (("1").Equals(Model.Model.Status))
            {
                Model.ShowErrorMsg("已完结,禁止操作", IconType.Warning);
                return;
            }
            try
            {
                // The command parameter is the grid row, read dynamically. Progress is shown
                // through Message rather than WaitMessage.
                dynamic item = obj;
                Model.Message = "正在操作数据";
                Model.MessageLevel = IconType.Info;

                var detail = new YkInventoryDetail()
                {
                    Remark = item.Remark,
                    ProduceBatchNo = item.ProduceBatchNo,
                    StoreId = Model.Model.HeBingBatchNo?.ToString(),
                    YingKuiQuantity = item.YingKuiQuantity == null ? null : decimal.Parse(item.YingKuiQuantity + ""),
                    DrugCode = item.DrugCode,
                    DrugStockId = item.DrugStockId,
                    InventoryId = Model.Model.Id,
                    HospitalCode = His.Common.His.his.HospitalCode
                };
                await YkInventoryDetailApi.Save(detail);
                // Unlike OnCommandSaveAll, the row is unmarked only after the API call succeeds.
                item.IsSeleted = false;
                item.InventoryId = Model.Model.Id;

                Model.ShowMessage("保存成功", IconType.Info);
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, "操作失败", IconType.Warning);
            }

                
        }
        /// <summary>
        /// 操作 统计
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandStatistics(object obj)
        {
            dynamic item = obj;
            //盈亏数
            var conver = new CalculateConverter()
            {
                Arithmetic = ArithmeticType.Subtract,
                ResultType = typeof(int)
            };
            // The difference is PanShu minus ShuLiang as an int. For example, 12 counted against
            // 10 in stock gives 2, and 8 against 10 gives -2.
            int overload = (int)conver.Convert(new object[] { item.PanShu, item.ShuLiang }, null, null, null);
            if (overload == 0)
            {
                item.盘点超出 = "";
                item.盘点少数 = "";
            }
            else if (overload > 0)
            {
                item.盘点超出 = $"{overload}";
                item.盘点少数 = "";
            }
            else if (overload < 0)
            {
                item.盘点超出 = "";
                // A shortage keeps its minus sign, so 盘点少数 shows "-2" rather than "2".
                item.盘点少数 = $"{overload}";
            }
            // Storing the difference as text and marking the row selected is what lets
            // OnCommandSaveAll pick up rows the user has edited.
            item.YingKuiQuantity = $"{overload}";
            item.IsSeleted = true;
            //金额
            var multiply = new CalculateConverter()
            {
                Arithmetic = ArithmeticType.Multiply
            };
            // The available and cost amounts use the counted quantity PanShu. The two amounts
            // below use the difference YingKuiQuantity.
            item.可用金额 = multiply.Convert(new object[] { item.PanShu, item.零售价 }, null, null, null);
            item.成本金额 = multiply.Convert(new object[] { item.PanShu, item.成本价 }, null, null, null);
            item.零销金额 = multiply.Convert(new object[] { item.YingKuiQuantity, item.零售价 }, null, null, null);
            item.盈亏成本金额 = multiply.Convert(new object[] { item.YingKuiQuantity, item.成本价 }, null, null, null);

            // Refreshes the grid's statistics after one row changes.
            DataGridStatistics.CommandUpdate?.Execute(null);
        }
        /// <summary>
        /// 操作 打印
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandPrint(object obj)
        {
            Model.ShowMessage("开发中", IconType.Warning);
        }
        /// <summary>
        /// 操作 导出Excel
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandExcel(object obj)
        {
            ExcelExport.ExportExcel(this, Grid, "盘点结果明细.xls", HasTitle: false);
        }

        /// <summary>
        /// 操作 刷新
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandSearch(object obj)
        {
            try
            {
                // The filters come from the current Model state, so changing a filter only takes
                // effect on the next search.
                var items = await YkInventoryDetailApi.ListPanDianDetail(new Dictionary<string, object>
                {
                    {"status" , Model.Model.Status },
                    {"hospitalCode" , His.Common.His.his.HospitalCode},
                    {"inventoryId" , Model.Model.Id},
                    {"newStoreId" , Model.Model.HeBingBatchNo },
                    {"isEqual" , Model.IsYingKui?"1":"0" },
                    {"isNozero" , Model.IsNonZero?"1":"0" },
                    {"searchKey" , Model.SearchKey },
                    {"drugName" , Model.ClassValue },
                    {"type" , Model.BasicValue },
                });
                // PageTotal is the count of rows returned by this search.
                Model.PageTotal = items.Count;

                var conver = new CalculateConverter()
                {
                    Arithmetic = ArithmeticType.Add,
                    Digit = 0
                };
                Model.Items = new ObservableCollection<dynamic>(items.Select((dynamic item) =>
                {
                    //实存数
                    item.PanShu = conver.Convert(new object[] { item.ShuLiang, item.YingKuiQuantity }, null, null, null);
                    OnCommandStatistics(item);
                    // OnCommandStatistics marks each row selected, so this reset keeps freshly
                    // loaded rows out of OnCommandSaveAll.
                    item.IsSeleted = false;
                    return item;
                }));

                // This applies only on the first load, when the record itself is passed in. If
                // both filters hide every row, they are switched off and the search runs once more
                // with null, so it does not loop.
                if (obj == Model.Model)
                    if (Model.Items.Count==0&&Model.IsYingKui&&Model.IsNonZero)
                    {
                        Model.IsYingKui = false;
                        Model.IsNonZero = false;
                        OnCommandSearch(null);
                    }
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, null, IconType.Warning);
            }
        }
        private async void OnCommandClear(object obj)
        {
            // Clearing is refused for a finished record.
            if (("1").Equals(Model.Model.Status))
            {
                Model.ShowErrorMsg("已完结,禁止操作", IconType.Warning);
                return;
            }
            // Nothing happens unless the user confirms with OK.
            if(MessageBox.Show(ParentWindow, "你要是不小心点了,就别操作", "是否清空实存数量", MessageBoxButton.OKCancel, MessageBoxImage.Question)==MessageBoxResult.OK)
            {
                try
                {
                    // Clears the stored counted quantities for this record and its store.
                    await YkInventoryDetailApi.Clear(His.Common.His.his.HospitalCode, Model.Model.Id, Model.Model.HeBingBatchNo);
                }
                catch (Exception ex)
                {
                    Model.ShowMessage(ex, "操作失败", IconType.Warning);
                    // On failure, return skips the success message and the reload.
                    return;
                }
                Model.Message = "清除实存数完成";
                Model.MessageLevel = IconType.Info;
                // Reloads the rows so the cleared counts show.
                OnCommandSearch(null);
            }

        }
    }
}
