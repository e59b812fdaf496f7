using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 汇总票据信息
    /// </summary>
    [Serializable]
    public class RemitGenBillInfo
    {
        /// <summary>
        /// 票据种类编码
        /// </summary>
        [JsonProperty(PropertyName = "bill_code")]
        public string BillCode { get; set; }

        /// <summary>
        /// 票据种类名称
        /// </summary>
        [JsonProperty(PropertyName = "bill_name")]
        public string BillName { get; set; }

        /// <summary>
        /// 票据批次代码
        /// </summary>
        [JsonProperty(PropertyName = "bill_batch_code")]
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 起始号码
        /// </summary>
        [JsonProperty(PropertyName = "bgn_no")]
        public string BgnNo { get; set; }

        /// <summary>
        /// 终止号码
        /// </summary>
        [JsonProperty(PropertyName = "end_no")]
        public string EndNo { get; set; }
    }
}
