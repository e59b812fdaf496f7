using System;
using System.Windows.Controls;


using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.Common.Constant;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;

using System.Windows;
using System.Collections.Generic;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// Command handler for the print menu. obj is a key naming the document and paper size. A
        /// non-string or unknown key prints nothing.
        /// </summary>
        private async void ToChuFangPrint(object obj)
        {
            // One parameter set is built per request and shared by whichever report the key
            // selects.
            var val = BuildPatientPrintParams(PatientInfo);
            val.Add("zhuyuan_no", ZhuYuanNo);

            // Only the invoice cases assign this. A non-empty result is the error text to show,
            // and null or empty means nothing to report.
            string paynostr = null;
            var pno = obj as string;
            switch (pno)
            {
                case "QING_DAN_0_A4":
                    await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, "QING_DAN_0_A4"), val, false);
                    break;
                case "QING_DAN_0_A5":
                    await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, "QING_DAN_0_A5"), val, true);
                    break;
#if false // another version's XSLT bill print (.3's PrintQinDan under #if false)
                case "QING_DAN_1_A4":
                    PrintQinDan(val, true, false);
                    break;
                case "QING_DAN_1_A5":
                    PrintQinDan(val, true, true);
                    break;
#endif
                case "CHU_FANG_1_YL":
                    PrintChuFang(val, true, false);
                    break;
                case "CHU_FANG_1_ZY":
                    PrintChuFang(val, true, true);
                    break;
                case "CHU_FANG_0_YL":
                    PrintChuFang(val, false, false);
                    break;
                case "CHU_FANG_0_ZY":
                    PrintChuFang(val, false, true);
                    break;
#if false // .4's PrintHuiZong/PrintJiFeiDan are another version's (under #if false)
                case "HUI_ZONG_0_YL":
                    PrintHuiZong(val, false, false);
                    break;
                case "HUI_ZONG_0_ZY":
                    PrintHuiZong(val, false, true);
                    break;
                case "HUI_ZONG_1_YL":
                    PrintHuiZong(val, true, false);
                    break;
                case "HUI_ZONG_1_ZY":
                    PrintHuiZong(val, true, true);
                    break;
                case "ji_fei_single":
                    PrintJiFeiDan(val, false);
                    break;
                case "ji_fei_list":
                    PrintJiFeiDan(val, true);
                    break;
#endif
                case "lvyuan_fee_a4_yb":
                    paynostr = await ZhuYuanCostMgrFragmentVM.JieSuanFaPiaoPrint(Domain, PatientCost, false);
                    break;
                case "lvyuan_fee_a5_yb":
                    paynostr = await ZhuYuanCostMgrFragmentVM.JieSuanFaPiaoPrint(Domain, PatientCost, true);
                    break;
                case "ti_fei_list":
                    // The ti_fei keys differ from the ji_fei_single_A4/A5 keys only in the last
                    // argument, "0" against "".
                    paynostr = await ZhuYuanCostMgrFragmentVM.CostTypeFaPiaoPrint(Domain, PatientCost, false, "0");
                    break;
                case "ti_fei_single":
                    paynostr = await ZhuYuanCostMgrFragmentVM.CostTypeFaPiaoPrint(Domain, PatientCost, true, "0");
                    break;
                case "ji_fei_single_A4":
                    paynostr = await ZhuYuanCostMgrFragmentVM.CostTypeFaPiaoPrint(Domain, PatientCost, false, "");
                    break;
                case "ji_fei_single_A5":
                    paynostr = await ZhuYuanCostMgrFragmentVM.CostTypeFaPiaoPrint(Domain, PatientCost, true, "");
                    break;
                default:

                    break;
            }

            // Only invoice results reach this check. Failures in the other prints are not reported
            // here.
            if (!string.IsNullOrEmpty(paynostr))
            {
                ShowErrorMsg(paynostr, IconType.Error);
            }
        }

        /// <summary>
        /// async void, so ToChuFangPrint does not wait for this print to finish or see its
        /// exceptions.
        /// </summary>
        private async void PrintChuFang(System.Collections.Generic.IDictionary<string, object> printParams, bool useA5, bool isPreview = false)
        {
            await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, "CHU_FANG_1_ZY"), printParams, isPreview);
        }
    }
}
