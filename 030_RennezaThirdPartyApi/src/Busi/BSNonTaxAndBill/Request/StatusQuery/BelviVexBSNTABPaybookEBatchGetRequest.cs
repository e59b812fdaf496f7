/*
 * Builds a request to the BSNTAB.Paybook.EBatch.Get service for the electronic payment notices of
 * one batch. BatchNo is the only parameter; Validate requires it after the base checks, and
 * PrepareParam sends it unchanged.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    using System.Collections.Generic;
    using Util;
    using Response.StatusQuery;

    /// <summary>
    /// 批次电子缴款单信息
    /// </summary>
    public class BelviVexBSNTABPaybookEBatchGetRequest : WdRequestBase<BelviVexBSNTABPaybookEBatchGetResponse>
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName { get { return"BSNTAB.Paybook.EBatch.Get"; } }
        
        /// <summary>
        /// 批次号
        /// </summary>
        public string BatchNo { get; set; }


        #region 公共方法
        /// <summary>
        /// 构建请求需要的参数
        /// </summary>
        /// <param name="paramters">参数</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Only the batch number is sent; no page or size values are added, unlike the
            // date-range confirmation download.
            paramters.Add("BatchNo", BatchNo);
            }
        #endregion

        #region 参数校验
        /// <summary>
        /// 校验请求参数
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("BatchNo", BatchNo);
            }
        #endregion
    }
}
