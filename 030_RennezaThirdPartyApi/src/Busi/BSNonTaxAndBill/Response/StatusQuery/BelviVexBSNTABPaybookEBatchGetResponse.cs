using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    /// <summary>
    /// 【ePAYBOOK】【用款单状态查询】响应参数
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABPaybookEBatchGetResponse : WdBSTABReponse
    {
        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        /// <summary>
        /// 用款单列表
        /// </summary>
        [JsonProperty(PropertyName = "paybooks")]
        public List<Paybook> Paybooks { get; set; }

        /// <summary>
        /// 用款单
        /// </summary>
        [Serializable]
        public class Paybook
        {
            /// <summary>
            /// 系统流水
            /// </summary>
            [JsonProperty(PropertyName = "serial_number")]
            public string SerialNumber { get; set; }

            /// <summary>
            /// 状态码 未复核:JustCreated已复核:JustReviewed已签署:JustReviewed作废:Annulation已/部分开票:Part_Printed已开票:Printed已认收:Received
            /// </summary>
            [JsonProperty(PropertyName = "status")]
            public string Status { get; set; }

            /// <summary>
            /// 用款单编码
            /// </summary>
            [JsonProperty(PropertyName = "pay_code")]
            public string PayCode { get; set; }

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
            /// 状态编码 0:未复核 1:已复核 2:已作废
            /// </summary>
            [JsonProperty(PropertyName = "state")]
            public string State { get; set; }

            /// <summary>
            /// 创建时间
            /// </summary>
            [JsonProperty(PropertyName = "create_time")]
            public string CreateTime { get; set; }

            /// <summary>
            /// 错误信息
            /// </summary>
            [JsonProperty(PropertyName = "error_msg")]
            public string ErrorMsg { get; set; }
        }
    }
}
