using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 出库票据信息
    /// </summary>
    [Serializable]
    public class StockOutInfo : BillInfo
    {
        /// <summary>
        /// 出库日期
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public string Date { get; set; }

        /// <summary>
        /// 具体票据号码起始号
        /// </summary>
        [JsonProperty(PropertyName = "bgn_no")]
        public string BgnNo { get; set; }

        /// <summary>
        /// 具体票据号码终止号
        /// </summary>
        [JsonProperty(PropertyName = "end_no")]
        public string EndNo { get; set; }

        /// <summary>
        /// 具体票据标识
        /// </summary>
        [JsonProperty(PropertyName = "bill_type")]
        public string BillType { get; set; }
    }
}
