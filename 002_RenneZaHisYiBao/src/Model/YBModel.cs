/*
 * Plain data models used with Newtonsoft.Json. OnlineEncryCard binds each string property to an
 * explicit JSON key through JsonProperty, so its serialized form uses those keys and not the C#
 * names. YBChronicDisease holds a code, a name and a filing period whose end date may be null.
 */
using System;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 联网读卡对应model
    /// </summary>
    public class OnlineEncryCard
    {
        /// <summary>
        /// Every JsonProperty key here except BussinessType differs from its property name.
        /// Renaming a property leaves the JSON key unchanged, but editing an attribute string
        /// changes the wire format.
        /// </summary>
        [JsonProperty("keyword")]
        public string Keyword { get; set; }
        [JsonProperty("aab301")]
        public string AreaCode { get; set; }
        [JsonProperty("typemode")]
        public string BusType { get; set; }
        [JsonProperty("aac002")]
        public string IdCardNo { get; set; }
        [JsonProperty("aaz500")]
        public string CardNo { get; set; }
        [JsonProperty("aae013")]
        public string Remark { get; set; }
        [JsonProperty("zdbm")]
        public string Termcode { get; set; }
        [JsonProperty("ylid")]
        public string RegionCode { get; set; }
        [JsonProperty("aae701")]
        public string HospitalYbCode { get; set; }
        /// <summary>
        /// Here the JSON key matches the property name exactly.
        /// </summary>
        [JsonProperty("BussinessType")]
        public string BussinessType { get; set; }
        /// <summary>
        /// StartRow and EndRow are strings, so a row range is written as JSON strings and not as
        /// numbers.
        /// </summary>
        [JsonProperty("startrow")]
        public string StartRow { get; set; }
        [JsonProperty("endrow")]
        public string EndRow { get; set; }
    }
    /// <summary>
    /// 达标认定慢性病信息
    /// </summary>
    public class YBChronicDisease
    {
        /// <summary>
        /// 慢性病代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 慢性病名称 
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 备案开始时间 
        /// </summary>
        public DateTime Begndate { get; set; }
        /// <summary>
        /// 备案截至时间  空：未截至或没有
        /// </summary>
        public DateTime? Enddate { get; set; }
    }

}
