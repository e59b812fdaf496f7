/*
 * Builds a status query for one electronic bill, sent to the BSNTAB.Invoice.State.Get service with
 * the bill's batch code and number. Both values are required by Validate and are the only two
 * parameters PrepareParam adds; the reply is read as BelviVexBSNTABInvoiceStateGetResponse.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    using System.Collections.Generic;
    using Util;
    using Response.StatusQuery;

    /// <summary>
    /// 电子票据状态查询
    /// </summary>
    public class BelviVexBSNTABInvoiceStateGetRequest : WdRequestBase<BelviVexBSNTABInvoiceStateGetResponse>
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName { get { return"BSNTAB.Invoice.State.Get"; } }
        
        /// <summary>
        /// 批次号
        /// </summary>
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 票据号
        /// </summary>
        public string BillNo { get; set; }


        #region 公共方法
        /// <summary>
        /// 构建请求需要的参数
        /// </summary>
        /// <param name="paramters">参数</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Batch code and number together name a single bill, so both are sent and both are
            // required.
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
            }
        #endregion

        #region 参数校验
        /// <summary>
        /// 校验请求参数
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
            }
        #endregion
    }
}
