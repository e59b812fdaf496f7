/*
 * Describes one request to the bstab.InvoiceEPrint.Call service for printing an electronic bill.
 * The bill is identified by its electronic batch code and number plus its paper bill batch code
 * and number. The caller fills the properties, and Validate checks that those four identifiers are
 * present. PrepareParam then copies all six properties into the outgoing parameter dictionary,
 * under keys equal to their property names. Reprint and PlaceCode are sent but never checked, so
 * they go out as whatever the caller set, including null for PlaceCode.
 */
namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Print
{
    using System.Collections.Generic;
    using Util;
    using Interfaces;

    /// <summary>
    /// 调用此接口，打印电子票据。
    /// </summary>
    public class BelviVexBSNTABInvoiceEPrintCallRequest : WdRequestBase<WdBSTABReponse>, ICallDllInterface
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName { get { return"bstab.InvoiceEPrint.Call"; } }
        
        /// <summary>
        /// EBillBatchCode
        /// </summary>
        public string EBillBatchCode { get; set; }

        /// <summary>
        /// EBillNo
        /// </summary>
        public string EBillNo { get; set; }

        /// <summary>
        /// BillBatchCode
        /// </summary>
        public string BillBatchCode { get; set; }

        /// <summary>
        /// BillNo
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 是否重打 0-否1-是
        /// </summary>
        public string Reprint { get; set; }

        /// <summary>
        /// PlaceCode
        /// </summary>
        public string PlaceCode { get; set; }


        /// <summary>
        /// 构造函数
        /// </summary>
        public BelviVexBSNTABInvoiceEPrintCallRequest()
        {
            // Sends "0" (not a reprint) unless the caller sets "1" afterwards; Validate does not
            // check this value, so any string passes.
            Reprint = "0";
            }

        #region 公共方法
        /// <summary>
        /// 构建请求需要的参数
        /// </summary>
        /// <param name="paramters">参数</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Keys must match the service's parameter names exactly; unvalidated values such as a
            // null PlaceCode are still added.
            paramters.Add("EBillBatchCode", EBillBatchCode);
            paramters.Add("EBillNo", EBillNo);
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
            paramters.Add("Reprint", Reprint);
            paramters.Add("PlaceCode", PlaceCode);
            }
        #endregion

        #region 参数校验
        /// <summary>
        /// 校验请求参数
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("EBillBatchCode", EBillBatchCode);
            RequestValidator.ValidateRequired("EBillNo", EBillNo);
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
            }
        #endregion
    }
}
