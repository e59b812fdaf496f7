/*
 * Builds the request for the BelviVexBSNTABPaybookETurnNotice service, with the shared
 * WdBSTABReponse as its reply type. PrepareParam puts four string properties into the dictionary,
 * and Validate requires PayCode, PBillBatchCode and PBillNo after the base checks. PlaceCode is
 * sent but never checked here.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    public class BelviVexBSNTABPaybookETurnNoticeRequest : WdRequestBase<WdBSTABReponse>
    {
        public override string ServiceName
        {
            get { return "BelviVexBSNTABPaybookETurnNotice"; }
        }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("PayCode", PayCode);
            // A null PlaceCode reaches the dictionary as a null value, since nothing in Validate
            // looks at it.
            paramters.Add("PlaceCode", PlaceCode);
            paramters.Add("PBillBatchCode", PBillBatchCode);
            // These keys carry the P prefix (PBillBatchCode, PBillNo), unlike the BillBatchCode
            // and BillNo keys sent by the payment and receipt requests. The keys are literal
            // strings, so renaming a property does not change them.
            paramters.Add("PBillNo", PBillNo);
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("PayCode", this.PayCode);
            RequestValidator.ValidateRequired("PBillBatchCode", this.PBillBatchCode);
            RequestValidator.ValidateRequired("PBillNo", this.PBillNo);
        }

        /// <summary>
        /// 缴款书代码
        /// </summary>
        private string payCode;

        /// <summary>
        /// 票据批次号
        /// </summary>
        private string pBillBatchCode;

        /// <summary>
        /// 票据编码
        /// </summary>
        private string pBillNo;

        /// <summary>
        /// This field has no doc comment and no required check, unlike the three validated fields
        /// above it.
        /// </summary>
        private string placeCode;

        public string PayCode
        {
            get { return payCode; }
            set { payCode = value; }
        }

        public string PBillBatchCode
        {
            get { return pBillBatchCode; }
            set { pBillBatchCode = value; }
        }

        public string PBillNo
        {
            get { return pBillNo; }
            set { pBillNo = value; }
        }

        public string PlaceCode
        {
            get { return placeCode; }
            set { placeCode = value; }
        }
    }
}
