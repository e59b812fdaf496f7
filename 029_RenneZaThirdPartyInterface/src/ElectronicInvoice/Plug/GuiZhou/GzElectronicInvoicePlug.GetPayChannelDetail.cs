/*
 * Splits a reimbursed amount and an own-pay amount into payment-channel entries for an invoice,
 * and offers a fixed channel name and a length cap for text.
 */
namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
    using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
    using Newtonsoft.Json;
    using log4net;
    using System.Collections.Generic;
    using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;

    public partial class GzElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// Returns zero, one or two entries, always in this order: reimbursementAmt under
        /// YiBaoZhiFu, then ownPay under XianJin. For example, (80, 20) gives two entries and (0,
        /// 20) gives only the XianJin one.
        /// </summary>
        private List<PayChannelDetail> GetPayChannelDetail(decimal reimbursementAmt, decimal ownPay)
        {
            var payList = new List<PayChannelDetail>();

            // Only a zero amount is skipped; a negative amount still adds an entry.
            if (reimbursementAmt != 0)
            {
                payList.Add(
                    new PayChannelDetail()
                    {
                        PayChannelCodeEnum = MEBPayChannelEnum.YiBaoZhiFu,
                        PayChannelValue = reimbursementAmt
                    });
            }


            if (ownPay != 0)
            {
                payList.Add(
                    new PayChannelDetail
                    {
                        PayChannelCodeEnum = MEBPayChannelEnum.XianJin,
                        PayChannelValue = ownPay
                    });
            }


            return payList;
        }

        /// <summary>
        /// hisPayCode is never read, so every call returns the same name.
        /// </summary>
        private string GetPayChannel(string hisPayCode)
        {
            return "现金";
        }
        private string SubSpecification(string value, int len = 50)
        {
            // Keeps the first len characters: with the default of 50, a 60-character value becomes
            // 50 characters. A null value throws.
            return value.Length <= len ? value : value.Substring(0, len);
        }
    }
}
