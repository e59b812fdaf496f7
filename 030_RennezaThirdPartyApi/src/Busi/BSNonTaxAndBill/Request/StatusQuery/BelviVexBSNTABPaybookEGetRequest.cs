/*
 * Builds a query for one electronic payment notice from the BSNTAB.Paybook.E.Get service, keyed by
 * a serial number. Validate requires SerialNumber after the base checks, and PrepareParam sends it
 * as the only parameter.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    using System.Collections.Generic;
    using Util;
    using Response.StatusQuery;

    /// <summary>
    /// 电子缴款单信息查询接口
    /// </summary>
    public class BelviVexBSNTABPaybookEGetRequest : WdRequestBase<BelviVexBSNTABPaybookEGetResponse>
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName { get { return"BSNTAB.Paybook.E.Get"; } }
        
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
            paramters.Add("SerialNumber", SerialNumber);
            }
        #endregion

        #region 参数校验
        /// <summary>
        /// 校验请求参数
        /// </summary>
        public override void Validate()
        {
            // Same shape as the invoice query by serial number, but ServiceName directs it to the
            // payment notice service instead.
            base.Validate();
            RequestValidator.ValidateRequired("SerialNumber", SerialNumber);
            }
        #endregion
    }
}
