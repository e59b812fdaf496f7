/*
 * Fills a caller-supplied parameter dictionary with the current patient's admission details and a
 * cost summary for the selected query type, then sends it to the shared report printer. PrintFun
 * stops early with a warning for unsupported query types, and otherwise overwrites fixed keys in
 * printParams before calling ReportHelper.PrintAsync.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Result;
using RenneZa.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        #region 成员
        
        #endregion
        #region 事件处理
                
        #endregion
        #region 业务操作
        /// <summary>
        /// Being async void, callers cannot await the print or catch its exceptions.
        /// </summary>
        private async void PrintFun(Dictionary<string, object> printParams,bool byType, bool isPreview)
        {
            // Appending "" turns a null PrintType into an empty string, so both null and empty are
            // rejected.
            if (string.IsNullOrEmpty(CostType.PrintType + ""))
            {
                ShowErrorMsg(string.Format("不支持{0}打印",QueryType), IconType.Warning);
                return;
            }
            // These two query types are refused even when a print type exists.
            if (QueryType == CostQueryType.患者科室 || QueryType == CostQueryType.项目明细)
            {
                ShowErrorMsg(string.Format("不支持{0}打印", QueryType), IconType.Warning);
                return;
            }
            var yuan = PatientInfo.EnterDiagName;
            var reno = PatientInfo.YiLiaoIdNo;
            var enterTime = PatientInfo.EnterTime;
            var leaveTime = PatientInfo.LeaveTime;
            var lastToLeft ="零";
            // Only the not-by-type print gets the "零" total text.
            var allMoney = byType ? "" : "零";
            printParams["yuan"] = yuan;
            printParams["reno"] = reno;
            printParams["enterTime"] = enterTime;
            printParams["leaveTime"] = leaveTime;
            printParams["lastToleft"] = lastToLeft;
            printParams["allMoney"] = allMoney;
            // AllMoney is the default; daily and monthly queries show a pair instead, e.g. Days 3
            // and PpnCosts 120 give "3/120".
            object costText = CostType.AllMoney;
            if (QueryType == CostQueryType.逐日处方)
            {
                costText = CostType.Days + "/" + CostType.PpnCosts;
            }
            else if (QueryType == CostQueryType.逐月处方)
            {
                costText = CostType.Recharges + "/" + CostType.PpnCosts;
            }
            // The summary line is printed only for by-type output.
            printParams["type"] = byType ? string.Format("{0}总费用已结算 : {1}", QueryType, costText) : "";
            printParams["printType"] = CostType.PrintType;
            printParams["QueryType"] = (int)QueryType;
            // Each flag is filled only for its matching query type and left empty otherwise.
            printParams["isRecharge"] = QueryType == CostQueryType.逐月处方 ? CostType.Recharges : "";
            printParams["isDays"] = QueryType == CostQueryType.逐日处方 ? CostType.Days : "";

            // isPreview decides whether the report is previewed rather than printed.
            await ReportHelper.PrintAsync(HisModule.HisReport(this.ModuleId, "PatientCostQuery", ""), printParams, isPreview);
        }
        #endregion
    }
}
