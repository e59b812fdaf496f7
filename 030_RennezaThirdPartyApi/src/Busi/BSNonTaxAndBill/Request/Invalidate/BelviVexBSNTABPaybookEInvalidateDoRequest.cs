/*
 * Builds the request for the BelviVexBSNTABPaybookEInvalidateDo service, which fully reverses a
 * payment book given its number and returns a WdBSTABReponse. PrepareParam sends the single
 * payCode parameter, and Validate requires it after the base checks.
 */
using Newtonsoft.Json;

using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{
    /// <summary>
    /// 异地缴款书冲红（全额作废）
    /// </summary>
    public class BelviVexBSNTABPaybookEInvalidateDoRequest : WdRequestBase<WdBSTABReponse>
    {
        #region Public Properties

        /// <summary>
        /// 服务名
        /// </summary>
        [JsonIgnore]
        public override string ServiceName => "BelviVexBSNTABPaybookEInvalidateDo";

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
            // payCode is the only parameter this request adds, and it uses the same key that
            // Validate checks.
            paramters.Add("payCode", PayCode);
        }
        #endregion

        /// <summary>
        /// 检查必填参数
        /// </summary>
        public override void Validate()
        {
            // The base checks run before the payCode check.
            base.Validate();
            RequestValidator.ValidateRequired("payCode", PayCode);
        }
    }
}
