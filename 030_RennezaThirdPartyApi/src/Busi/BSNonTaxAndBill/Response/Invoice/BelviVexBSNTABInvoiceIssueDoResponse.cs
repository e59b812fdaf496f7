using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice
{
    /// <summary>
    /// 【INVOICE】【开票】响应参数
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABInvoiceIssueDoResponse : WdBSTABReponse
    {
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

        /// <summary>
        /// 流水号
        /// </summary>
        [JsonProperty(PropertyName = "serial_number")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 验证码
        /// </summary>
        [JsonProperty(PropertyName = "random")]
        public string Random { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty(PropertyName = "create_time")]
        public string CreateTime { get; set; }
    }
}
