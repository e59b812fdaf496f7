/*
 * Builds the request for the BelviVexBSNTABPaybookERevalidateDo service, which reissues a payment
 * book in full given its number and returns a WdBSTABReponse. It has the same shape as the
 * PaybookEInvalidate request, and only ServiceName differs.
 */
using Newtonsoft.Json;

using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{
    /// <summary>
    /// 异地缴款书重开（全额）
    /// </summary>
    public class BelviVexBSNTABPaybookERevalidateDoRequest : WdRequestBase<WdBSTABReponse>
    {
        #region Public Properties

        /// <summary>
        /// 服务名
        /// </summary>
        [JsonIgnore]
        public override string ServiceName => "BelviVexBSNTABPaybookERevalidateDo";

        /// <summary>
        /// 缴款书号码
        /// </summary>
        public string PayCode { get; set; }

        #endregion


        #region Protected Methods

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="paramters"></param>
        protected override void PrepareParam(System.Collections.Generic.IDictionary<string, object> paramters)
        {
            // The dictionary gets only payCode, which is the same key that the Validate check
            // names.
            paramters.Add("payCode", PayCode);

        }
        #endregion

        /// <summary>
        /// 检查必填参数
        /// </summary>
        public override void Validate()
        {
            // The base checks run first, then payCode must be present.
            base.Validate();
            RequestValidator.ValidateRequired("payCode", PayCode);
        }
    }
}
