/*
 * Builds the parameters for one remote call that cancels the accounting voucher of an electronic
 * invoice, with the reply read as WdBSTABReponse. A caller sets the seven properties and then runs
 * Validate, which applies the base rules and requires four of them. PrepareParam then copies all
 * seven values into the outgoing dictionary under lower-camel-case keys, and turns the date into
 * text.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{

    /// <summary>
    ///  电子票单核销凭证作废
    /// </summary>
    public class BelviVexBSNTABInvoiceEAccountingCancelRequest : WdRequestBase<WdBSTABReponse>
    {
        #region 属性
        /// <summary>
        /// The service identifier for this call. Changing it sends the same parameters to a
        /// different operation.
        /// </summary>
        public override string ServiceName { get { return "bnlc-A_013-invoiceE-accounting-cancel"; } }
        private string agencyType;
        /// <summary>
        ///  机构类型
        /// </summary>
        public string AgencyType
        {
            get { return agencyType; }
            set { agencyType = value; }
        }
        private string accNumber;
        /// <summary>
        ///  入账单号
        /// </summary>
        public string AccNumber
        {
            get { return accNumber; }
            set { accNumber = value; }
        }
        private DateTime accDate;
        /// <summary>
        ///  入账日期
        /// </summary>
        public DateTime AccDate
        {
            get { return accDate; }
            set { accDate = value; }
        }
        private string billBatchCode;
        /// <summary>
        ///  发票代码
        /// </summary>
        public string BillBatchCode
        {
            get { return billBatchCode; }
            set { billBatchCode = value; }
        }
        private string billNo;
        /// <summary>
        ///  发票号码
        /// </summary>
        public string BillNo
        {
            get { return billNo; }
            set { billNo = value; }
        }
        private string billAmt;
        /// <summary>
        ///  发票金额
        /// </summary>
        public string BillAmt
        {
            get { return billAmt; }
            set { billAmt = value; }
        }
        private string randomNumber;
        /// <summary>
        ///  发票确认码
        /// </summary>
        public string RandomNumber
        {
            get { return randomNumber; }
            set { randomNumber = value; }
        }
        #endregion
        #region 重写父类
        /// <summary>
        /// Adds one entry per property, including the properties Validate never checks, so an unset
        /// string is sent as null rather than left out. With a standard Dictionary, a key that is
        /// already present makes Add throw.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("agencyType", this.AgencyType);
            paramters.Add("accNumber", this.AccNumber);
            // Sent as yyyy-MM-dd, which is ten characters with dashes, unlike the eight-digit
            // yyyyMMdd used by the other requests. An unset AccDate formats as DateTime's default
            // value.
            paramters.Add("accDate", this.AccDate.ToString("yyyy-MM-dd"));
            paramters.Add("billBatchCode", this.BillBatchCode);
            paramters.Add("billNo", this.BillNo);
            paramters.Add("billAmt", this.BillAmt);
            paramters.Add("randomNumber", this.RandomNumber);
        }

        public override void Validate()
        {
            base.Validate();
            // Only these four are required. AccNumber, AccDate and RandomNumber pass through
            // unchecked.
            RequestValidator.ValidateRequired("agencyType", this.AgencyType);
            RequestValidator.ValidateRequired("billBatchCode", this.BillBatchCode);
            RequestValidator.ValidateRequired("billNo", this.BillNo);
            RequestValidator.ValidateRequired("billAmt", this.BillAmt);
        }
        #endregion
    }
}
