using Newtonsoft.Json;

namespace RenneZa.His.Models.Model.Third.GzHx.Res
{
    /// <summary>
    /// Reply to issuing an invoice. The amounts and the issue date arrive as strings and must be
    /// parsed before any arithmetic or date handling. PdfData is base64 and must be decoded to get
    /// the PDF bytes, while PdfUrl is a download link.
    /// </summary>
    public class InvoicingResponse
    {
        /// <summary>
        /// 交易索引
        /// </summary>
        [JsonProperty("fpqqlsh")]
        public string BillRequestCode { get; set; }
        /// <summary>
        /// 结果码
        /// </summary>
        [JsonProperty("returnCode")]
        public string ReturnCode { get; set; }
        /// <summary>
        /// 结果消息
        /// </summary>
        [JsonProperty("returnMessage")]
        public string ReturnMessage { get; set; }
        /// <summary>
        /// 发票号码
        /// </summary>
        [JsonProperty("fphm")]
        public string BillCode { get; set; }
        /// <summary>
        /// 不含税金额
        /// </summary>
        [JsonProperty("hjbhsje")]
        public string TotalRate0 { get; set; }
        /// <summary>
        /// 发票税额
        /// </summary>
        [JsonProperty("hjse")]
        public string TotalRate { get; set; }
        /// <summary>
        /// 开票日期
        /// </summary>
        [JsonProperty("kprq")]
        public string OpenDate { get; set; }
        /// <summary>
        /// 发票版式文件pdf的文件流转的base64
        /// </summary>
        [JsonProperty("pdffile")]
        public string PdfData { get; set; }
        /// <summary>
        /// 发票版式文件pdf的下载地址
        /// </summary>
        [JsonProperty("pdfurl")]
        public string PdfUrl { get; set; }
        /// <summary>
        /// 校验码
        /// </summary>
        [JsonProperty("jym")]
        public string CheckCode { get; set; }
    }
}
