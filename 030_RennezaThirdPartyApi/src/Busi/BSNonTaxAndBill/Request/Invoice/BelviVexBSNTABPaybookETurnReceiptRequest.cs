/*
 * Builds the request for the BelviVexBSNTABPaybookETurnReceipt service, with the shared
 * WdBSTABReponse as its reply type. Its parameters and checks match the payment request field for
 * field; only the service identifier and the reply type differ.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    public class BelviVexBSNTABPaybookETurnReceiptRequest : WdRequestBase<WdBSTABReponse>
    {
        public override string ServiceName
        {
            get { return "BelviVexBSNTABPaybookETurnReceipt"; }
        }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("PayCode", PayCode);
            paramters.Add("PlaceCode", PlaceCode);
            paramters.Add("BillBatchCode", BillBatchCode);
            // A null property is added as a null value rather than omitted. A key already present
            // in the dictionary makes Add throw.
            paramters.Add("BillNo", BillNo);
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("PayCode", this.PayCode);
            RequestValidator.ValidateRequired("BillBatchCode", this.BillBatchCode);
            // BillBatchCode and BillNo are required, but PlaceCode is not.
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
