/*
 * Builds the request for the BelviVexBSNTABPaybookETurnEBillDo service. PrepareParam copies four
 * string properties into the parameter dictionary under their own names, and Validate requires
 * only PayCode and BillCode after the base checks. The reply type is the dedicated
 * BelviVexBSNTABPaybookETurnEBillDoResponse, not the shared WdBSTABReponse.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    public class BelviVexBSNTABPaybookETurnEBillDoRequest : WdRequestBase<BelviVexBSNTABPaybookETurnEBillDoResponse>
    {
        public override string ServiceName
        {
            get { return "BelviVexBSNTABPaybookETurnEBillDo"; }
        }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("PayCode", PayCode);
            paramters.Add("BillCode", BillCode);
            paramters.Add("BillBatchCode", BillBatchCode);
            // BillBatchCode and BillNo go out even when null, because Validate does not require
            // them. A duplicate key already in the dictionary makes Add throw.
            paramters.Add("BillNo", BillNo);
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("PayCode", this.PayCode);
            // The base checks run first, then the two required-field checks in this order.
            RequestValidator.ValidateRequired("BillCode", this.BillCode);
        }

        private string payCode;
        private string billCode;
        private string billBatchCode;
        private string billNo;

        public string PayCode
        {
            get { return payCode; }
            set { payCode = value; }
        }

        public string BillCode
        {
            get { return billCode; }
            set { billCode = value; }
        }

        public string BillBatchCode
        {
            get { return billBatchCode; }
            set { billBatchCode = value; }
        }

        public string BillNo
        {
            get { return billNo; }
            set { billNo = value; }
        }
    }
}
