/*
 * Submits the income counterpart of the expenditure request. The same PayCode, BillBatchCode,
 * BillNo and PlaceCode are copied into the parameter map under matching keys, and the same three
 * of them are validated.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Print
{
    /// <summary>
    /// 收付款E打印_收入申请接口
    /// </summary>
    public class BelviVexBSNTABPaybookEPrintReceiptCallRequest : WdRequestBase<WdBSTABReponse>
    {
        /// <summary>
        /// This constant is the only thing that separates the receipt request from the expenditure
        /// request, which sends an identical parameter set.
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "BelviVexBSNTABPaybookEPrintReceiptCallDeal";
            }
        }

        /// <summary>
        /// 收款代码
        /// </summary>
        public string PayCode { get; set; }
        /// <summary>
        /// 票据批次代码
        /// </summary>
        public string BillBatchCode { get; set; }
        /// <summary>
        /// 票据号码
        /// </summary>
        public string BillNo { get; set; }
        /// <summary>
        /// 自助机标识（默认为100）
        /// </summary>
        public string PlaceCode { get; set; }

        /// <summary>
        /// With PlaceCode "100", the map gets four entries: PayCode, BillBatchCode, BillNo and
        /// PlaceCode, each keyed by its property name.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("PayCode", PayCode);
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
            paramters.Add("PlaceCode", PlaceCode);
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("PayCode", PayCode);
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
        }
    }
}
