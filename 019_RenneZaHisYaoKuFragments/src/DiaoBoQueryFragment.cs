/*
 * Lists stock-transfer query results in a paged list view, with one grid per query kind. The
 * constructor fills the filter dictionaries from the local cache and then runs the first query.
 * Refresh sends the query index and filters to the list service, and the rows that come back
 * replace Items. Each change to the selection, and each refresh, recomputes the quantity and cost
 * totals from the grid that matches the query index. Print and Excel export act on the selected
 * row and on that same grid.
 */
namespace RenneZa.His.YaoKu.Fragments
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using RenneZa.Common.Command;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Extension;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Model.View;
    using RenneZa.Common.Util;
    using RenneZa.Controls;
    using RenneZa.Controls.Component;
    using RenneZa.Controls.Excel;
    using RenneZa.His.Common;
    using RenneZa.His.Common.HisCache;
    using Renneza.Service.Client.Data;

    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class DiaoBoQueryFragment : FragmentList
    {
        /// <summary>
        /// Copied into Model.ModuleId by the constructor. It is a mutable static, so it is shared
        /// by every instance of this fragment.
        /// </summary>
        public static int MODULE_ID = 402100;

        /// <summary>
        /// 构造函数初始化
        /// </summary>
        public DiaoBoQueryFragment() : base()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            // InitializeData is async void and is not awaited, so the constructor returns before
            // loading finishes, and its exceptions surface only through its own catch.
            InitializeData();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private async void InitializeData()
        {
            try
            {
                this.Model.WaitMessage = "加载基础数据..."; // 加载基础数据
                this.Model.WsjCode = His.his.WsjCode; // 获取机构编码
                this.Model.HospitalCode = His.his.HospitalCode; // 获取{医院编码}

                // 出药方式
                var waies = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Wfs);
                // The "全部" entry with an empty Id goes at index 0, so selecting index 0 sends an
                // empty filter value. ToDictionary keys on Name, and a repeated name throws, which
                // the catch below reports.
                waies.Insert(0, new CachedBaseDict() { Id = "", Name = "全部" });
                this.Model.Waies = waies.ToDictionary(k => (object)k.Name, v => (object)v.Id);
                this.Model.WayIndex = 0;

                // 药库仓库
                this.Model.Places = HisLocalCacheUtil.YaoKuMap();
                // With exactly one warehouse it is preselected; otherwise index -1 leaves the
                // warehouse unselected.
                this.Model.PlaceIndex = this.Model.Places.Count == 1 ? 0 : -1;

                // 药品类别
                var classes = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Dsx);
                classes.Insert(0, new CachedBaseDict() { Id = "", Name = "全部" });
                this.Model.Classes = classes.ToDictionary(k => (object)k.Name, v => (object)v.Id);
                this.Model.ClassIndex = 0;

                // 统计方式
                this.Model.Basics = new Dictionary<object, object>
                {
                    {"全部","" },
                    {"汇总","TOGATHER" },
                    {"明细","DETAIL" }
                };
                this.Model.BasicIndex = 0;

                // 日报列表
                this.Model.Queries = new Dictionary<object, object>
                {
                    {"出库调价统计","DIAOBOCHUKU" },
                    {"出库调价单","DIAOBOCHUKUDAN" },
                    {"入库调剥统计","DIAOBOTUIKU" },
                    {"入库调剥单","DIAOBOTUIKUDAN" },
                    {"入库退库单","YAOPINTUIKU" }
                };

                // 剂型
                this.Model.Dosages = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Jx).ToDictionary(k => (object)k.Name, v => (object)v.Id);

                // 药品计量单位
                this.Model.Units = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit).ToDictionary((k) => k.id, (v) => v.id);
                // Both unit columns share the same id-to-id Units map as their key/value lookup.
                this.Model.KVColumns = new Dictionary<string, IDictionary<object, object>>
                {
                    {"IN_UNIT_ID", this.Model.Units },
                    {"OUT_UNIT_ID", this.Model.Units }
                };
                this.Model.MaterialModes = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info).ToDictionary((k) => k.id, v => v.id);

                // Runs the first query with a null argument, so it uses the current PageIndex.
                OnCommandRefresh(null);
                this.Focus();
            }
            catch (Exception ex)
            {
                this.Model.ShowMessage(ex, "初始化日报表失败...", IconType.Error);
            }
        }

        #region 外部通知改变业务
        /// <summary>
        /// 外部通知改变业务
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            this.Model.CommandExcel = new ActionCommand(OnCommandExcel);
            this.Model.CommandPrint = new ActionCommand(OnCommandPrint);
            this.Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
            // Any change to the shared SelectedItems collection recomputes the footer totals.
            this.Model.SelectedItems.CollectionChanged += (sender, e) => { OnCommandSelected(null); };
        }
        #endregion



        #region 命令-刷新
        /// <summary>
        /// 命令-刷新
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandRefresh(object obj)
        {
            this.Model.Message = "正在查询日报信息...";
            this.Model.MessageLevel = IconType.None;
            try
            {
                // Only an int command parameter selects a page; null or any other type falls back
                // to the current PageIndex.
                var pageIndex = obj as int?;
                var pageNumber = pageIndex ?? this.Model.PageIndex;
                // The wait overlay appears only while the list is empty. Later refreshes keep the
                // old rows visible without blocking.
                this.Model.WaitMessage = this.Model.Items.Count == 0 ? "日报查询中..." : null;

                // The query kind is sent as the numeric QueryIndex text, not as a code from
                // Queries.
                Dictionary<string, object> args = new Dictionary<string, object>
                {
                    {"type", this.Model.QueryIndex.ToString() },
                    {"med_dept_id",  His.his.HospitalCode }, // 医院
                    {"wsjid",  His.his.WsjCode }, // 机构
                    {"dateStart", DateTimeUtil.DateTimeToStart(this.Model.DateStart)},
                    {"dateEnd", DateTimeUtil.DateTimeToEnd(this.Model.DateEnd)},
                    {"place", this.Model.PlaceValue },
                    {"ClassType", this.Model.ClassValue },
                    {"name", this.Model.DrugName },
                    {"provider", this.Model.Producer }
                };

                // The page size is fixed at 999 on every refresh, so one page usually holds all
                // results.
                this.Model.PageSize = 999;
                var records = await RenneZa.Api.V2.His.Api.YkCoreApi.ListByPage("yaoku.coreYaoKu.list", args, this.Model.PageSize, pageNumber);

                // The old selection is cleared before Items is replaced, so no row from the
                // previous result stays selected.
                this.Model.SelectedItem = null;
                this.Model.PageIndex = pageNumber;
                this.Model.PageTotal = records.Total;
                this.Model.Items = new ObservableCollection<object>(records.DataList.Select(item => AppendHelpItem(item)));
                // Totals are recomputed against the new rows. OnCommandSelected waits 100 ms
                // first, so the grid has the new Items before it is read.
                OnCommandSelected(null);
                this.Model.ShowMessage($"查询到[{this.Model.Items.Count}]条日报信息!", IconType.Success);
            }
            catch (Exception ex)
            {
                this.Model.ShowMessage(ex, null, IconType.Warning);
            }
            finally
            {
                this.Model.WaitMessage = null;
            }
        }
        /// <summary>
        /// 给传入的实体增加查询表格使用的只读值
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private object AppendHelpItem(dynamic item)
        {
            // Query index 4 (the one shown in Grid4) skips the unit helper; every other query runs
            // HisUtils.Project_UnitgetAll on the row.
            if (this.Model.QueryIndex != 4)
            {
                HisUtils.Project_UnitgetAll(item, item);
            }
            return item;
        }
        #endregion

        #region 命令-改变日报表单时
        /// <summary>
        /// 命令-改变日报表单时
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandSelected(object obj)
        {
            // The grid selection is read only after this 100 ms delay, not at the moment the event
            // fires.
            await Task.Delay(100);

            // Grid0 is the default, used for index 0 and for any index outside 1–4.
            var selected = this.Grid0.SelectedItems;
            switch (this.Model.QueryIndex)
            {
                case 1: selected = this.Grid1.SelectedItems; break;
                case 2: selected = this.Grid2.SelectedItems; break;
                case 3: selected = this.Grid3.SelectedItems; break;
                case 4: selected = this.Grid4.SelectedItems; break;
            }

            if (selected.Count == 0)
            {
                this.Model.TjFmtStr0 = "";
                this.Model.TjFmtStr4 = "";
                return;
            }
            // count0 holds the outbound quantity for indexes other than 4, total4 holds the
            // returned quantity for index 4, and total0 holds the cost sum for every index.
            var count0 = 0;
            decimal total0 = 0;
            decimal total4 = 0;
            foreach (dynamic item in selected)
            {
                if (this.Model.QueryIndex == 4)
                {
                    // A null member becomes "" after concatenation and fails to parse, so that row
                    // adds nothing. A missing member on the dynamic row throws at run time
                    // instead.
                    if (decimal.TryParse(item.returnNum + "", out decimal toting4))
                    {
                        total4 += toting4;
                    }
                }
                else
                {
                    if (int.TryParse(item.stockOutNum + "", out int toto0))
                    {
                        count0 += toto0;
                    }
                }
                // For example, two rows with stockOutNum 3 and 5 and costPrice 1.5 and 2.25 give
                // count0 = 8 and total0 = 3.75, shown as "数量:  8 3.750".
                if (decimal.TryParse(item.costPrice + "", out decimal toting0))
                {
                    total0 += toting0;
                }
            }
            this.Model.TjFmtStr0 = string.Format("数量:  {0:F0} {1:F3}", count0, total0); //数量统计、金额统计
            // Both strings are set for every index. With index 4 and one row with returnNum 10 and
            // costPrice 4, this shows "合计:  10  费用: 4.000  差价 6.000".
            this.Model.TjFmtStr4 = string.Format("合计:  {0:F0}  费用: {1:F3}  差价 {2:F3} ", total4, total0, total4 - total0); //数量统计、金额统计
        }
        #endregion

        #region 命令-打印
        /// <summary>
        /// 命令-打印
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandPrint(object obj)
        {
            // SelectedItem is read dynamically, so the row must expose an ID member, or the call
            // throws a runtime binder exception that is not caught here.
            dynamic selectedItem = this.Model.SelectedItem;
            if (selectedItem == null)
            {
                WdWinUtils.Alert("提示", "请选择需要操作的发药单！");
                return;
            }

            // 4 用于区分打印的类型
            RuChuKuTiaoJiaShenHeFragment.PrintReport(4, selectedItem.ID, true);
        }
        #endregion

        #region 命令-导出
        /// <summary>
        /// 命令-导出
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandExcel(object obj)
        {
            // QueryIndex indexes this five-grid array directly, so any value outside 0–4 throws
            // IndexOutOfRangeException.
            ExcelExport.ExportExcel(this, new DataGrid[] { Grid0, Grid1, Grid2, Grid3, Grid4 }[this.Model.QueryIndex], "调拨查询", false);
        }
        #endregion
    }
}
