using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain
{
    /// <summary>
    /// 单笔缴款书信息
    /// </summary>
    [Serializable]
    public class SinglePaybook : BatchPaybook
    {
        /// <summary>
        /// 生效日期
        /// </summary>
        [JsonProperty(PropertyName = "effective_date")]
        public string EffectiveDate { get; set; }
    }
}
