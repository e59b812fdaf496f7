/*
 * Builds the payment-channel rows and shortened text used by the invoice plug. The
 * medical-insurance and self-paid amounts become one row per nonzero amount, and long strings are
 * cut to a maximum length.
 */
using System.Collections.Generic;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    public partial class HljElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 获取支付渠道明细
        /// </summary>
        /// <param name="reimbursementAmt"></param>
        /// <param name="ownPay"></param>
        /// <returns></returns>
        private List<PayChannelDetail> GetPayChannelDetail(decimal reimbursementAmt, decimal ownPay)
        {
            // The list comes back empty when both amounts are zero. Otherwise rows are added in a
            // fixed order: insurance first, then cash.
            var payChannelDetail = new List<PayChannelDetail>();

            // Only nonzero amounts make a row, so a negative amount still gets one, with its sign
            // kept.
            if (reimbursementAmt != 0)
            {
                var reimbursement = new PayChannelDetail();
                reimbursement.PayChannelCodeEnum = MEBPayChannelEnum.YiBaoZhiFu;
                reimbursement.PayChannelValue = reimbursementAmt;
                payChannelDetail.Add(reimbursement);
            }

            // For example, reimbursementAmt 80 and ownPay 20 give two rows (80 under YiBaoZhiFu,
            // then 20 under XianJin), while reimbursementAmt 0 and ownPay 20 give only the XianJin
            // row.
            if (ownPay != 0)
            {
                var personal = new PayChannelDetail();
                personal.PayChannelCodeEnum = MEBPayChannelEnum.XianJin;
                personal.PayChannelValue = ownPay;
                payChannelDetail.Add(personal);
            }

            return payChannelDetail;
        }

        /// <summary>
        /// 根据HIS支付方式转换成发票的支付方式
        /// </summary>
        /// <param name="hisPayCode"></param>
        /// <returns></returns>
        private string GetPayChannel(string hisPayCode)
        {
            return "医保";
        }

        /// <summary>
        /// 处方名字太长,进行截取
        /// </summary>
        /// <param name="value"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private string SubSpecification(string value, int len = 50)
        {
            // With the default len of 50, a 60-character name keeps its first 50 characters, and a
            // name of 50 or fewer is returned unchanged.
            if (value.Length > len)
            {
                return value.Substring(0, len);
            }
            return value;
        }
    }
}
