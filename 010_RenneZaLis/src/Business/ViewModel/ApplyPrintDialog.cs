using System;
using System.Collections.Generic;
using System.Data;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;

namespace RenneZa.Lis.Business.ViewModel
{
    /// <summary>
    /// Prints the current request: the request form itself, its number, the barcode paper and the
    /// barcode (templates from the module's HIS report settings).
    /// </summary>
    internal class ApplyPrintDialog
    {
        private readonly Func<ApplyBillModel> billModel;
        private DataTable rows;

        internal ApplyPrintDialog(Func<ApplyBillModel> billModel)
        {
            this.billModel = billModel;
        }

        /// <summary>Opens a print of the request form with the given detail rows.</summary>
        internal void ShowApplyPrint(DataTable table)
        {
            rows = table;
        }

        /// <summary>Closes the print; the form is printed when asked to.</summary>
        internal void ClosePrint(ApplyBillModel model, bool isPrint)
        {
            if (isPrint)
            {
                Print(model, "LIS-ApplyBill", rows);
            }
            rows = null;
        }

        /// <summary>Prints by type: "1" request information, "2" barcode paper, "3" barcode.</summary>
        internal void PrintApplyNo(string type)
        {
            Print(billModel(), "LIS-ApplyNo" + type, null);
        }

        private static async void Print(ApplyBillModel model, string templateCode, DataTable detail)
        {
            var apply = model?.ApplyInfo;
            if (apply == null)
            {
                return;
            }
            try
            {
                var data = new Dictionary<string, object>
                {
                    { "apply_id", apply.Id },
                    { "apply_code", apply.ApplyCode },
                    { "machine_number", apply.MachineNumber },
                    { "person_name", model.Patient?.PatientName },
                    { "sex", model.Patient?.Sex },
                    { "age", apply.Age + (apply.AgeUnit ?? "") },
                    { "apply_dept", apply.ApplyDeptName },
                    { "apply_doctor", apply.ApplyDoctorName },
                    { "apply_time", apply.ApplyTime.ToString(DateTimeUtil.DateFormatLong) }
                };
                var child = detail == null ? null : new Dictionary<string, object> { { "Detail", detail } };
                string reportId = HisModule.HisReport(ApplyModel.MODULE_ID, templateCode, templateCode);
                await ReportHelper.PrintAsync(reportId, data, false, null, null, child);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, LisConstant.APP_TITLE);
            }
        }
    }
}
