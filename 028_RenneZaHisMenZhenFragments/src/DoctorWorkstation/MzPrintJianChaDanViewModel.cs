/*
 * Prepares and prints examination request forms from a prescription's medical orders. InitData
 * must run first: it builds the department-name lookup that Print uses and wires the select-all
 * command. LoadData keeps only the examination orders and turns each into a dynamic row carrying
 * an IsSelected flag, which the select command and the user toggle. Print copies the selected rows
 * into a DataTable, chooses a report template from a system parameter and hands both to the shared
 * print routine.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// 检查申请单打印管理类
    /// </summary>
    public class MzPrintJianChaDanViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 医嘱数据
        /// </summary>
        List<MzYzRecViewModel> yiZhuList;
        /// <summary>
        /// 处方流水号
        /// </summary>
        string flowCode;
        /// <summary>
        /// 科室名称
        /// </summary>
        public Dictionary<dynamic, dynamic> DeptDict { get => (Dictionary<dynamic, dynamic>)GetValue(nameof(DeptDict)); set => SetValue(value, nameof(DeptDict)); }
        /// <summary>
        /// 明细
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<dynamic> dynamics { get { return (System.Collections.ObjectModel.ObservableCollection<dynamic>)GetValue(nameof(dynamics)); } set { SetValue(value, nameof(dynamics)); } }
        /// <summary>
        /// 选中行
        /// </summary>
       public dynamic SelItem{ get{ return GetValue(nameof(SelItem)); } set{ SetValue(value, nameof(SelItem)); } }
        /// <summary>
        /// 选中行命令
        /// </summary>
       public ICommand CommandSelectedRows { get => (ICommand)GetValue(nameof(CommandSelectedRows)); set => SetValue(value, nameof(CommandSelectedRows)); }

        /// <summary>
        /// 初始化
        /// </summary>
        internal void InitData()
        {
            try
            {
                //科室名称
                DeptDict = CommDataCache.AllDeptList.ToDictionary(c => c.Id.ToString(), c => c.DeptName);
                // The command argument decides whether all rows are selected or cleared; see
                // OnSelectedRows.
                CommandSelectedRows = new ActionCommand(OnSelectedRows);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="yzLst"></param>
        /// <param name="flowCode"></param>
        internal void LoadData(List<MzYzRecViewModel> yzLst, string flowCode)
        {
            // A blank flow code returns before anything is cleared, so rows from an earlier load
            // stay displayed.
            if (string.IsNullOrWhiteSpace(flowCode))
                return;
            this.flowCode = flowCode;
            yiZhuList = yzLst;
            // The existing collection is cleared rather than replaced, so views bound to it keep
            // the same instance.
            if (dynamics == null)
                dynamics = new System.Collections.ObjectModel.ObservableCollection<dynamic>();
            dynamics.Clear();
            // Only orders of the examination kind are kept; other kinds in yzLst never reach the
            // grid.
            List<MzYzRecViewModel> jianCha = ChuFangUtil.GetJianYanOrJianCha(yzLst, nameof(YzItemKindTypeEnum.检查));
            if (jianCha == null || jianCha.Count == 0) return;
            // Idx numbers the kept rows from 1 in filter order; three examination orders get 1, 2
            // and 3.
            int index = 1;
            foreach (var item in jianCha)
            {
                dynamic dyn = new ExpandoObject();
                dyn.IsSelected = false;
                dyn.Idx = index;
                dyn.DbNames = item.DbNames;
                dyn.ReceiveDeptId = item.ReceiveDeptId;
                dyn.YzThing = item.YzThing;
                dyn.CheckBody = item.CheckBody;
                dyn.UnitPrice = item.UnitPrice;
                dyn.TotalNum = item.TotalNum;
                dyn.YjApplyId = item.YjApplyId;
                dynamics.Add(dyn);
                index++;
            }
        }

        /// <summary>
        /// 选中行
        /// </summary>
        void OnSelectedRows(object obj)
        {
            // Only the argument "1" selects every row; any other value, including null, clears
            // them all.
            var select = string.Equals("1", obj?.ToString());
            foreach (var item in dynamics)
            {
                item.IsSelected = select;
            }
        }

        /// <summary>
        /// 打印检查申请单
        /// </summary>
        /// <param name="reportParam">报表参数</param>
        /// <param name="isPrintAll">是否打印全部</param>
        /// <param name="isPreview">是否预览</param>
        internal async Task Print(dynamic reportParam, bool isPrintAll, bool isPreview)
        {
            if (dynamics == null || dynamics.Count == 0)
                return;
            // Selecting every row here changes the shared rows, so they stay selected after
            // printing.
            if (isPrintAll)
                dynamics.ToList().ForEach(c => c.IsSelected = true);

            // The columns get no type, so each value is stored as text in the report table.
            DataTable dtReport = new DataTable();
            dtReport.Columns.Add("Idx");
            dtReport.Columns.Add("DbNames");
            dtReport.Columns.Add("DeptName");
            dtReport.Columns.Add("YzThing");
            dtReport.Columns.Add("YjApplyId");
            dtReport.Columns.Add("CheckBody");
            dtReport.Columns.Add("UnitPrice");
            dtReport.Columns.Add("TotalNum");
            dynamics.ToList().ForEach(f =>
            {
                // Only checked rows are added; if none are checked, the print call still runs with
                // an empty table.
                if (f.IsSelected)
                {
                    var item = dtReport.NewRow();
                    item["Idx"] = f.Idx;
                    item["DbNames"] = f.DbNames;
                    // DeptDict keys are department ids in string form, so an id of 12 looks up
                    // "12". The receiving department must be in the dictionary, or the indexer
                    // throws.
                    item["DeptName"] = DeptDict[f.ReceiveDeptId.ToString()];
                    item["YzThing"] = f.YzThing;
                    item["YjApplyId"] = f.YjApplyId;
                    item["CheckBody"] = f.CheckBody;
                    item["UnitPrice"] = f.UnitPrice;
                    item["TotalNum"] = f.TotalNum;
                    dtReport.Rows.Add(item);
                }
            });
            // Report 100001 is the default template. It is swapped for 100002 only when system
            // parameter SYS_PA_100015 equals "1".
            var reportCode = HisModule.HisReport(ModuleId, HisReportCodes._100001, "");
            if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100015), "1"))
            {
                reportCode = HisModule.HisReport(ModuleId, HisReportCodes._100002, "");
            }
            // reportParam must support Add(name, value), as a dictionary does. The module name is
            // added before printing.
            reportParam.Add("ModuleName", "MenZhen");
            await MzReportUtil.MzDanJuPrint(reportCode, reportParam, dtReport, isPreview);
        }
    }
}
