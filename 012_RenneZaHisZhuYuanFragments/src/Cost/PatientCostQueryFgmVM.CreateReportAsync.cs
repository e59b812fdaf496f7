/*
 * Builds print parameters for the patient cost report and passes them to ReportHelper.PrintAsync,
 * and defines a command that reloads the prescription list. The current overload refuses a blank
 * cost-type name and the 财务明细 query type, then adds QueryType and CostType to the caller's
 * dictionary. The obsolete overload accepts only 逐日明细 and uses a different key and report name.
 * The command clears Prescriptions, can fetch grouped costs by ZhuYuanNo and TracingCode, then
 * calls FilterCostDatas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// 患者费用
    /// </summary>
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// 设置费用报表
        /// </summary>
        public async void CreateReportAsync(Dictionary<string, object> printParams, bool isPreview)
        {
            // Appending "" turns a null name into an empty string, so a null or blank cost-type
            // name skips printing silently, with no message.
            if (string.IsNullOrWhiteSpace(CostType.方式名称 + ""))
            {
                return;
            }

            if (QueryType == CostQueryType.财务明细)
            {
                ShowErrorMsg($"当前报表类型（{QueryType}）不支持查询操作！", IconType.Warning);
                return;
            }

            // These keys are written into the caller's dictionary, so they overwrite existing
            // entries and remain after the call.
            printParams["QueryType"] = QueryType;
            printParams["CostType"] = CostType.方式名称;

            await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, "住院患者费用销账单：v2", ""), printParams, isPreview);
        }

        /// <summary>
        /// 设置报表内容
        /// （deprecated use CreateReportAsync）
        /// </summary>
        [Obsolete]
        public async void CreateReportAsync(IDictionary<string, object> printParams, bool isPreview)
        {
            if (QueryType != CostQueryType.逐日明细)
            {
                ShowErrorMsg("当前报表类型不支持查询操作！", IconType.Warning);
                return;
            }

            string type = CostType.方式名称;
            printParams["名称"] = type;
            await ReportHelper.PrintAsync("住院病人账单", printParams, isPreview);
        }

        /// <summary>
        /// 刷新处方数量
        /// </summary>
        RenneZa.Common.Command.ActionCommand PrescriptionsCommand => new Lazy<RenneZa.Common.Command.ActionCommand>(() => new RenneZa.Common.Command.ActionCommand(async (o) =>
        {
            Prescriptions.Clear();

            // Prescriptions is already cleared, so with no cost rows the list stays empty and no
            // filtering runs.
            if ((CostList?.Count ?? 0) == 0) { return; }

            string tracingCode = TracingCode;

            // A blank tracing code skips the service call and filters with the cleared
            // Prescriptions.
            if (!string.IsNullOrWhiteSpace(tracingCode))
            {
                List<object> prescriptions = await ServiceRequestV2.Get("费用管理").Arg("zhuYuanNo", ZhuYuanNo).Arg("tracingCode", tracingCode)
                    .RequestList<object>("GetSpecificCostGrouping"); 

                if (prescriptions == null || prescriptions.Count == 0)
                {
                    WdMessageBox.Alert("当前查询条件下没有处方信息！", "查询");
                    // Clearing the code after an empty result makes the next run skip the lookup.
                    TracingCode = "";

                    return;
                }              

                Prescriptions = new List<object>(prescriptions);
            }            

            FilterCostDatas();
        })).Value;
    }
}
