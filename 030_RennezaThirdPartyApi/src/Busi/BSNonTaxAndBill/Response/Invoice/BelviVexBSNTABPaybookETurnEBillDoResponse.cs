using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice
{
    /// <summary>
    /// 【PAYBOOK-INVOICE】【PAYBOOK重开（电子发票）】响应参数
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABPaybookETurnEBillDoResponse : WdBSTABReponse
    {
        /// <summary>
        /// 用款单编码
        /// </summary>
        [JsonProperty(PropertyName = "pay_code")]
        public string PayCode { get; set; }

        /// <summary>
        /// 单据批次号
        /// </summary>
        [JsonProperty(PropertyName = "bill_batch_code")]
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 单据号码
        /// </summary>
        [JsonProperty(PropertyName = "bill_no")]
        public string BillNo { get; set; }
    }
}
