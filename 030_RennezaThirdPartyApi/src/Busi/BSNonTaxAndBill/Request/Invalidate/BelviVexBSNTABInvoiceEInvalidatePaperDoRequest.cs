/*
 * Describes the remote call that voids a paper-printed sample of an electronic non-tax bill, such
 * as a payment book or receipt, with the reply read as
 * BelviVexBSNTABInvoiceEInvalidatePaperResponse. Validate requires all five properties after the
 * base rules. PrepareParam writes them into the parameter dictionary and turns Date into a compact
 * string.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{

    /// <summary>
    ///  非税电子票据纸质化票样（缴款书、收据）作废
    /// </summary>
    public class BelviVexBSNTABInvoiceEInvalidatePaperDoRequest : WdRequestBase<BelviVexBSNTABInvoiceEInvalidatePaperResponse>
    {
        #region 属性
        public override string ServiceName { get { return "bnlc-A_015-invoiceE-invalidate-paper"; } }
        private string serialNumber;
        /// <summary>
        ///  票据序列号
        /// </summary>
        public string SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }
        private string scarletBillCode;
        /// <summary>
        ///  印制票据代码
        /// </summary>
        public string ScarletBillCode
        {
            get { return scarletBillCode; }
            set { scarletBillCode = value; }
        }
        private string placeCode;
        /// <summary>
        ///  地区编码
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
        #endregion
        #region 重写父类
        /// <summary>
        /// The key strings are the names the service receives. Renaming a property leaves them
        /// unchanged, but editing a key string changes what is sent.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("serialNumber", this.SerialNumber);
            paramters.Add("scarletBillCode", this.ScarletBillCode);
            paramters.Add("placeCode", this.PlaceCode);
            // yyyyMMdd gives eight digits with no separators: the year padded to four digits, then
            // the month and day padded to two each.
            paramters.Add("date", this.Date.ToString("yyyyMMdd"));
            paramters.Add("author", this.Author);
        }

        public override void Validate()
        {
            // The base rules are checked before any field of this request.
            base.Validate();
            RequestValidator.ValidateRequired("serialNumber", this.SerialNumber);
            RequestValidator.ValidateRequired("scarletBillCode", this.ScarletBillCode);
            RequestValidator.ValidateRequired("placeCode", this.PlaceCode);
            // Date is a DateTime, a value type that is never null. Whether an unset date is
            // rejected therefore depends on RequestValidator, not on a null check.
            RequestValidator.ValidateRequired("date", this.Date);
            RequestValidator.ValidateRequired("author", this.Author);
        }
        #endregion
    }
}
