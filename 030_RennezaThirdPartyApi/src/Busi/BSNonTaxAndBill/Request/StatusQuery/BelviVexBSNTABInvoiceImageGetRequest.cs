/*
 * Builds a request to the BSNTAB.Invoice.Image.Get service that downloads the image of an issued
 * electronic invoice. A bill is identified by four strings: BillCode, BillBatchCode, BillNo and
 * SourceType. Validate requires every one of them, while PrepareParam passes all four through
 * unchanged under their own names. The reply is read as BelviVexBSNTABInvoiceImageGetResponse.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    using System.Collections.Generic;
    using Util;
    using Response.StatusQuery;

    /// <summary>
    /// 电子发票开票图像下载接口
    /// </summary>
    public class BelviVexBSNTABInvoiceImageGetRequest : WdRequestBase<BelviVexBSNTABInvoiceImageGetResponse>
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName { get { return"BSNTAB.Invoice.Image.Get"; } }
        
        /// <summary>
        /// BillCode
        /// </summary>
        public string BillCode { get; set; }

        /// <summary>
        /// 批次号
        /// </summary>
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 票据号码
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 来源类型
        /// </summary>
        public string SourceType { get; set; }


        #region 公共方法
        /// <summary>
        /// 构建请求需要的参数
        /// </summary>
        /// <param name="paramters">参数</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("BillCode", BillCode);
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
            // SourceType is passed as a free string; nothing here restricts it to a fixed set of
            // values.
            paramters.Add("SourceType", SourceType);
            }
        #endregion

        #region 参数校验
        /// <summary>
        /// 校验请求参数
        /// </summary>
        public override void Validate()
        {
            // Runs the shared checks before the four required-field checks, which are made in the
            // same order as the parameters are added.
            base.Validate();
            RequestValidator.ValidateRequired("BillCode", BillCode);
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
            RequestValidator.ValidateRequired("SourceType", SourceType);
            }
        #endregion
    }
}
