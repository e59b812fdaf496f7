/*
 * Builds the list of exam and test orders that a doctor can print as a requisition, then turns the
 * checked rows into a report table. InitData must run first, because it chooses the report and the
 * detail mode from the hospital code prefix and fills the department lookup that Print needs.
 * LoadData fetches the visit's cost records by flow number and then creates one ExpandoObject row
 * per item from ChuFangUtil, each holding its own cost records. Selecting a row fills the detail
 * view from that same cost list. Print copies the checked rows into a DataTable, one row per item
 * or one per cost record, and hands it to MzReportUtil.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.MenZhen.Util;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public class MzPrintJianYanDanViewModel : ListViewModel<dynamic>
    {

        /// <summary>
        /// Keys are department ids as strings and values are names. Print looks up
        /// receiveDeptId.ToString() here, so an id that is missing from the cache throws
        /// KeyNotFoundException there.
        /// </summary>
        public Dictionary<dynamic,dynamic> DeptDict
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(nameof(DeptDict)); }
            set { SetValue(value, nameof(DeptDict)); }
        }

        public ObservableCollection<dynamic> dynamics
        {
            get { return (ObservableCollection<dynamic>)GetValue(nameof(dynamics)); }
            set { SetValue(value, nameof(dynamics)); }
        }

        /// <summary>
        /// Every assignment, including null, runs LoadItemDetail, which refreshes DetailName and
        /// the displayed cost list.
        /// </summary>
        public dynamic SelItem
        {
            get { return GetValue(nameof(SelItem)); }
            set
            {
                SetValue(value, nameof(SelItem));
                LoadItemDetail(value);
            }
        }

        List<MzYzRecViewModel> yiZhuList;
        private string flowCode;
        public List<MzYzCostRec> yzCostRecList
        {
            get { return (List<MzYzCostRec>)GetValue(nameof(yzCostRecList)); }
            set { SetValue(value, nameof(yzCostRecList)); }
        }

        public List<MzYzCostRec> yzCostRecListShow
        {
            get { return (List<MzYzCostRec>)GetValue(nameof(yzCostRecListShow)); }
            set { SetValue(value, nameof(yzCostRecListShow)); }
        }
        internal void InitData()
        {
            try
            {
                // The same "2600" prefix test is used again below for IsPrintDetail, so the "-XA"
                // report is always paired with per-cost detail rows, and the other report with one
                // row per item.
                SelReport = RenneZa.His.Common.His.his.HospitalCode.StartsWith("2600") ? "检验检查单-XA" : "检验检查单";
                // The id is turned into a string so that its key matches the ToString() lookup
                // done in Print.
                DeptDict = CommDataCache.AllDeptList.ToDictionary(a => a.id.ToString(), a => a.name);
                CommandSelectedRows = new ActionCommand(OnSelectedRows);
                ReportNames = new Dictionary<string, string>
                {
                    { "检验检查单-XA", "示例机构" },
                    {  "检验检查单", "通用开立检验检查单" }
                };
                IsPrintDetail = RenneZa.His.Common.His.his.HospitalCode.StartsWith("2600");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }

        public bool IsPrintDetail
        {
            get { return GetBool(nameof(IsPrintDetail)); }
            set { SetValue(value, nameof(IsPrintDetail)); }
        }
        public Dictionary<string, string> ReportNames
        {
            get { return (Dictionary<string, string>)GetValue(nameof(ReportNames)); }
            set { SetValue(value, nameof(ReportNames)); }
        }

        public string SelReport
        {
            get { return GetString(nameof(SelReport)); }
            set { SetValue(value, nameof(SelReport)); }
        }

        public string DetailName
        {
            get { return GetString(nameof(DetailName)); }
            set { SetValue(value, nameof(DetailName)); }
        }

        public ICommand CommandSelectedRows
        {
            get { return (ICommand)GetValue(nameof(CommandSelectedRows)); }
            set { SetValue(value, nameof(CommandSelectedRows)); }
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        internal async void LoadData(List<MzYzRecViewModel> yzLst, string flowCode)
        {
            // A blank flowCode skips the request, leaving the stored flowCode and the previous
            // cost list unchanged.
            if (!string.IsNullOrWhiteSpace(flowCode))
            {
                this.flowCode = flowCode;
                // This is awaited before any rows are built, so that each row can take its cost
                // records from this request. Because LoadData is async void, a caller gets control
                // back at this await and cannot wait for the whole load.
                await LoadYzCost(flowCode);
            }

            yiZhuList = yzLst;

            if (dynamics == null)
                dynamics = new ObservableCollection<dynamic>();


            // The existing collection is cleared rather than replaced, so views bound to it keep
            // working. An empty result leaves it empty.
            dynamics.Clear();

            var list = ChuFangUtil.GetJianYanOrJianCha(yzLst, "0");
            if (list == null || list.Count == 0)
                return;
            // Rows are numbered from 1 in list order. Summary printing uses this number as the
            // printed sequence.
            var index = 1;
            foreach (var item in list)
            {
                dynamic o = new ExpandoObject();
                o.isAllChk = false;
                o.order = index;
                o.dbNames = item.DbNames;
                o.receiveDeptId = item.ReceiveDeptId;
                o.yzThing = item.YzThing;
                o.checkBody = item.CheckBody;
                o.unitPrice = item.UnitPrice;
                o.totalNum = item.TotalNum;
                o.yjApplyId = item.YjApplyId;
                // Num starts out equal to totalNum. Summary printing writes it to the totalAmount
                // column.
                o.Num = item.TotalNum;
                o.yzCode = item.YzCode;
                // This reads the cost list that LoadYzCost filled earlier in this call. If
                // flowCode is blank, it reads whatever the list already holds, if anything.
                o.yzCostRecList = yzCostRecList?.FindAll(a => a.YzCode == item.YzCode) ?? new List<MzYzCostRec>();
                dynamics.Add(o);
                index++;

            }
        }

        /// <summary>
        /// 加载详情
        /// </summary>
        /// <param name="item"></param>
        private void LoadItemDetail(dynamic item)
        {
            try
            {
                DetailName = string.Format("【{0}】费用详情",item.dbNames);
                // If yzCostRecList or item is null, this throws. The catch sends the message to
                // Messager, and the earlier values stay in place.
                yzCostRecListShow = yzCostRecList.FindAll(a => a.YzCode == item.yzCode);
            } catch(Exception ex)
            {
                Messager?.Send(ex.Message);
            }
        }

        private void OnSelectedRows(object obj)
        {
            // Only the parameter "ALL" checks every row. Any other value, including null, unchecks
            // them all.
            var chk = string.Equals("ALL", obj?.ToString());
            foreach (var item in dynamics)
            {
                item.isAllChk = chk;
            }
        }

        private async Task LoadYzCost(string flowNo)
        {
            try
            {
                // The list is reset to empty before the request, so a failed request leaves an
                // empty list rather than the previous visit's records.
                yzCostRecList = new List<MzYzCostRec>();
                var result = await ServiceRequestV2.Get(WebApi.IpService_GetJianchaCost)
                    .Arg("flowNo", flowNo).Arg("hospId",RenneZa.His.Common.His.his.HospitalCode).RequestAsync();
                yzCostRecList = result.List<MzYzCostRec>("yzCostRecList");
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message);
            }
        }

        internal async Task Print(dynamic reportParam, bool isPrintAll, bool isPreview)
        {
            if (dynamics != null && dynamics.Count > 0)
            {
                // The rows in the bound collection are marked checked, so they stay checked after
                // printing.
                if (isPrintAll)
                    dynamics.ToList().ForEach(v => v.isAllChk = true);

                var dtReport = new DataTable();
                dtReport.Columns.Add("order");
                dtReport.Columns.Add("dbNames");
                dtReport.Columns.Add("receiveDeptName");
                dtReport.Columns.Add("totalAmount");
                dtReport.Columns.Add("yzThing");
                dtReport.Columns.Add("yjApplyId");
                dtReport.Columns.Add("checkBody");
                dtReport.Columns.Add("unitPrice");
                dtReport.Columns.Add("totalNum");
                var order = 0;
                // Detail mode writes one table row per cost record of each checked item, and uses
                // the cost's price and quantity instead of the item's.
                if (IsPrintDetail)
                    dynamics.ToList().ForEach(item =>
                    {
                        if (item.isAllChk)
                        {
                            // The sequence restarts for every checked item. For example, two costs
                            // under item A print "001" and "002", and the first cost under item B
                            // prints "001" again.
                            order = 0;
                            foreach (var cost in item.yzCostRecList)
                            {
                                var dr = dtReport.NewRow();
                                // A cost with an empty dbNames still adds a row, but every column
                                // is left empty and the sequence does not advance.
                                if (!string.IsNullOrEmpty(cost.dbNames))
                                {
                                    dr["order"] = string.Format("{0:000}", ++order);
                                    dr["dbNames"] = cost.dbNames;
                                    dr["receiveDeptName"] = DeptDict[item.receiveDeptId.ToString()];
                                    dr["yzThing"] = item.yzThing;
                                    dr["checkBody"] = item.checkBody;
                                    dr["unitPrice"] = cost.Price;
                                    dr["totalNum"] = cost.Num;
                                    dr["yjApplyId"] = item.yjApplyId;
                                    dr["totalAmount"] = cost.Num;
                                }
                                dtReport.Rows.Add(dr);
                            }

                        }
                    });
                else
                    dynamics.ToList().ForEach(item =>
                    {
                        // Summary mode writes one row per checked item and keeps the item's
                        // original number. If rows 1 and 3 are checked, the printed order column
                        // shows 1 and 3.
                        if (item.isAllChk)
                        {
                            var dr = dtReport.NewRow();
                            dr["order"] = item.order;
                            dr["dbNames"] = item.dbNames;
                            dr["receiveDeptName"] = DeptDict[item.receiveDeptId.ToString()];
                            dr["yzThing"] = item.yzThing;
                            dr["checkBody"] = item.checkBody;
                            dr["unitPrice"] = item.unitPrice;
                            dr["totalNum"] = item.totalNum;
                            dr["yjApplyId"] = item.yjApplyId;
                            dr["totalAmount"] = item.Num;
                            dtReport.Rows.Add(dr);
                        }
                    });
                // The report is looked up by module id and by the name chosen in InitData.
                // printType "1" is then added to the caller's reportParam object before printing.
                var rpt = HisModule.HisReport(ModuleId, SelReport);
                reportParam.Add("printType", "1");

                await MzReportUtil.MzDanJuPrint(rpt, reportParam, dtReport, isPreview);
            }
        }
    }

}
