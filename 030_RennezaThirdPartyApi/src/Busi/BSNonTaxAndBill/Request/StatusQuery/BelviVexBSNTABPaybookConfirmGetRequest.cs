/*
 * Builds a query for the confirmation state of an electronic payment notice, sent to the
 * BSNTAB.Paybook.Confirm.Get service. It carries a single PayCode value, which Validate requires
 * and PrepareParam sends unchanged.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    using System.Collections.Generic;
    using Util;
    using Response.StatusQuery;

    /// <summary>
    /// 通过电子缴款单第三方流水号获取确认状态接口
    /// </summary>
    public class BelviVexBSNTABPaybookConfirmGetRequest : WdRequestBase<BelviVexBSNTABPaybookConfirmGetResponse>
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName { get { return"BSNTAB.Paybook.Confirm.Get"; } }
        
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
            // The key matches the one used by the by-paycode lookup, but here it goes to the
            // confirmation-state service named by ServiceName.
            paramters.Add("PayCode", PayCode);
            }
        #endregion

        #region 参数校验
        /// <summary>
        /// 校验请求参数
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("PayCode", PayCode);
            }
        #endregion
    }
}
