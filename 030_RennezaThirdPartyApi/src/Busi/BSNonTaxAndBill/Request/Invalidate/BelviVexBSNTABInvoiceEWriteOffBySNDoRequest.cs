/*
 * Carries the arguments for refunding an electronic non-tax bill by serial number, with the reply
 * read as BelviVexBSNTABInvoiceEWriteOffBySNDoResponse. It pairs the original bill's serial number
 * with the serial number, code, batch and number of the offsetting bill, and adds the place, date,
 * handler and reason. Validate requires seven of the nine values. PrepareParam writes all nine
 * into the parameter dictionary and sends the date as yyyyMMdd.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{

    /// <summary>
    ///  非税电子票据退款
    /// </summary>
    public class BelviVexBSNTABInvoiceEWriteOffBySNDoRequest : WdRequestBase<BelviVexBSNTABInvoiceEWriteOffBySNDoResponse>
    {
        #region 属性
        public override string ServiceName { get { return "bnlc-A_016-invoiceE-writeoff-by-sn"; } }
        private string serialNumber;
        /// <summary>
        ///  票据序列号
        /// </summary>
        public string SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }
        private string scarletSerialNumber;
        /// <summary>
        ///  冲红票据的票据序列号
        /// </summary>
        public string ScarletSerialNumber
        {
            get { return scarletSerialNumber; }
            set { scarletSerialNumber = value; }
        }
        private string scarletBillCode;
        /// <summary>
        ///  票据代码
        /// </summary>
        public string ScarletBillCode
        {
            get { return scarletBillCode; }
            set { scarletBillCode = value; }
        }
        /// <summary>
        /// BillBatchCode and BillNo are sent, but Validate does not require them, so they may go
        /// out as null.
        /// </summary>
        private string billBatchCode;
        /// <summary>
        ///  冲红票据批次号
        /// </summary>
        public string BillBatchCode
        {
            get { return billBatchCode; }
            set { billBatchCode = value; }
        }
        private string billNo;
        /// <summary>
        ///  冲红票据号
        /// </summary>
        public string BillNo
        {
            get { return billNo; }
            set { billNo = value; }
        }
        private string placeCode;
        /// <summary>
        ///  开票地区
        /// </summary>
        public string PlaceCode
        {
            get { return placeCode; }
            set { placeCode = value; }
        }
        private DateTime date;
        /// <summary>
        ///  开票日期
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
        private string author;
        /// <summary>
        ///  经办人
        /// </summary>
        public string Author
        {
            get { return author; }
            set { author = value; }
        }
        private string writeoffReason;
        /// <summary>
        ///  退票原因
        /// </summary>
        public string WriteoffReason
        {
            get { return writeoffReason; }
            set { writeoffReason = value; }
        }
        #endregion
        #region 重写父类
        /// <summary>
        /// Writes every property, including those left unset. With a standard Dictionary, a key
        /// that is already present makes Add throw.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("serialNumber", this.SerialNumber);
            paramters.Add("scarletSerialNumber", this.ScarletSerialNumber);
            paramters.Add("scarletBillCode", this.ScarletBillCode);
            paramters.Add("billBatchCode", this.BillBatchCode);
            paramters.Add("billNo", this.BillNo);
            paramters.Add("placeCode", this.PlaceCode);
            // Uses the same eight-digit format as the paper-sample void request. An unset Date
            // formats as DateTime's default value.
            paramters.Add("date", this.Date.ToString("yyyyMMdd"));
            paramters.Add("author", this.Author);
            paramters.Add("writeoffReason", this.WriteoffReason);
        }

        public override void Validate()
        {
            base.Validate();
            // Only BillBatchCode and BillNo are left out of these checks.
            RequestValidator.ValidateRequired("serialNumber", this.SerialNumber);
            RequestValidator.ValidateRequired("scarletSerialNumber", this.ScarletSerialNumber);
            RequestValidator.ValidateRequired("scarletBillCode", this.ScarletBillCode);
            RequestValidator.ValidateRequired("placeCode", this.PlaceCode);
            // DateTime cannot be null, so rejecting an unset date depends on how RequestValidator
            // treats the default value.
            RequestValidator.ValidateRequired("date", this.Date);
            RequestValidator.ValidateRequired("author", this.Author);
            RequestValidator.ValidateRequired("writeoffReason", this.WriteoffReason);
        }
        #endregion
    }
}
