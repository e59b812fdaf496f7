/*
 * Builds print parameters from the first CostList row, patient info and system constants, then
 * chooses a report file and prints or previews it through ReportHelper. Printing runs only under
 * the 逐日处方 and 逐月处方 query types when a CostType is selected, and print exceptions become a
 * warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// 打印费用账单
        /// </summary>
        public async void PrintBill(IDictionary<string, object> printParams, bool isPreview, bool useA5)
        {
            string printPath = string.Empty;

            // Both guards return before printParams is written, so a rejected call leaves the
            // caller's dictionary untouched.
            if (QueryType != CostQueryType.逐日处方 && QueryType != CostQueryType.逐月处方)
            {
                ShowErrorMsg("请在逐日处方或逐月处方下打印", IconType.Info);
                return;
            }
            if (string.IsNullOrEmpty(CostType.Name))
            {
                ShowErrorMsg("请点击具体项目后再打印", IconType.Info);
                return;
            }
            dynamic row0 = CostList[0];
            printParams["npatientname"] = Domain.KeShiMap[row0.KeShiId.ToString()];
            printParams["npatientno"] = row0.PatientNo;
            printParams["npatientaddr"] = Domain.DoctorMap[row0.DoctorId.ToString()];
            printParams["yiliaoidno"] = PatientInfo.YiLiaoIdNo;
            // Falls back to the admission diagnosis when PatientDiagNames is empty.
            printParams["operdiag"] = string.IsNullOrEmpty(PatientDiagNames) ? PatientInfo.EnterDiagName : PatientDiagNames;
            printParams["patientaddr"] = PatientInfo.Address;
            printParams["npointname"] = SysConstant.DbPnt;
            var typeName = (string)CostType.Name;
            // Add throws on an existing key, so the caller must not already supply nfeetitle or
            // npatientstyle.
            printParams.Add("nfeetitle", $"{"样例医院"}{typeName}{"处方笺"}");
            printParams["nvouchertypename"] = CostType.Name;
            // Only "0" selects 牛皮纸袋; any other value, including null, selects 空白打印纸.
            if ("0".Equals(SysConstant.IsPrintPatientName))
            {
                printParams.Add("npatientstyle", "牛皮纸袋");
            }
            else
            {
                printParams.Add("npatientstyle", "空白打印纸");
            }
            printParams["nfilename"] = "药品明细";
            printParams["arrayRowCount"] = SysConstant.ZyChuFangRowCount;

            // The drug matching the first row decides the report, and no match leaves both paths
            // empty.
            var yaoPin = YaoPinDatas.FirstOrDefault(p => p.YaoPinId == row0.YaoPinId);
            string reportFile = yaoPin?.ReportFile.ToString() ?? "";
            string reportEasyFile = yaoPin?.ReportEasyFile.ToString() ?? "";
            // Example: when both paths are "", the report comes from ModuleId, YaoFangId and
            // useA5; when ReportFile is "a" and CfPrintType is "2", ReportEasyFile is picked even
            // when it is "".
            if ("".Equals(reportFile) && "".Equals(reportEasyFile))
            {
                printPath = HisUtils.ChuFangReportCode(ModuleId, row0.YaoFangId.ToString(), useA5);
            }
            else
            {
                if ("1".Equals(SysConstant.CfPrintType))
                {
                    printPath = reportFile;
                }
                else
                {
                    printPath = reportEasyFile;
                }
            }

            try
            {
                // Awaited inside try so that print failures show as a warning.
                await ReportHelper.PrintAsync(printPath, printParams, isPreview);
            }
            catch (Exception ex)
            {
                Messager.Warning($"打印费用账单出现异常:{ex.Message}");
            }
        }
    }
}
