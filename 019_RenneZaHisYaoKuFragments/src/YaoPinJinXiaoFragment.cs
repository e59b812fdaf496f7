/*
 * Builds a stock in-and-out report from a server query and provides the commands around it. The
 * constructor sets the module id and calls InitializeData, which fills the filter lists from the
 * local HIS cache and runs the first OnCommandRefresh. InitialCommand binds each model command to
 * a handler here. OnCommandRefresh fetches five lists, joins them on DrugStockId into one view row
 * per stock record, and derives opening, in, out, sales and closing figures. It drops all-zero
 * rows, optionally merges rows per drug for the Center query type, and appends a totals row. The
 * remaining handlers export the grid matching the query type, ask the server to recompute a
 * selected record, or push a detail fragment for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YaoKu.Model;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.YaoKu.Fragments.FenXi;
using RenneZa.His.Common;
using RenneZa.Controls.Excel;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药品进销报表
    /// </summary>
    public partial class YaoPinJinXiaoFragment : FragmentList
    {
        /// <summary>
        /// Copied into Model.ModuleId by the constructor before any data loading starts.
        /// </summary>
        public static int MODULE_ID = 402500;

        public YaoPinJinXiaoFragment()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            // InitializeData ends by calling OnCommandRefresh, so the report starts loading as
            // soon as the fragment is constructed.
            InitializeData();
        }

        /// <summary>
        /// Contains no await, so the whole body, including the start of the first refresh, runs
        /// inside the constructor call; any exception is caught here and shown as an initialization
        /// failure.
        /// </summary>
        private async void InitializeData()
        {
            try
            {
                // Shown while the filters load; the finally block clears it whether or not loading
                // succeeded.
                this.Model.WaitMessage = "初始化";

                // Left is the default query type, which the Excel and detail commands check before
                // acting.
                this.Model.QueryTypeValue = QueryType.Left;
                this.Model.WsjCode = RenneZa.His.Common.His.his.WsjCode;
                this.Model.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                // Joins the two codes with an underscore, so codes "A" and "B" give "A_B".
                this.Model.DrugParamsStr = RenneZa.His.Common.His.his.WsjCode + "_" + RenneZa.His.Common.His.his.HospitalCode;

                this.Model.Places = HisLocalCacheUtil.YaoKuMap();
                // Index 0 selects the first entry of the cached map as the initial place filter.
                this.Model.PlaceIndex = 0;
                var leibies = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Dsx);
                // The extra entry is inserted at position 0 so that ClassIndex 0 selects it; its
                // empty Id is what goes to the query as the class filter when it is selected.
                leibies.Insert(0, new CachedBaseDict() { Id = "", Name = "全部" });
                // Keyed by name with the Id as value; ToDictionary throws on duplicate names, and
                // the outer catch reports that as an initialization failure.
                this.Model.Classes = leibies.ToDictionary(k => (object)k.Name, v => (object)v.Id);
                this.Model.ClassIndex = 0;
                // Unlike Classes, this dictionary maps Id to Name.
                this.Model.Dosages = HisLocalCacheUtil.LoadBaseDict(HisLocalCacheUtil.Basic_Jx).ToDictionary(k => (object)k.Id, v => (object)v.Name);

                // Ids are turned into strings so the keys compare equal to string column values;
                // duplicate Ids would make ToDictionary throw.
                var units = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit).ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Name);
                this.Model.Units = units;
                // Both the produceUnit and unit columns share the same unit dictionary.
                this.Model.KVColumns = new Dictionary<string, IDictionary<object, object>>
                {
                    {"produceUnit", this.Model.Units },
                    { "unit", this.Model.Units}
                };
                

                // OnCommandRefresh searches this list first to fill drug name, specs, unit and
                // dosage form before falling back to FindYpInfoByCode.
                this.Model.DictYaoPinDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info);
                // Keyed by DrugCode, so two cached drugs with the same code would throw here.
                this.Model.MaterialModes = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info).ToDictionary(k => k.DrugCode, v => v.MaterialMode);

                // The only two query types offered; OnCommandRefresh merges rows for Center and
                // the detail commands accept only Left.
                this.Model.QueryType = new Dictionary<object, object>
                {
                    { QueryType.Left, "按药品" },
                    { QueryType.Center, "按批次" }
                };
                //刷新
                OnCommandRefresh(null);
                // The refresh is async, so focus is taken before its data arrives.
                this.Focus();
            }
            catch (Exception e)
            {
                this.Model.ShowMessage(e, "页面初始化失败,", IconType.Error);
            }
            finally
            {
                this.Model.WaitMessage = null;
            }
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitialCommand()
        {
            // The base commands are set up first, then this fragment assigns its own handlers.
            base.InitialCommand();

            // Each ActionCommand forwards the command parameter to its handler; OnCommandSumDetail
            // depends on that parameter.
            this.Model.CommandExcel = new ActionCommand(OnCommandExcel);
            this.Model.CommandPrint = new ActionCommand(OnCommandPrint);

            this.Model.CommandRefresh = new ActionCommand(OnCommandRefresh);
            this.Model.CommandSumReset = new ActionCommand(OnCommandSumReset);
            this.Model.CommandDetail = new ActionCommand(OnCommandDetail);

            this.Model.CommandSumDetail = new ActionCommand(OnCommandSumDetail);
        }

        private void OnCommandPrint(object obj)
        {

        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandExcel(object obj)
        {
            // The grid exported depends on the query type: GridA for Left, GridB for Center, and
            // nothing for any other value.
            if (QueryType.Left.Equals(this.Model.QueryTypeValue))
            {
                ExcelExport.ExportExcel(this, GridA, "药品进销表");
            }
            else if (QueryType.Center.Equals(this.Model.QueryTypeValue))
            {
                ExcelExport.ExportExcel(this, GridB, "药品批次进销表");
            }

        }


        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="obj"></param>
        private async void OnCommandRefresh(object obj)
        {
            try
            {
                this.Model.Message = "";
                this.Model.MessageLevel = IconType.Info;

                // Guarantees a non-null collection, so the Count read below cannot fail.
                if (this.Model.Items == null)
                {
                    this.Model.Items = new ObservableCollection<YaoPinJinXiaoView>();
                }
                this.Model.Items?.Clear();

                // The collection was just cleared, so this shows the no-data text until the
                // finally block resets WaitMessage.
                this.Model.WaitMessage = this.Model.Items.Count == 0 ? "没有查询到数据" : null;

                // Stops before any server call; Items stays empty and the error text is shown.
                if (this.Model.DateStart.CompareTo(this.Model.DateEnd) > 0)
                {
                    this.Model.ShowErrorMsg("开始日期不能大于结束日期", IconType.Error);
                    return;
                }
                string drugStockIdStr = this.Model.DrugStockId;
                // The id is optional; when given it must parse as a long, but the original string
                // is what is sent to the API.
                if (!string.IsNullOrWhiteSpace(drugStockIdStr))
                {
                    if (!long.TryParse(drugStockIdStr, out _))
                    {
                        this.Model.ShowErrorMsg("归集ID格式错误", IconType.Error);
                        return;
                    }
                }

                // The dates go through the DateTimeUtil helpers, and every filter value is passed
                // as a call parameter.
                var his_response = await YkDrugStockApi.ListDrugJinXiao(RenneZa.His.Common.His.his.HospitalCode, DateTimeUtil.DayToSrart(this.Model.DateStart),
                    DateTimeUtil.DateTimeToEnd(this.Model.DateEnd), this.Model.DrugId,
                    this.Model.DrugName, this.Model.DrugSpecs, this.Model.DrugBatch,
                    drugStockIdStr, this.Model.PlaceValue, this.Model.ClassValue);
                // The response carries five named lists: stock records plus in, sales, return and
                // month-summary rows, all keyed by DrugStockId.
                var drugStocks = his_response.List<YkDrugStock>("DrugStocks", true);
                var yaoKuRukus = his_response.List<dynamic>("YaoKuRukus", true);
                var yaoKuChukus = his_response.List<dynamic>("YaoKuChukus", true);
                var yaoKuTuiKus = his_response.List<dynamic>("YaoKuTuiKus", true);
                var yaoKustocks = his_response.List<YkStockMonthSum>("YaoKustocks", true);

                // Rows are built in a separate collection and assigned to Items only at the end,
                // so the grid never shows a half-built report.
                ObservableCollection<YaoPinJinXiaoView> jinXiaoViews = new ObservableCollection<YaoPinJinXiaoView>();
                foreach (var drugStock in drugStocks)
                {
                    var jinXiaoView = new YaoPinJinXiaoView();
                    jinXiaoView.DrugStockId = drugStock.DrugStockId;
                    jinXiaoView.DrugCode = drugStock.DrugCode;
                    jinXiaoView.CostPrice = NumberUtil.ToDecimal(drugStock.StockCost);
                    jinXiaoView.RetailPrice = NumberUtil.ToDecimal(drugStock.RetailUnitPrice);

                    jinXiaoView.ProduceUnit = drugStock.ProduceUnit;
                    jinXiaoView.Supplier = drugStock.Supplier;
                    jinXiaoView.ApprovalNumber = drugStock.ApprovalNumber;
                    jinXiaoView.ProduceBatchNo = drugStock.ProduceBatchNo;
                    jinXiaoView.ExpiryDate = drugStock.ExpiryDate;
                    jinXiaoView.ProduceDate = drugStock.ProduceDate;

                    // Lookup goes to the cached drug list first; when no entry matches the code,
                    // FindYpInfoByCode is tried, and any field it cannot give stays null.
                    var mm = this.Model.DictYaoPinDatas?.ToList().FirstOrDefault(yp => string.Equals(jinXiaoView.DrugCode, yp.DrugCode));
                    if (mm != null)
                    {
                        jinXiaoView.DrugName = mm?.DrugName;
                        jinXiaoView.DrugSpecs = mm?.DrugSpecs;
                        jinXiaoView.DrugUnit = mm?.AssistUnit;
                        jinXiaoView.DosageForm = mm?.DosageForm;
                    }
                    else
                    {
                        var yaoPinInfo = HisLocalCacheUtil.FindYpInfoByCode(jinXiaoView.DrugCode);
                        jinXiaoView.DrugName = yaoPinInfo?.DrugName;
                        jinXiaoView.DrugSpecs = yaoPinInfo?.DrugSpecs;
                        jinXiaoView.DrugUnit = yaoPinInfo?.AssistUnit;
                        jinXiaoView.DosageForm = yaoPinInfo?.DosageForm;
                    }

                    // Dynamic rows carry DrugStockId in an unknown form, so it is converted with
                    // NumberUtil.ToLong before comparing; only the first matching row is used.
                    var yaoKuChuku = yaoKuChukus.FirstOrDefault(t => drugStock.DrugStockId == NumberUtil.ToLong(t.DrugStockId));
                    // When no sales row matches, the quantity and cost fall back to 0.
                    jinXiaoView.SalesQuantity = NumberUtil.ToDecimal(yaoKuChuku?.SalesCount, 0);
                    jinXiaoView.SalesCost = NumberUtil.ToDecimal(yaoKuChuku?.SalesCost, 0);
                    // Name, specs and unit are taken from the sales row only when the earlier
                    // lookups left them blank.
                    if (yaoKuChuku != null)
                    {
                        if (string.IsNullOrWhiteSpace(jinXiaoView.DrugName))
                        {
                            jinXiaoView.DrugName = yaoKuChuku?.DrugName;
                        }
                        if (string.IsNullOrWhiteSpace(jinXiaoView.DrugSpecs))
                        {
                            jinXiaoView.DrugSpecs = yaoKuChuku?.DrugSpecs;
                        }
                        if (string.IsNullOrWhiteSpace(jinXiaoView.DrugUnit))
                        {
                            jinXiaoView.DrugUnit = yaoKuChuku?.DrugUnit;
                        }
                    }

                    // The month summary gives the base opening quantity; without a match
                    // InitialQuantity keeps its default before the adjustments below.
                    var ykstockMonthSum = yaoKustocks.FirstOrDefault(t => drugStock.DrugStockId == t.DrugStockId);
                    if (ykstockMonthSum != null)
                    {
                        jinXiaoView.InitialQuantity = NumberUtil.ToDecimal(ykstockMonthSum?.LeftCount, 0);
                    }


                    var yaoKuRuku = yaoKuRukus.FirstOrDefault(t => drugStock.DrugStockId == NumberUtil.ToLong(t.DrugStockId));
                    jinXiaoView.InQuantity = NumberUtil.ToDecimal(yaoKuRuku?.InCount, 0);
                    // In cost uses the in row's own CostPrice, while InCostAmount further down
                    // uses the stock record's StockCost.
                    jinXiaoView.InCost = jinXiaoView.InQuantity * NumberUtil.ToDecimal(yaoKuRuku?.CostPrice, 0);
                    // Opening quantity is the summary LeftCount plus InAfterCount, minus
                    // OutAfterCount and SalesAfterCount: LeftCount 100, InAfterCount 20,
                    // OutAfterCount 5, SalesAfterCount 10 gives 105.
                    jinXiaoView.InitialQuantity += NumberUtil.ToDecimal(yaoKuRuku?.InAfterCount, 0);
                    if (yaoKuRuku != null)
                    {
                        if (string.IsNullOrWhiteSpace(jinXiaoView.DrugName))
                        {
                            jinXiaoView.DrugName = yaoKuRuku?.DrugName;
                        }
                    }

                    var yaoKurtk = yaoKuTuiKus.FirstOrDefault(t => drugStock.DrugStockId == NumberUtil.ToLong(t.DrugStockId));
                    jinXiaoView.OutQuantity = NumberUtil.ToDecimal(yaoKurtk?.OutCount, 0);
                    jinXiaoView.OutCost = jinXiaoView.OutQuantity * NumberUtil.ToDecimal(yaoKurtk?.CostPrice, 0);
                    jinXiaoView.InitialQuantity -= NumberUtil.ToDecimal(yaoKurtk?.OutAfterCount, 0);
                    if (yaoKurtk != null)
                    {
                        if (string.IsNullOrWhiteSpace(jinXiaoView.DrugName))
                        {
                            jinXiaoView.DrugName = yaoKurtk?.DrugName;
                        }
                    }

                    jinXiaoView.InitialQuantity -= NumberUtil.ToDecimal(yaoKuChuku?.SalesAfterCount, 0);
                    // Priced with CostPrice, which came from the stock record's StockCost.
                    jinXiaoView.InitialCost = jinXiaoView.InitialQuantity * jinXiaoView.CostPrice;

                    //结存数=期初+入-售出-出
                    jinXiaoView.ClosingQuantity = jinXiaoView.InQuantity + jinXiaoView.InitialQuantity - jinXiaoView.SalesQuantity - jinXiaoView.OutQuantity;
                    // Example: opening 105, in 30, sales 40, out 5 gives closing 90, and with
                    // CostPrice 2.5 the closing cost is 225.
                    jinXiaoView.ClosingCost = jinXiaoView.ClosingQuantity * jinXiaoView.CostPrice;

                    //只要药品四个都没有数据，说明是一个无效的数据
                    if (!(jinXiaoView.InitialQuantity == 0 && jinXiaoView.InQuantity == 0 &&
                        jinXiaoView.OutQuantity == 0 && jinXiaoView.SalesQuantity == 0 &&
                        jinXiaoView.ClosingQuantity == 0))
                    {

                        // A row is kept only when at least one of the five quantities is nonzero,
                        // and the five amount columns are computed only for kept rows, each as
                        // quantity times StockCost.
                        jinXiaoView.InitialCostAmount = jinXiaoView.InitialQuantity * NumberUtil.ToDecimal(drugStock.StockCost);
                        jinXiaoView.InCostAmount = jinXiaoView.InQuantity * NumberUtil.ToDecimal(drugStock.StockCost);
                        jinXiaoView.OutCostAmount = jinXiaoView.OutQuantity * NumberUtil.ToDecimal(drugStock.StockCost);
                        jinXiaoView.SalesCostAmount = jinXiaoView.SalesQuantity * NumberUtil.ToDecimal(drugStock.StockCost);
                        jinXiaoView.ClosingCostAmount = jinXiaoView.ClosingQuantity * NumberUtil.ToDecimal(drugStock.StockCost);
                        jinXiaoViews.Add(jinXiaoView);

                    }

                }

                //按药品统计附加信息
                if (QueryType.Center.Equals(this.Model.QueryTypeValue) && jinXiaoViews.Count > 0)
                {
                    // For Center, rows with the same name, specs, unit and dosage form merge into
                    // one, and every numeric column is summed, so two records with InQuantity 10
                    // and 15 give 25. The merged rows leave DrugStockId, DrugCode and the prices
                    // at their defaults.
                    jinXiaoViews = new ObservableCollection<YaoPinJinXiaoView>(jinXiaoViews.GroupBy(p => new { p.DrugName, p.DrugSpecs, p.DrugUnit, p.DosageForm })
                        .Select(group => new YaoPinJinXiaoView
                        {
                            DrugName = group.Key.DrugName,
                            DrugSpecs = group.Key.DrugSpecs,
                            DrugUnit = group.Key.DrugUnit,
                            DosageForm = group.Key.DosageForm,

                            //厂家，批准文号 生产批号 有效日期 生产日期 进价 零售价 不显示

                            InitialQuantity = group.Sum(p => p.InitialQuantity),
                            InitialCost = group.Sum(p => p.InitialCost),
                            InitialCostAmount = group.Sum(p => p.InitialCostAmount),
                            InQuantity = group.Sum(p => p.InQuantity),
                            InCost = group.Sum(p => p.InCost),
                            InCostAmount = group.Sum(p => p.InCostAmount),
                            OutQuantity = group.Sum(p => p.OutQuantity),
                            OutCost = group.Sum(p => p.OutCost),
                            OutCostAmount = group.Sum(p => p.OutCostAmount),
                            SalesQuantity = group.Sum(p => p.SalesQuantity),
                            SalesCost = group.Sum(p => p.SalesCost),
                            SalesCostAmount = group.Sum(p => p.SalesCostAmount),
                            ClosingQuantity = group.Sum(p => p.ClosingQuantity),
                            ClosingCost = group.Sum(p => p.ClosingCost),
                            ClosingCostAmount = group.Sum(p => p.ClosingCostAmount)
                        }));
                }

                // The count is taken before the totals row is added, so it covers data rows only.
                this.Model.ShowMessage(string.Format("查询成功，共{0}条数据。", jinXiaoViews.Count), IconType.Success);
                // A totals row is always appended last, even when no data rows remain, in which
                // case Items holds a single all-zero row. CostPrice and RetailPrice are summed
                // across rows like the other columns.
                var jinXiaoView2 = new YaoPinJinXiaoView();
                jinXiaoView2.DosageForm = "";
                jinXiaoView2.CostPrice = jinXiaoViews.Sum(d => d.CostPrice);
                jinXiaoView2.RetailPrice = jinXiaoViews.Sum(d => d.RetailPrice);
                jinXiaoView2.InitialQuantity = jinXiaoViews.Sum(d => d.InitialQuantity);
                jinXiaoView2.InitialCost = jinXiaoViews.Sum(d => d.InitialCost);
                jinXiaoView2.InitialCostAmount = jinXiaoViews.Sum(d => d.InitialCostAmount);
                jinXiaoView2.InQuantity = jinXiaoViews.Sum(d => d.InQuantity);
                jinXiaoView2.InCost = jinXiaoViews.Sum(d => d.InCost);
                jinXiaoView2.InCostAmount = jinXiaoViews.Sum(d => d.InCostAmount);
                jinXiaoView2.OutQuantity = jinXiaoViews.Sum(d => d.OutQuantity);
                jinXiaoView2.OutCost = jinXiaoViews.Sum(d => d.OutCost);
                jinXiaoView2.OutCostAmount = jinXiaoViews.Sum(d => d.OutCostAmount);
                jinXiaoView2.SalesQuantity = jinXiaoViews.Sum(d => d.SalesQuantity);
                jinXiaoView2.SalesCost = jinXiaoViews.Sum(d => d.SalesCost);
                jinXiaoView2.SalesCostAmount = jinXiaoViews.Sum(d => d.SalesCostAmount);
                jinXiaoView2.ClosingQuantity = jinXiaoViews.Sum(d => d.ClosingQuantity);
                jinXiaoView2.ClosingCost = jinXiaoViews.Sum(d => d.ClosingCost);
                jinXiaoView2.ClosingCostAmount = jinXiaoViews.Sum(d => d.ClosingCostAmount);
                jinXiaoViews.Add(jinXiaoView2);
                // Assigning a new collection replaces the cleared one that the grid was bound to.
                this.Model.Items = jinXiaoViews;
            }
            catch (Exception e)
            {
                this.Model.ShowMessage(e);
            }
            finally
            {
                // Clears the wait text on every path, including the date and id validation
                // returns.
                this.Model.WaitMessage = null;
            }
        }


        /// <summary>
        /// 盘点调整确认
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandSumReset(object obj)
        {
            // ConfirmSelectedItem supplies the selected row; the user must also accept the
            // confirmation dialog, otherwise nothing is sent.
            this.Model.ConfirmSelectedItem(async item =>
            {
                if (!WdWinUtils.WinConfirm("确定要执行该操作吗？"))
                {
                    return;
                }
                try
                {
                    // The loading indicator is hidden in finally, so a failed recompute does not
                    // leave it showing.
                    this.Loading?.Show("盘点重算中,请稍后");
                    // Only the row's DrugStockId is sent, as a string; the report is not refreshed
                    // afterwards.
                    await YkDrugStockApi.SumReset(item.DrugStockId.ToString());
                    this.Messager.Success("盘点重算成功");
                    this.Model.MessageLevel = IconType.Success;
                }
                catch (Exception e)
                {
                    this.Model.ShowMessage(e);
                }
                finally
                {
                    this.Loading?.Hide();
                }
            });
        }

        /// <summary>
        /// 药品明细
        /// </summary>

        private void OnCommandDetail(object obj)
        {
            // Restricted to Left because rows merged for Center carry no DrugStockId or DrugCode.
            if (!Equals(QueryType.Left, this.Model.QueryTypeValue))
            {
                this.Model.ShowErrorMsg("只支持按药品查询");
                return;
            }
            this.Model.ConfirmSelectedItem(item =>
            {
                var drugCode = item.DrugCode;
                var drugName = item.DrugName;
                var drugSpecs = item.DrugSpecs;
                var drugStockId = item.DrugStockId.ToString();

                // The detail view gets the report's current date range, so it covers the same
                // period.
                var jinXiaoCunMingXiFragment = new JinXiaoCunMingXiFragment(drugCode, drugName, drugSpecs, drugStockId, this.Model.DateStart, this.Model.DateEnd);
                this.FragmentStackPush(new FragmentHolder(jinXiaoCunMingXiFragment), -1);
            });
        }

        /// <summary>
        /// 药品明细
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandSumDetail(object obj)
        {
            // Same Left-only rule as OnCommandDetail, for the same reason.
            if (!Equals(QueryType.Left, this.Model.QueryTypeValue))
            {
                this.Model.ShowErrorMsg("只支持按药品查询");
                return;
            }
            this.Model.ConfirmSelectedItem(item =>
            {
                var drugName = item.DrugName;
                var drugSpecs = item.DrugSpecs;
                var drugStockId = item.DrugStockId.ToString();


                // The command parameter must be present and its text must parse as an int;
                // otherwise int.Parse throws before any fragment is pushed.
                StockSumDetailFragment jinXiaoCunMingXiFragment = new StockSumDetailFragment(drugName, drugSpecs, drugStockId, int.Parse(obj.ToString()));
                FragmentStackPush(new FragmentHolder(jinXiaoCunMingXiFragment), -1);

            });
        }

    }
}
