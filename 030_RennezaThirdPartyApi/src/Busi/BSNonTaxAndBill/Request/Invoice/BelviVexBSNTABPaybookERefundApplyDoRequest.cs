/*
 * Builds the parameter set for the BelviVexBSNTABPaybookERefundApplyDo service. The caller fills
 * the string properties and the ItemDetails list. Validate runs the base checks, then the
 * required-field checks, then passes the detail list to BelviVexUtils.BatchValidateObject.
 * PrepareParam copies every property into the outgoing dictionary, using each property's name as
 * its key. The reply type is fixed to the shared WdBSTABReponse through the base class's generic
 * argument.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    /// <summary>
    /// The generic argument makes the reply the shared WdBSTABReponse, not a response class of its
    /// own, so callers read the refund result through that common type.
    /// </summary>
    public class BelviVexBSNTABPaybookERefundApplyDoRequest : WdRequestBase<WdBSTABReponse>
    {
        /// <summary>
        /// 退款申请由财政下发的缴款书退款申请书
        /// </summary>
        public override string ServiceName
        {
            // The identifier equals the class name without the trailing Request; it is returned as
            // a constant and never depends on the property values.
            get { return "BelviVexBSNTABPaybookERefundApplyDo"; }
        }

        /// <summary>
        /// IDictionary.Add throws ArgumentException when the key is already present, so a
        /// dictionary that already holds any of these eleven keys makes this call fail. Null
        /// properties are added as null values; they are not skipped.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("PayCode", PayCode);
            paramters.Add("PayerName", PayerName);
            paramters.Add("PayerNo", PayerNo);
            paramters.Add("PayerBank", PayerBank);
            paramters.Add("RecName", RecName);
            paramters.Add("RecNo", RecNo);
            paramters.Add("RecBank", RecBank);
            paramters.Add("RefundReason", RefundReason);
            paramters.Add("Memo", Memo);
            paramters.Add("Operator", Operator);
            // Add stores a reference to the list itself, not a serialised form. Items added to or
            // removed from that list after this call still show through the dictionary entry.
            paramters.Add("ItemDetails", ItemDetails);
        }

        /// <summary>
        /// Base checks run first. PayerNo, PayerBank, RecNo, RecBank and Memo are never checked here and may
        /// go out empty.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // The required set is PayCode, PayerName, RecName, RefundReason, Operator and
            // ItemDetails. Each is named by the same string that PrepareParam uses as its key, so
            // a reported name maps straight to a wire key.
            RequestValidator.ValidateRequired("PayCode", this.PayCode);
            RequestValidator.ValidateRequired("PayerName", this.PayerName);
            RequestValidator.ValidateRequired("RecName", this.RecName);
            RequestValidator.ValidateRequired("RefundReason", this.RefundReason);
            RequestValidator.ValidateRequired("Operator", this.Operator);
            RequestValidator.ValidateRequired("ItemDetails", this.ItemDetails);
            // This runs after the list-level required check on ItemDetails. The per-item batch
            // check therefore comes only once the list itself has gone through ValidateRequired.
            BelviVexUtils.BatchValidateObject(ItemDetails, false);
        }

        /// <summary>
        /// 缴款书代码
        /// </summary>
        private string payCode;

        /// <summary>
        /// 付款人名称
        /// </summary>
        private string payerName;

        /// <summary>
        /// 付款人账号	全国性银行自收缴款必填
        /// </summary>
        private string payerNo;

        /// <summary>
        /// 付款人开户行名称
        /// </summary>
        private string payerBank;

        /// <summary>
        /// 收款单位名称
        /// </summary>
        private string recName;

        /// <summary>
        /// 收款单位账号
        /// </summary>
        private string recNo;

        /// <summary>
        /// 收款单位开户行名称
        /// </summary>
        private string recBank;

        /// <summary>
        /// 退款原因
        /// </summary>
        private string refundReason;
        
        /// <summary>
        /// 备注	可空
        /// </summary>
        private string memo;

        /// <summary>
        /// 操作员
        /// </summary>
        private string @operator;

        /// <summary>
        /// 缴款书明细
        /// </summary>
        private List<RefundItemDetail> itemDetails;

        /// <summary>
        /// Each property below passes straight through to its backing field, with no trimming or
        /// checks on set. Within this class, Validate is the only method that inspects them.
        /// </summary>
        public string PayCode
        {
            get { return payCode; }
            set { payCode = value; }
        }

        public string PayerName
        {
            get { return payerName; }
            set { payerName = value; }
        }

        public string PayerNo
        {
            get { return payerNo; }
            set { payerNo = value; }
        }

        public string PayerBank
        {
            get { return payerBank; }
            set { payerBank = value; }
        }

        public string RecName
        {
            get { return recName; }
            set { recName = value; }
        }

        public string RecNo
        {
            get { return recNo; }
            set { recNo = value; }
        }

        public string RecBank
        {
            get { return recBank; }
            set { recBank = value; }
        }

        public string RefundReason
        {
            get { return refundReason; }
            set { refundReason = value; }
        }

        public string Memo
        {
            get { return memo; }
            set { memo = value; }
        }

        /// <summary>
        /// The backing field needs the @ prefix because operator is a C# keyword. The wire key
        /// stays Operator.
        /// </summary>
        public string Operator
        {
            get { return @operator; }
            set { @operator = value; }
        }

        /// <summary>
        /// The getter hands out the live list, so entries added through it after Validate has run
        /// are sent by PrepareParam without being checked again.
        /// </summary>
        public List<RefundItemDetail> ItemDetails
        {
            get { return itemDetails; }
            set { itemDetails = value; }
        }
    }
}
