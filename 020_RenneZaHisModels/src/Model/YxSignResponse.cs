/*
 * Carries data for an electronic signing exchange. YxSignRequestPdfAreaInfo describes where on a
 * PDF to place a seal by keyword, and YxSignResponse holds the fields returned with the signed
 * result. Both are plain property bags serialized with Json.NET.
 */
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Model
{
    /// <summary>
    /// 签章PDF区域关键字定位信息
    /// </summary>
    public class YxSignRequestPdfAreaInfo
    {
        /// <summary>
        /// Property initializers supply these defaults. When Json.NET populates an instance from
        /// JSON that omits a field, the default stays in place; only Keyword starts as null.
        /// </summary>
        [JsonProperty]
        public string MoveType { get; set; } = "up";

        [JsonProperty]
        public string Keyword { get; set; }

        [JsonProperty]
        public string SearchOrder { get; set; } = "text_first";

        [JsonProperty]
        public int SearchNum { get; set; } = 10;

        [JsonProperty]
        public int LocationPage { get; set; } = 1;

        [JsonProperty]
        public float X { get; set; } = 0;

        [JsonProperty]
        public float Y { get; set; } = 0;

        [JsonProperty]
        public float Scale { get; set; } = 1;
    }

    /// <summary>
    /// 签章 返回
    /// </summary>
    public class YxSignResponse
    {
        /// <summary>
        /// 原始文档内容
        /// </summary>
        [JsonProperty]
        public string OriginData { get; set; }

        [JsonProperty]
        public string OriginType { get; set; }

        [JsonProperty]
        public string RequestJson { get; set; }

        [JsonProperty]
        public string UrId { get; set; }

        [JsonProperty]
        public string UniqueId { get; set; }

        /// <summary>
        /// 是否自动盖章 true标识单位自盖章  false标识医生签名章
        /// </summary>
        [JsonProperty]
        public bool IsSelfSign { get; set; }

        /// <summary>
        /// Stamp, SynStamp, Time and the QR code fields are strings, and no format is checked here.
        /// </summary>
        [JsonProperty]
        public string Stamp { get; set; }

        [JsonProperty]
        public string SynStamp { get; set; }

        [JsonProperty]
        public string Time { get; set; }

        /// <summary>
        /// 唯一时间印章版图片（时间戳）
        /// </summary>
        [JsonProperty]
        public string TimeStampSignData { get; set; }

        [JsonProperty]
        public string AuthSignQRCode { get; set; }

        [JsonProperty]
        public string SelfSignQRCode { get; set; }
    }
}
