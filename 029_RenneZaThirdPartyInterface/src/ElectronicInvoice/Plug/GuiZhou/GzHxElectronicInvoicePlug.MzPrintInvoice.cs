/*
 * Prints an invoice by opening its picture URL in a browser when a system parameter equals "1",
 * and otherwise through the bill-voucher report printer.
 */
using System;
using System.Runtime.CompilerServices;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.His.Models;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    public partial class GzHxElectronicInvoicePlug : InvoiceBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MzPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            // A null invoice or invoice table ends the call silently, with nothing printed.
            if (invoice == null || invoice.InvoiceTable == null)
            {
                return;
            }

            if (string.Equals(HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100116, "", false), "1"))
            {
                // When the parameter is "1", a blank URL returns without falling back to report
                // printing.
                if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl))
                {
                    return;
                }

                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
                return;
            }

            // Reached only when the parameter is not "1".
            BillReportUtil.PrintBillVoucher(invoice, SysConstant.MZ, isShowPreview);
        }
    }
}
