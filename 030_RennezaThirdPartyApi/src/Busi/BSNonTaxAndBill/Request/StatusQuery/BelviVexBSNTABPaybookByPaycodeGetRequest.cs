/*
 * Builds a lookup of a payment notice by its payment code against the BSNTAB.Paybook.ByPaycode.Get
 * service. PayCode is the one parameter: Validate requires it after the base checks, and
 * PrepareParam adds it under the key PayCode.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    using System.Collections.Generic;
    using Util;
    using Response.StatusQuery;

    /// <summary>
    /// 调用此接口，通过缴款码查询缴款单。
    /// </summary>
    public class BelviVexBSNTABPaybookByPaycodeGetRequest : WdRequestBase<BelviVexBSNTABPaybookByPaycodeGetResponse>
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName { get { return"BSNTAB.Paybook.ByPaycode.Get"; } }
        
        /// <summary>
        /// PayCode
        /// </summary>
        public string PayCode { get; set; }


        #region 公共方法
        /// <summary>
        /// 构建请求需要的参数
        /// </summary>
        /// <param name="paramters">参数</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("PayCode", PayCode);
            }
        #endregion

        #region 参数校验
        /// <summary>
        /// 校验请求参数
        /// </summary>
        public override void Validate()
        {
            // Base checks run before PayCode is tested, so a base failure is reported even when
            // PayCode is also missing.
            base.Validate();
            RequestValidator.ValidateRequired("PayCode", PayCode);
            }
        #endregion
    }
}
