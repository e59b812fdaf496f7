/*
 * Queries stock-in records and shows them in one of four grids, with running totals for the
 * selected rows. The constructor sets paging and the module id, then starts InitializeData.
 * InitializeData fills the filter dictionaries from the local cache and triggers the first
 * refresh. OnCommandRefresh sends the model's filter values to the paged "RuKuQuery" API and
 * replaces Items with the result. OnCommandSelected sums the selected rows of the grid chosen by
 * QueryIndex. Print and Excel export act on the current selection or grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.Common.Constant;
using RenneZa.Controls.Excel;
using RenneZa.His.Common.HisCache;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Collections;
using System.Windows.Controls;
using RenneZa.His.Models;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// RuKuQueryFragment.xaml 的交互逻辑
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class RuKuQueryFragment : FragmentList
    {
        public static int MODULE_ID = 401900;
        private List<object> ybMatchDatas;

        public RuKuQueryFragment()
        {
            InitializeComponent();
            // The default page size of 1000 set below is the first of these options.
            pageStatusBar.PageSizies = new int[] { 1000, 1500, 2000, 2500, 3000, 5000, 10000 };
            Model.PageSize = 1000;
            Model.ModuleId = MODULE_ID;
            // InitializeData is async void, so the constructor returns before the dictionaries are
            // filled; its errors are caught and shown inside it.
            InitializeData();
        }

        private async void InitializeData()
        {
            try
            {
                Model.WaitMessage = "查询数据字典...";
                Model.WsjCode = RenneZa.His.Common.His.his.WsjCode;
                Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                // Joins the two codes with a "|" separator, e.g. "W01" and "H02" give "W01|H02".
                Model.DrugParamsStr = RenneZa.His.Common.His.his.WsjCode + "|" + RenneZa.His.Common.His.his.HospitalCode;
                var deliveryWays = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Project_DeliveryWay);
                // The "全部" entry has an empty Id and is inserted at position 0, so WayIndex 0
                // selects it.
                deliveryWays.Insert(0, new CachedBaseDict() { Id = "", Name = "全部" });
                // Keys are display names, so two cached entries with the same name make
                // ToDictionary throw; the catch below reports it.
                Model.Waies = deliveryWays.ToDictionary(k => (object)k.Name, v => (object)v.Id);
                Model.WayIndex = 0;
                Model.Places = HisLocalCacheUtil.YaoKuMap();
                Model.PlaceIndex = 0;
                var catalogMinors = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Dsx);
                catalogMinors.Insert(0, new CachedBaseDict() { Id = "", Name = "全部" });
                Model.Classes = catalogMinors.ToDictionary(k => (object)k.Name, v => (object)v.Id);
                Model.ClassIndex = 0;
                Model.Basics = new Dictionary<dynamic, dynamic>() { { "全部", "" }, { "基本药物", "1" }, { "非基本药物", "0" } };
                Model.BasicIndex = 0;
                Model.Queries = new Dictionary<dynamic, dynamic>() { { "按入库查询", "1" }, { "按药材入库查询", "0" }, { "按药品入库查询", "2" }, { "按药品汇总查询", "3" } };
                // Unlike the other filter maps, this one is keyed by Id and maps to Name.
                Model.Dosages = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Jx).ToDictionary(k => (object)k.Id, v => (object)v.Name);
                var projectUnitData = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                Model.Units = projectUnitData.ToDictionary(k => k.Code.ToString(), v => v.Name);
                // Only fills KVColumns when it is still null, so an existing map is kept. Both
                // unit columns share the same Units dictionary.
                if (Model.KVColumns == null)
                {
                    Model.KVColumns = new Dictionary<string, IDictionary<dynamic, dynamic>>() {
                        { "Unit", Model.Units },
                        { "PackingUnit", Model.Units },
                    };
                }
                var yaoPinInfos = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                Model.MaterialModes = yaoPinInfos.ToDictionary(k => k.Code, v => v.Material);
                ybMatchDatas = HisLocalCacheUtil.LoadTableData("YaobasizlbYaope");
                // A null argument makes the refresh load page 0.
                OnCommandRefresh(null);
                this.Focus();
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex);
            }
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();

            Model.CommandExcel = new ActionCommand(OnCommandExcel, 500);
            Model.CommandPrint = new ActionCommand(OnCommandPrint, 500);
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh, 500);
            // Every add or remove in SelectedItems recalculates the totals.
            Model.SelectedItems.CollectionChanged += (sender, e) => OnCommandSelected(null);
        }

        private async void OnCommandRefresh(object obj)
        {
            try
            {
                Model.Message = "开始加载数据";
                Model.MessageLevel = IconType.Info;

                // Any argument that is not an int, including null, means page 0.
                var page = obj is int ? (int)obj : 0;
                // The wait overlay appears only when the list is empty. On later refreshes the old
                // rows stay visible while loading.
                Model.WaitMessage = Model.Items.Count == 0 ? "数据加载中..." : null;

                var paramsWhere = new Dictionary<string, dynamic>() {
                    { "QueryIndex", Model.QueryIndex },
                    { "HospitalCode", RenneZa.His.Common.His.his.HospitalCode },
                    { "DateStart",DateTimeUtil.DateTimeToStart(Model.DateStart) },
                    { "DateEnd",DateTimeUtil.DateTimeToEnd(Model.DateEnd) },
                    { "PlaceValue", Model.PlaceValue },
                    { "IncludeSurplus",Model.IsIncludeSurplus?1:0 },
                    { "DrugName", Model.DrugName },
                    { "BasicValue", Model.BasicValue },
                    { "ClassValue", Model.ClassValue },
                    { "Supplier", Model.Supplier },
                    { "WayValue", Model.WayValue },
                    { "Author", Model.Author },
                    { "Auditor", Model.Auditor },
                };
                var qryData = await RenneZa.Api.V2.His.Api.YkCoreApi.ListByPage("RuKuQuery", paramsWhere, Model.PageSize, page);
                // The selection is cleared before Items is replaced, so it never points at a row
                // from the old page.
                Model.SelectedItem = null;
                Model.PageIndex = page;
                Model.PageTotal = qryData.Total;
                // Builds a new collection instead of editing the old one. Each row is passed to
                // HisUtils.R with its Id before it is added.
                Model.Items = new System.Collections.ObjectModel.ObservableCollection<dynamic>(qryData.DataList.Select((dynamic item) =>
                {
                    HisUtils.R(item.Id, item);
                    return item;
                }));
                // Recomputes the totals for the new rows.
                this.OnCommandSelected(null);
                Model.ShowMessage($"一共查询到{Model.Items.Count}条记录", IconType.None);
            }
            catch (Exception ex)
            {
                Model.ShowMessage(ex, null, IconType.Error);
            }
            finally
            {
                // Runs on success and on failure, so the overlay is always removed.
                Model.WaitMessage = null;
            }
        }

        private async void OnCommandSelected(object obj)
        {
            await Task.Delay(100); // 延时100毫秒执行，总感觉一定要延时下才能拿到数据
            // Grid0 is used for QueryIndex 0 and for any value the switch does not list.
            IList items = Grid0.SelectedItems;
            switch (Model.QueryIndex)
            {
                case 1: items = Grid1.SelectedItems; break;
                case 2: items = Grid2.SelectedItems; break;
                case 3: items = Grid3.SelectedItems; break;
            }
            // With nothing selected, only placeholder text is set and the sums are skipped.
            if (items.Count == 0)
            {
                Model.TjFmtStr0 = "&nbsp;&nbsp;共 {0} 条&nbsp;&nbsp;";
                Model.TjFmtStr1 = "&nbsp;&nbsp;";
                return;
            }
            var num = 0;
            decimal count = 0, money = 0;
            // Example: two selected rows with num 1 and 2 and cost 10.5 and 4 give "共 3 条，金额
            // 14.5".
            foreach (dynamic item in items)
            {
                num += (int)item.num;
                // Quantity is summed only in query mode 0; the other modes leave count at 0.
                if (Model.QueryIndex == 0)
                {
                    count += (decimal)item.count;
                }
                money += (decimal)item.cost;
            }
            // Both strings are set. TjFmtStr0 also carries the quantity.
            Model.TjFmtStr0 = $"&nbsp;&nbsp;共 {num} 条，数量 {count}，金额 {money}&nbsp;&nbsp;";
            Model.TjFmtStr1 = $"&nbsp;&nbsp;共 {num} 条，金额 {money}&nbsp;&nbsp;";
        }

        private void OnCommandPrint(object obj)
        {
            var selectedItem = Model.SelectedItem;
            // Printing needs one selected row; otherwise an alert is shown and nothing is printed.
            if (selectedItem == null)
            {
                WdWinUtils.Alert("打印操作", "没有选择要打印的明细");
                return;
            }
            // Passes the selected row's Id to RuChuKuTiaoJiaShenHeFragment.PrintReport.
            RuChuKuTiaoJiaShenHeFragment.PrintReport(0, selectedItem.Id, true);
        }

        private void OnCommandExcel(object obj)
        {
            // Picks the grid by QueryIndex. A value outside 0–3 throws IndexOutOfRangeException
            // here instead of falling back to Grid0 as OnCommandSelected does.
            ExcelExport.ExportExcel(this, new[] { Grid0, Grid1, Grid2, Grid3 }[Model.QueryIndex], "查询统计", false);
        }
    }
}
