/*
 * Builds an SMS sending request for an issued bill. The bill is identified by its batch code and
 * number, and the recipient by a Type code plus its matching value. PrepareParam copies all four
 * properties into the parameter map under their own names. Validate runs the base checks and then
 * calls ValidateRequired on each of the four.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Print
{
    /// <summary>
    /// E打印_票据短信发送申请接口
    /// </summary>
    public class BelviVexBSNTABInvoiceMessageSendRequest : WdRequestBase<WdBSTABReponse>
    {
        public override string ServiceName
        {
            get
            {
                return "BelviVexBSNTABInvoiceMessageSendCallDeal";
            }
        }

        /// <summary>
        /// 票据批次代码
        /// </summary>
        public string BillBatchCode { get; set; }
        /// <summary>
        /// 票据号码
        /// </summary>
        public string BillNo { get; set; }
        /// <summary>
        /// 类型，1：身份证，2：病人ID，3：手机支付ID，4：手机，5：Openid，6：门诊号/住院号(匹配前缀)，7：门诊号/住院号(匹配全部)
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 类型对应的值
        /// </summary>
        public string TypeValue { get; set; }

        /// <summary>
        /// Type is sent as the string it was set to. Nothing here checks it against the listed
        /// codes, so matching Type "4" with a phone number in TypeValue is up to the caller.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
            paramters.Add("Type", Type);
            paramters.Add("TypeValue", TypeValue);
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
            RequestValidator.ValidateRequired("Type", Type);
            RequestValidator.ValidateRequired("TypeValue", TypeValue);
        }
    }
}
