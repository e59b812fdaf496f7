/*
 * Prints an electronic invoice voucher by gathering settlement and invoice-table fields into a
 * named parameter dictionary and handing it to ReportHelper.Print with one of two report
 * templates. When the invoice carries a QR code string, it is first written out as a PNG through
 * BitmapUtil. Any failure in that step is swallowed so printing still goes ahead.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using Microsoft.Win32;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using RenneZa.His.Common;
using RenneZa.Common.Util;

namespace RenneZa.ThirdParty.Interface.Utils
{
    public class BillReportUtil
    {
        public static void PrintBillVoucher(RenneZa.ThirdParty.Interface.ElectronicInvoice.Model.InvoiceInfo invoice, int mzOrZy, bool isShowPreview = false)
        {
            Dictionary<string, Object> parameters = new Dictionary<string, object>();

            // Dictionary keys are the parameter names the report template reads; HospitalName
            // comes from the global His object, not from the invoice.
            parameters.Add("JieSuanID", invoice.JieSuanID);
            parameters.Add("BatchCode", invoice.InvoiceTable.BatchCode);
            parameters.Add("CheckCode", invoice.InvoiceTable.CheckCode);
            parameters.Add("HospitalCode", invoice.InvoiceTable.HospitalCode);
            parameters.Add("HospitalName", His.Common.His.his.HospitalName);
            parameters.Add("Number", invoice.InvoiceTable.No);

            // A null, empty or whitespace QR string skips image generation entirely.
            if (!string.IsNullOrWhiteSpace(invoice.InvoiceTable.QRCode))
            {
                try
                {
                    string filePatch = "";
                    BitmapUtil.Base64StringToImage(invoice.InvoiceTable.QRCode, filePatch, "QR.png", ImageFormat.Png);
                }
                catch (Exception)
                {
                }
            }
            // mzOrZy equal to SysConstant.MZ selects the first report name; any other value
            // selects the second, both looked up under ModuleUtil.MODULE_ID.
            ReportHelper.Print(mzOrZy == His.Common.SysConstant.MZ ? RenneZa.His.Common.HisModule.HisReport(ModuleUtil.MODULE_ID, "门诊正数发票") : RenneZa.His.Common.HisModule.HisReport(ModuleUtil.MODULE_ID, "住院正数发票"), parameters, isShowPreview);
        }
    }
}
