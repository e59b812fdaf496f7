using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    /// <summary>
    /// 非税票据报文开具状态查询响应
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABInvoiceStateGetResponse : WdBSTABReponse
    {
        /// <summary>
        /// 报文返回时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "date")]
        public string Date { get; set; }

        /// <summary>
        /// 票据名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "bill_name")]
        public string BillName { get; set; }

        /// <summary>
        /// 票据批次代码
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "bill_batch_code")]
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 票据号码
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "bill_no")]
        public string BillNo { get; set; }

        /// <summary>
        /// 打印状态
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "state")]
        public string State { get; set; }

        /// <summary>
        /// 纸质是否打印
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "is_print_paper")]
        public string IsPrintPaper { get; set; }

        /// <summary>
        /// 纸质票据批次代码
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "paper_bill_batch_code")]
        public string PaperBillBatchCode { get; set; }

        /// <summary>
        /// 纸质票据号码
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "paper_bill_no")]
        public string PaperBillNo { get; set; }

        /// <summary>
        /// 是否填充红票
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "is_scarlet")]
        public string IsScarlet { get; set; }

        /// <summary>
        /// 红票批次代码
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "scarlet_bill_batch_code")]
        public string ScarletBillBatchCode { get; set; }

        /// <summary>
        /// 红票票据号码
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "scarlet_bill_no")]
        public string ScarletBillNo { get; set; }
    }
}
