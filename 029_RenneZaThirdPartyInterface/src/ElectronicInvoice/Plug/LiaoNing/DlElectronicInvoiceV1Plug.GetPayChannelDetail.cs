/*
 * Helper methods for the invoice plug: one turns a fund amount and an own-pay amount into a list
 * of payment channel entries, one returns a constant channel code, and one cuts strings to a
 * maximum length. They share no state and need no call order.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 电子发票1.0插件
    /// </summary>
    public partial class DlElectronicInvoiceV1Plug : InvoiceBase
    {
        #region 私有方法

        /// <summary>
        /// 封装支付集合
        /// </summary>
        /// <param name="reimbursementAmt">统筹支付</param>
        /// <param name="ownPay">个人自付</param>
        /// <param name="payType">个人支付方式</param>
        /// <returns></returns>
        private List<PayChannelDetail> GetPayChannelDetail(decimal reimbursementAmt, decimal ownPay,
            string payType = "0")
        {
            // Zero amounts add no entry, so the list holds zero, one or two items; e.g. (100, 0)
            // yields a single entry with code 310001 and value 100.
            List<PayChannelDetail> res = new List<PayChannelDetail>();

            //基金支付  
            if (reimbursementAmt != 0)
            {
                var item = new PayChannelDetail();
                item.PayChannelCode = "310001";
                item.PayChannelValue = reimbursementAmt;
                res.Add(item);
            }

            //其他支付
            if (ownPay != 0)
            {
                // A null or empty payType falls back to code 8, the same value GetPayChannel
                // returns.
                if (string.IsNullOrEmpty(payType))
                    payType = "8";

                var item = new PayChannelDetail();
                item.PayChannelCode = payType;
                item.PayChannelValue = ownPay;
                res.Add(item);
            }

            return res;
        }

        /// <summary>
        /// 获取支付渠道
        /// </summary>
        /// <param name="hisPayCode"></param>
        /// <returns></returns>
        private string GetPayChannel(string hisPayCode)
        {
            // hisPayCode is not read, so every input gives 8.
            return "8";
        }

        /// <summary>
        /// 切分超出长度
        /// </summary>
        /// <param name="value"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private string SubSpecification(string value, int len = 50)
        {
            // value must be non-null because Length is read directly; with len 50, a 60-character
            // string keeps its first 50 characters.
            if (value.Length <= len)
                return value;
            else
                return value.Substring(0, len);
        }
        #endregion
    }
}
