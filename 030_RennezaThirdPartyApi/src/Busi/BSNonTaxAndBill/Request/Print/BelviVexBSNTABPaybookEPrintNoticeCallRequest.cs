/*
 * Requests a paybook E-print payment notice tied to a pre-printed bill. Four values go into the
 * parameter map, but Validate passes only PayCode, PBillBatchCode and PBillNo to ValidateRequired.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Print
{
    /// <summary>
    /// 收付款E打印缴费通知申请接口
    /// </summary>
    public class BelviVexBSNTABPaybookEPrintNoticeCallRequest : WdRequestBase<WdBSTABReponse>
    {
        public override string ServiceName
        {
            get
            {
                return "BelviVexBSNTABPaybookEPrintNoticeCallDeal";
            }
        }

        /// <summary>
        /// 收款代码
        /// </summary>
        public string PayCode { get; set; }
        /// <summary>
        /// 预打票据批次代码
        /// </summary>
        public string PBillBatchCode { get; set; }
        /// <summary>
        /// 预打票据号码
        /// </summary>
        public string PBillNo { get; set; }
        /// <summary>
        /// 自助机标识（默认为100）
        /// </summary>
        public string PlaceCode { get; set; }

        /// <summary>
        /// PlaceCode is sent even when unset, as a null value. The default mentioned on the
        /// property is not applied anywhere in this class.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("PayCode", PayCode);
            paramters.Add("PBillBatchCode", PBillBatchCode);
            paramters.Add("PBillNo", PBillNo);
            paramters.Add("PlaceCode", PlaceCode);
        }

        /// <summary>
        /// The base checks run first, then the required-field checks in the order PayCode,
        /// PBillBatchCode, PBillNo.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("PayCode", PayCode);
            RequestValidator.ValidateRequired("PBillBatchCode", PBillBatchCode);
            RequestValidator.ValidateRequired("PBillNo", PBillNo);
        }
    }
}
