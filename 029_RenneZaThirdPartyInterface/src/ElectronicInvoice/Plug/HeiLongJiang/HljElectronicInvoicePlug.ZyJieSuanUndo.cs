/*
 * Reverses inpatient settlements and prints inpatient invoices. Reversal goes through the
 * outpatient routine, and printing either opens the invoice image URL in Chrome or prints a bill
 * voucher, depending on a system parameter.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using log4net;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    public partial class HljElectronicInvoicePlug : InvoiceBase
    {
        #region "住院"

        /// <summary>3.3.5.2 借条退款(住院)</summary>
        public override InvoiceTable ZyJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // Inpatient reversal reuses the outpatient reversal as is, so any change to
            // MzJieSuanUndo also changes this path.
            return MzJieSuanUndo(invoice);
        }

        /// <summary>3.9.3	住院结账发票信息(门诊收费票据打印)</summary>
        public override void ZyPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            // With no invoice table there is nothing to show, so it returns without any message.
            if (invoice == null || invoice.InvoiceTable == null)
            {
                return;
            }

            // Only the exact value "0" selects the browser path; any other value, including an
            // empty one, prints a voucher flagged as inpatient.
            if (string.Equals(HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100116, "", false), "0"))
            {
                if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl))
                {
                    // A missing image URL ends the call silently instead of opening an empty page.
                    return;
                }
                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
            }
            else
            {
                BillReportUtil.PrintBillVoucher(invoice, SysConstant.ZY, isShowPreview);
            }
        }
        #endregion
    }
}
