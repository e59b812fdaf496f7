using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 票证信息
    /// </summary>
    [Serializable]
    public class BillInfo
    {
        /// <summary>
        /// 票种代码，代码参见票据种类代码
        /// </summary>
        [JsonProperty(PropertyName = "bill_code")]
        public String BillCode { get; set; }

        /// <summary>
        /// 票种名称
        /// </summary>
        [JsonProperty(PropertyName = "bill_name")]
        public string BillName { get; set; }

        /// <summary>
        /// 票据批次代码，可为空
        /// </summary>
        [JsonProperty(PropertyName = "bill_batch_code")]
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 票据类型，10财政票据10政府性基金票据30LJ类非税收入收据40业务专用收据
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public String Type { get; set; }
    }

}
