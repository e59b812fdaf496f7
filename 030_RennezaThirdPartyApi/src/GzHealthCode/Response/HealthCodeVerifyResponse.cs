using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.GzHealthCode.Response
{
    /// <summary>
    /// 实名验证响应
    /// </summary>
    public class HealthCodeVerifyResponse : Response
    {
        /// <summary>
        /// 获取或设置 注册电子健康码卡ID
        /// </summary>
        [JsonProperty("ehealth_card_id")]
        public string GzCodeID { get; set; }

        /// <summary>
        /// 获取或设置 电子社保卡序号
        /// </summary>
        [JsonProperty("mindex_id")]
        public string GzCodeIndex { get; set; }

        /// <summary>
        /// 获取或设置 证件类别
        /// </summary>
        [JsonProperty("id_type")]
        public string IdType { get; set; }

        /// <summary>
        /// 获取或设置 验证后返回的个人身份证件
        /// </summary>
        [JsonProperty("id_no")]
        public string IdNumber { get; set; }

        /// <summary>
        /// 获取或设置 验证后返回的个人姓名
        /// </summary>
        [JsonProperty("user_name")]
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置 验证后返回的个人性别
        /// </summary>
        [JsonProperty("user_sex")]
        public string Sex { get; set; }

        /// <summary>
        /// 获取或设置 验证后返回的个人手机号
        /// </summary>
        [JsonProperty("mobile_phone")]
        public string Mobilephone { get; set; }

        /// <summary>
        /// 获取或设置 验证后返回的个人生日
        /// </summary>
        [JsonProperty("birthday")]
        public string Birthday { get; set; }

        /// <summary>
        /// 获取或设置 验证后返回的个人固定电话
        /// </summary>
        [JsonProperty("telephone")]
        public string Telephone { get; set; }

        /// <summary>
        /// 获取或设置 验证后返回的个人住址
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// 获取或设置 验证后返回的个民族
        /// </summary>
        [JsonProperty("nation")]
        public string Nation { get; set; }

        /// <summary>
        /// 获取或设置 验证后返回的个人单位
        /// </summary>
        [JsonProperty("work_unit")]
        public string WorkUnit { get; set; }
        
        /// <summary>
        /// 获取或设置 验证后返回的卡类，1 综合医疗卡，2 批量卡
        /// </summary>
        [JsonProperty("card_type")]
        public string CardType { get; set; }
        
        /// <summary>
        /// 获取或设置 验证后返回的就诊卡号
        /// </summary>
        [JsonProperty("card_no")]
        public string CardNo { get; set; }
        
        /// <summary>
        /// 获取或设置 健康码
        /// </summary>
        public string HealthCode { get; set; }
    }
}
