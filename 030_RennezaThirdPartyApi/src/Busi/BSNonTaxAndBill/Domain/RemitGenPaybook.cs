using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 汇总缴款书信息
    /// </summary>
    [Serializable]
    public class RemitGenPaybook
    {
        /// <summary>
        /// 缴款书编号
        /// </summary>
        [JsonProperty(PropertyName = "pay_code")]
        public string PayCode { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        [JsonProperty(PropertyName = "total_amt")]
        public decimal TotalAmt { get; set; }
    }
}
