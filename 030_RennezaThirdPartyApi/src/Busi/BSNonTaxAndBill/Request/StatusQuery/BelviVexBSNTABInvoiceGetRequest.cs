/*
 * Builds a query to the BSNTAB.Invoice.Get service for the issuing result of an electronic
 * invoice, keyed by a single serial number. Validate requires SerialNumber, and PrepareParam sends
 * it as the only parameter.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    using System.Collections.Generic;
    using Util;
    using Newtonsoft.Json;
    using Response.StatusQuery;

    /// <summary>
    /// 电子发票开票查询接口
    /// </summary>
    public class BelviVexBSNTABInvoiceGetRequest : WdRequestBase<BelviVexBSNTABInvoiceGetResponse>
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName { get { return"BSNTAB.Invoice.Get"; } }
        
        /// <summary>
        /// 流水号
        /// </summary>
        public string SerialNumber { get; set; }


        #region 公共方法
        /// <summary>
        /// 构建请求需要的参数
        /// </summary>
        /// <param name="paramters">参数</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Sent under the key SerialNumber, the same name Validate reports when the value is
            // missing.
            paramters.Add("SerialNumber", SerialNumber);
            }
        #endregion

        #region 参数校验
        /// <summary>
        /// 校验请求参数
        /// </summary>
        public override void Validate()
        {
            // The base check runs first, so its failures surface before the SerialNumber check is
            // reached.
            base.Validate();
            RequestValidator.ValidateRequired("SerialNumber", SerialNumber);
            }
        #endregion
    }
}
