/*
 * Builds the request for the BelviVexBSNTABPaybookETurnPayment service, whose reply is typed as
 * BelviVexBSNTABPaybookETurnPaymentResponse. PrepareParam adds PayCode, PlaceCode, BillBatchCode
 * and BillNo under their own names. Validate requires all of these except PlaceCode, and the base
 * checks run first.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    public class BelviVexBSNTABPaybookETurnPaymentRequest : WdRequestBase<BelviVexBSNTABPaybookETurnPaymentResponse>
    {
        public override string ServiceName
        {
            get { return "BelviVexBSNTABPaybookETurnPayment"; }
        }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("PayCode", PayCode);
            paramters.Add("PlaceCode", PlaceCode);
            paramters.Add("BillBatchCode", BillBatchCode);
            // The keys here have no P prefix, unlike the notice request. Because Add is used, a
            // dictionary that already holds any of these four keys makes the call throw.
            paramters.Add("BillNo", BillNo);
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("PayCode", this.PayCode);
            RequestValidator.ValidateRequired("BillBatchCode", this.BillBatchCode);
            // PlaceCode is left out of the required set, so it may be sent as null.
            RequestValidator.ValidateRequired("BillNo", this.BillNo);
        }

        private string payCode;
        private string billBatchCode;
        private string billNo;
        private string placeCode;

        public string PayCode
        {
            get { return payCode; }
            set { payCode = value; }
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

        public string PlaceCode
        {
            get { return placeCode; }
            set { placeCode = value; }
        }
    }
}
