/*
 * Builds the request for the bill E-print inform service. It names the target service, copies the
 * batch code and bill number into the outgoing parameter map, and adds a check for each of them
 * after the base class checks.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Print
{
    /// <summary>
    /// 票据E打印信息通知接口
    /// </summary>
    public class BelviVexBSNTABInvoiceEPrintInformCallRequest : WdRequestBase<WdBSTABReponse>
    {
        public override string ServiceName
        {
            get
            {
                return "BelviVexBSNTABInvoiceEPrintInformCallDeal";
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
        /// Keys equal the property names, so BillBatchCode "A01" and BillNo "0005" become two
        /// entries stored under those same keys.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
        }
    }
}
