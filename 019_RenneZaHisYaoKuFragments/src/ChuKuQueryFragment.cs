/*
 * Loads lookup dictionaries from the local HIS cache into the page model, then queries outbound
 * records one page at a time through YkCoreApi and totals the selected rows. The constructor runs
 * InitializeData, which fills the filter choices and ends by calling OnCommandRefresh for page 0.
 * Each refresh builds a string-keyed argument map from the current filters, replaces Model.Items
 * and then calls OnCommandSelected to rebuild the footer totals. Model.QueryIndex (0–4, matching
 * the values in Model.Queries) picks which of Grid0–Grid4 is totalled and exported, and whether
 * printing is allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YaoKu.Fragments {
    [System.ComponentModel.DesignTimeVisible(false)]
    /// <summary>
    /// ChuKuQueryFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ChuKuQueryFragment : FragmentList {
        /// <summary>
        /// Set once by the static constructor and copied into Model.ModuleId for every instance.
        /// </summary>
        public static int MODULE_ID;
        static ChuKuQueryFragment() {
            MODULE_ID = 402000;
        }

        public ChuKuQueryFragment() {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // InitializeData contains no await, so its whole body, including the first query, runs
            // inside this constructor call.
            InitializeData();
        }


        private async void InitializeData() {
            try {
                Model.WaitMessage = "正在初始化界面...";
                Model.WsjCode = RenneZa.His.Common.His.his.WsjCode;
                Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                var waies = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Wfs);
                // The entry inserted at position 0 has an empty Id, so index 0 selects it and
                // sends an empty filter value.
                waies.Insert(0, new CachedBaseDict() { Id = "", Name = "所有" });
                // Waies maps Id to Name, while Classes and Departments below map Name to Id. Any
                // duplicate key makes ToDictionary throw, and the catch at the end reports it.
                Model.Waies = waies.ToDictionary(k => k.Id as object,
                    v => v.Name as object);
                Model.WayIndex = 0;
                Model.Places = HisLocalCacheUtil.YaoKuMap();
                Model.PlaceIndex = 0;
                var classes = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Dsx);
                classes.Insert(0, new CachedBaseDict() { Id = "", Name = "所有" });
                Model.Classes = classes.ToDictionary(k => k.Name as object,
                    v => v.Id as object);
                Model.ClassIndex = 0;
                var departments = LocalCachedQuery<CachedDepartment>.New().Query();
                // Built before the -1 entry is inserted, so the inverse map holds only real
                // departments.
                Model.DepartmentsInverse = departments.ToDictionary(k => k.Id as object, v => v.Name as object);
                departments.Insert(0, new CachedDepartment() { Id = -1L, Name = "所有" });
                // The -1 placeholder becomes an empty string. Real ids become their decimal text,
                // e.g. 15 becomes "15".
                Model.Departments = departments.ToDictionary(k => k.Name as object,
                    v => v.Id != -1L ? v.Id.ToString() : "" as object);
                Model.DepartmentIndex = 0;
                Model.Basics = new Dictionary<object, object>() { { "所有", "" }, { "物理单位", "1" }, { "基本单位", "0" } };
                Model.BasicIndex = 0;
                Model.Queries
                    = new Dictionary<object, object>() { { "按物理单位查询", "0" }, { "按基本单位查询", "1" }, { "按配老人转包装查询", "2" }, { "按归属科室查询", "3" }, { "汇总出库", "4" }};
                Model.Dosages = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Jx).ToDictionary(k => k.Id as object, v => v.Name as object);
                var units = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                Model.Units = units.ToDictionary(k => k.ID.ToString() as object, v => v.NAME as object);
                // Both unit columns share the same Id-to-name map of project units.
                Model.KVColumns = new Dictionary<string, IDictionary<object,object>>() {
                    { "出库物理单位", Model.Units },
                    { "出库基本单位", Model.Units }
                };
                var materialModes = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                Model.MaterialModes = materialModes.ToDictionary(k => k.ID as object, v => v.MATERIAL_NAME as object);
                // Passing null makes the refresh load page 0.
                OnCommandRefresh(null);
                Focus();
            }
            catch (System.Exception e) {
                Model.ShowMessage(e, "初始化界面错误:", IconType.Warning);
            }
        }

        protected override void InitialCommand() {
            base.InitialCommand();
            // The default page size of 1000 is the first entry of this list.
            pageStatusBar.PageSizies = new int[] { 1000, 1500, 2000, 2500, 3000, 5000, 10000};
            Model.PageSize = 1000;
            Model.CommandExcel = new ActionCommand(OnCommandExcel);
            Model.CommandPrint = new ActionCommand(OnCommandPrint);
            Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
            // Any change to the model's selection recomputes the footer totals.
            Model.SelectedItems.CollectionChanged += (sender, e) => OnCommandSelected(null);
        }

        private async void OnCommandRefresh(object obj) {
            try {
                Model.Message = "正在查询...";
                Model.MessageLevel = IconType.Success;
                // A null or non-int argument means page 0.
                var index = (obj as int?) ?? 0;
                // The blocking wait message appears only when the grid is empty, i.e. on the first
                // load. Later refreshes show only the status text.
                Model.WaitMessage = Model.Items.Count == 0 ? "正在查询..." : null;
                var args = new Dictionary<string, object>();
                args.Add("q-type", Model.QueryIndex.ToString());
                args.Add("q-hospital-code", RenneZa.His.Common.His.his.HospitalCode);
                args.Add("q-wsj-code", RenneZa.His.Common.His.his.WsjCode);
                args.Add("q-begin-date", DateTimeUtil.DateTimeToStart(Model.DateStart));
                args.Add("q-end-date", DateTimeUtil.DateTimeToEnd(Model.DateEnd));
                args.Add("q-store-code", Model.PlaceValue);
                args.Add("q-is-direct", Model.IsShowDepartment ? "1" : "0");
                args.Add("q-key", Model.DrugName);
                args.Add("q-base-type", Model.BasicValue);
                args.Add("q-category", Model.ClassValue);
                args.Add("q-dosage", Model.DepartmentValue);
                args.Add("q-way", Model.WayValue);

                // Requests page index of size Model.PageSize using the argument map built above.
                var page = await YkCoreApi.ListByPage(BaseData.YK_Query_Chuku_Detail_New, args, Model.PageSize, index);
                Model.SelectedItem = null;
                Model.PageIndex = index;
                Model.PageTotal = page.Total;
                // The ObservableCollection constructor enumerates the Select right away, so QdSet
                // runs once per row here. It is skipped for query type 4.
                Model.Items = new System.Collections.ObjectModel.ObservableCollection<object>(page.DataList.Select(item => {
                    if (Model.QueryIndex != 4) {
                        HisUtils.QdSet((item as dynamic).STORE_ITEMS_ID, item);
                    }
                    return item;
                    }));
                // The rows were replaced, so the totals are rebuilt from the new selection.
                OnCommandSelected(null);
                Model.ShowMessage(string.Format("数据加载成功，共有{0}条。", Model.Items.Count), IconType.Info);
            }
            catch (Exception e) {
                Model.ShowMessage(e);
            }
            finally {
                // Clears the wait message whether the query succeeded or threw.
                Model.WaitMessage = null;
            }
        }

        private async void OnCommandSelected(object obj) {
            // Waits 100 ms before reading SelectedItems, so the read happens after the current
            // event handling returns.
            await Task.Delay(100);
            // Grid0 is used for QueryIndex 0 and for any value the switch does not list.
            IList list = Grid0.SelectedItems;
            switch (Model.QueryIndex) {
                case 1:
                    list = Grid1.SelectedItems;
                    break;
                case 2:
                    list = Grid2.SelectedItems;
                    break;
                case 3:
                    list = Grid3.SelectedItems;
                    break;
                case 4:
                    list = Grid4.SelectedItems;
                    break;
            }
            // With nothing selected, all three footer strings are reset to zero totals.
            if (list.Count == 0) {
                Model.TjFmtStr0 = "找不到选中行对应的数据...";
                Model.TjFmtStr1 = "总计：0条    金额：0.0000元";
                Model.TjFmtStr4 = "总计：0条    成本额：0.0000元    利润：0.0000元";
            }
            else {
                var count = 0;
                decimal sum0 = 0.0M;
                decimal sum1 = 0.0M;
                foreach (var item in list) {
                    // The row count sums TOTALITEMS outside the summary view; in view 4 each row
                    // counts as one. Cost goes into sum1 in every view.
                    if (Model.QueryIndex != 4) {
                        int itemCount = 0;
                        // Appending "" turns a null field into an empty string, which fails to
                        // parse and adds 0. For example, TOTALITEMS of 3 and 5 give a count of 8.
                        if (int.TryParse((item as dynamic).TOTALITEMS + "", out itemCount)) {
                            count += itemCount;
                        }
                        decimal itemSum1 = 0.0M;
                        if (decimal.TryParse((item as dynamic).COST + "", out itemSum1)) {
                            sum1 += itemSum1;
                        }
                    }
                    else {
                        count++;
                        decimal itemSum0 = 0.0M;
                        if (decimal.TryParse((item as dynamic).COST + "", out itemSum0)) {
                            sum1 += itemSum0;
                        }
                    }
                    // Retail cost is summed only for views 0 and 4. In other views sum0 stays 0.
                    if (Model.QueryIndex == 0 || Model.QueryIndex == 4) {
                        decimal itemSum0 = 0.0M;
                        if (decimal.TryParse((item as dynamic).RETAIL_COST + "", out itemSum0)) {
                            sum0 += itemSum0;
                        }
                    }
                }
                Model.TjFmtStr0 = string.Format("总计：{0}条    零售额：{1:F4}元    成本额：{2:F4}元", count, sum0, sum1);
                Model.TjFmtStr1 = string.Format("总计：{0}条    金额：{1:F4}元", count, sum1);
                // Profit is retail minus cost. For example, 120.5 and 100 show as 20.5000, because
                // F4 always prints four decimals.
                Model.TjFmtStr4 = string.Format("总计：{0}条    成本额：{1:F4}元   利润：{2:F4}元", count, sum1, sum0 - sum1);
            }
        }

        private void OnCommandPrint(object obj) {
            var row = Model.SelectedItem;
            // Printing works on the single current row, not the multi-selection used for totals.
            if (row == null) {
                WdWinUtils.Alert("请先选中数据表格中的行...", "提示");
            }
            else if (Model.QueryIndex == 0) {
                // Only query type 0 prints. It passes the row's ID to
                // RuChuKuTiaoJiaShenHeFragment.PrintReport.
                RuChuKuTiaoJiaShenHeFragment.PrintReport(1, (row as dynamic).ID, true);
            }
            else {
                Model.ShowErrorMsg("当前查询方式不支持打印...");
            }
        }

        private void OnCommandExcel(object obj) {
            // QueryIndex indexes this array directly. Values 0–4 pick Grid0–Grid4, and anything
            // else throws IndexOutOfRangeException.
            RenneZa.Controls.Excel.ExcelExport.ExportExcel(this, (new DataGrid[] { Grid0, Grid1, Grid2, Grid3, Grid4 })[Model.QueryIndex], "出库明细查询");
        }
    }
}
