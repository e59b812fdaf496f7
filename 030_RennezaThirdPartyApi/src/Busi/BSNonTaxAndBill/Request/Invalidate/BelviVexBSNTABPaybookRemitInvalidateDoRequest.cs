/*
 * Builds the request for the BelviVexBSNTABPaybookRemitInvalidateDo service, which cancels payment
 * books as a batch given a batch number and returns a WdBSTABReponse. PrepareParam sends batchNo
 * alone, and Validate requires it after the base checks.
 */
using Newtonsoft.Json;

using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{
    /// <summary>
    /// 缴款书批量撤销（同城）
    /// </summary>
    public class BelviVexBSNTABPaybookRemitInvalidateDoRequest : WdRequestBase<WdBSTABReponse>
    {

        #region Public Properties

        /// <summary>
        /// 服务名
        /// </summary>
        [JsonIgnore]
        public override string ServiceName => "BelviVexBSNTABPaybookRemitInvalidateDo";

        /// <summary>
        /// 批次号码
        /// </summary>
        public string BatchNo { get; set; }

        #endregion

        #region Protected Methods

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="paramters"></param>
        protected override void PrepareParam(System.Collections.Generic.IDictionary<string, object> paramters)
        {
            // batchNo is the only parameter, so the whole batch is selected by this one value.
            paramters.Add("batchNo", BatchNo);

        }
        #endregion

        /// <summary>
        /// 检查必填参数
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // The base checks come first, and then batchNo is required.
            RequestValidator.ValidateRequired("batchNo", BatchNo);
        }
    }
}
