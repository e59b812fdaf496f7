/*
 * Voids a paper non-tax bill identified only by its serial number, with the reply read as
 * WdBSTABReponse. Validate requires the serial number, and PrepareParam sends it as this class's
 * only parameter.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{

    /// <summary>
    ///  非税纸质票据作废
    /// </summary>
    public class BelviVexBSNTABInvoicePInvalidateBySNDoRequest : WdRequestBase<WdBSTABReponse>
    {
        #region 属性
        public override string ServiceName { get { return "bnlc-A_019-paper-invalidate-by-sn"; } }
        private string serialNumber;
        /// <summary>
        ///  票据序列号
        /// </summary>
        public string SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }
        #endregion
        #region 重写父类
        /// <summary>
        /// Adds a single entry, serialNumber.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("serialNumber", this.SerialNumber);
        }

        public override void Validate()
        {
            base.Validate();
            // This is the only field check, so a null SerialNumber fails here.
            RequestValidator.ValidateRequired("serialNumber", this.SerialNumber);
        }
        #endregion
    }
}
