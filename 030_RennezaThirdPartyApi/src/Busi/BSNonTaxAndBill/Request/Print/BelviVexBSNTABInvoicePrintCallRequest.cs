/*
 * Carries a standard bill print notification. It has the same two fields and checks as the E-print
 * inform request, but uses its own service name and also implements ICallDllInterface.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Print
{
    /// <summary>
    /// 标准票据打印通知
    /// </summary>
    public class BelviVexBSNTABInvoicePrintCallRequest : WdRequestBase<WdBSTABReponse>,ICallDllInterface
    {
        public override string ServiceName
        {
            get
            {
                return "BelviVexBSNTABInvoicePrintCallDeal";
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
        /// Values are added as they are, null included. Only Validate looks at whether they are
        /// set, so it has to be called for unset fields to be caught.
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
