/*
 * Sends only PayCode to the paybook E-print call service and passes that one field to
 * ValidateRequired after the base checks.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Print
{
    /// <summary>
    /// 收付款E打印缴费通知申请接口
    /// </summary>
    public class BelviVexBSNTABPaybookEPrintCallRequest : WdRequestBase<WdBSTABReponse>
    {
        public override string ServiceName
        {
            get
            {
                return "BelviVexBSNTABPaybookEPrintCallDeal";
            }
        }

        /// <summary>
        /// 收款代码
        /// </summary>
        public string PayCode { get; set; }

        /// <summary>
        /// Add is used instead of the indexer, so a standard dictionary throws if the map already
        /// holds a PayCode key.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("PayCode", PayCode);
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("PayCode", PayCode);
        }
    }
}
