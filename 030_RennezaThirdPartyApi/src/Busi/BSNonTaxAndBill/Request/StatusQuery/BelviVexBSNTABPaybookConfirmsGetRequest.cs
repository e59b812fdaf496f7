/*
 * Builds a paged, date-bounded download of payment notice confirmation states from the
 * BSNTAB.Paybook.Confirms.Get service. Validate checks that both dates are given, that PageNo and
 * PageSize are at least 1 and that PageSize is at most 500. PrepareParam then sends the dates as
 * eight-digit year-month-day strings and the paging values as integers.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    using System;
    using System.Collections.Generic;
    using Util;
    using Response.StatusQuery;

    /// <summary>
    /// 批量下载确认状态接口
    /// </summary>
    public class BelviVexBSNTABPaybookConfirmsGetRequest : WdRequestBase<BelviVexBSNTABPaybookConfirmsGetResponse>
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName { get { return"BSNTAB.Paybook.Confirms.Get"; } }
        
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime DateBgn { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime DateEnd { get; set; }

        /// <summary>
        /// 页码
        /// </summary>
        public int PageNo { get; set; }

        /// <summary>
        /// 页尺寸
        /// </summary>
        public int PageSize { get; set; }


        #region 公共方法
        /// <summary>
        /// 构建请求需要的参数
        /// </summary>
        /// <param name="paramters">参数</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // The yyyyMMdd format keeps only the calendar date, so any time of day set on DateBgn
            // or DateEnd is dropped before sending.
            paramters.Add("DateBgn", DateBgn.ToString("yyyyMMdd"));
            paramters.Add("DateEnd", DateEnd.ToString("yyyyMMdd"));
            paramters.Add("PageNo", PageNo);
            paramters.Add("PageSize", PageSize);
            }
        #endregion

        #region 参数校验
        /// <summary>
        /// 校验请求参数
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("DateBgn", DateBgn);
            RequestValidator.ValidateRequired("DateEnd", DateEnd);
            RequestValidator.ValidateMinValue("PageNo", PageNo, 1);
            RequestValidator.ValidateMinValue("PageSize", PageSize, 1);
            // Together with the minimum check, PageSize must lie within 1 to 500: 500 passes, 501
            // throws WdException with INVALID_PARAMETER_25102, and 0 is already rejected by the
            // minimum check above.
            if (PageSize > 500)
                throw new Core.WdException(Constants.INVALID_PARAMETER_25102, "client-error:Invalid arguments:the value of PageSize can not be larger than 500.");
            }
        #endregion
    }
}
