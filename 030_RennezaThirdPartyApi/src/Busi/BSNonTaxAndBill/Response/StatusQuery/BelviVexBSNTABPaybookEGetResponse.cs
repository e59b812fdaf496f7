using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    /// <summary>
    /// 【ePAYBOOK】【用款单状态查询】响应参数
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABPaybookEGetResponse : WdBSTABReponse
    {
        /// <summary>
        /// 缴款时间
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public string Date { get; set; }

        /// <summary>
        /// 开票日期
        /// </summary>
        [JsonProperty(PropertyName = "confirm_date")]
        public string ConfirmDate { get; set; }

        /// <summary>
        /// 用款单编码
        /// </summary>
        [JsonProperty(PropertyName = "pay_code")]
        public string PayCode { get; set; }

        /// <summary>
        /// 状态编码 0:未复核 1:已复核 2:已作废
        /// </summary>
        [JsonProperty(PropertyName = "state")]
        public string State { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty(PropertyName = "create_time")]
        public string CreateTime { get; set; }
    }
}
