/*
 * Exposes the fields of a medical e-bill voucher push reply as read-only properties. Each value is
 * fetched by key from the message body through the inherited GetValueFromMessageBody. Every
 * property carries JsonIgnore, so Newtonsoft.Json skips them even though each also names a JSON
 * key. The write-off reply reuses the same accessors unchanged.
 */
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.MedicalEleBill.Response
{
    /// <summary>
    /// 推送付款凭证/发票凭证响应
    /// </summary>
    public class BelviVexMEBInvoicePaymentVoucherResponse : RenneZa.ThirdParty.Api.MedicalEleBill.WdMEBResponse
    {
        /// <summary>
        /// 报销批次号
        /// </summary>
        [JsonProperty("voucherBatchCode"), JsonIgnore]
        public string VoucherBatchCode
        {
            get
            {
                // Read from the message body on every access. Nothing is cached in this class.
                return GetValueFromMessageBody("voucherBatchCode");
            }
        }
        /// <summary>
        /// 报销凭证编码
        /// </summary>
        [JsonIgnore, JsonProperty("voucherNo")]
        public string VoucherNo
        {
            get
            {
                return GetValueFromMessageBody("voucherNo");
            }
        }
        /// <summary>
        /// 随机数
        /// </summary>
        [JsonProperty("voucherRandom"), JsonIgnore]
        public string VoucherRandom
        {
            get
            {
                return GetValueFromMessageBody("voucherRandom");
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty("createTime"), JsonIgnore]
        public string CreateTime
        {
            get
            {
                return GetValueFromMessageBody("createTime");
            }
        }
        /// <summary>
        /// 财政票据二维码
        /// </summary>
        [JsonProperty("billQRCode"), JsonIgnore]
        public string BillQRCode
        {
            get
            {
                // The key string must match the body's key exactly, because it is the only link
                // between the property and its value.
                return GetValueFromMessageBody("billQRCode");
            }
        }
        /// <summary>
        /// 医保电子票据图像存储地址
        /// </summary>
        [JsonProperty("pictureUrl"), JsonIgnore]
        public string PictureUrl
        {
            get
            {
                return GetValueFromMessageBody("pictureUrl");
            }
        }
        /// <summary>
        /// Only forwards to the base constructor. All state comes from the inherited message body.
        /// </summary>
        public BelviVexMEBInvoicePaymentVoucherResponse() : base() { }
    }
    /// <summary>
    /// 推送冲销付款/发票凭证/发票凭证响应
    /// </summary>
    public class BelviVexMEBWriteOffPayMentVoucherResponse : BelviVexMEBInvoicePaymentVoucherResponse
    {
        /// <summary>
        /// Adds no members, so write-off replies are read through the same keys as voucher push
        /// replies.
        /// </summary>
        public BelviVexMEBWriteOffPayMentVoucherResponse() : base() { }
    }
}
