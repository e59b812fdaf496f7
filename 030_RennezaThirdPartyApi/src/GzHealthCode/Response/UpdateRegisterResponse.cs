using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.GzHealthCode.Response
{
    /// <summary>
    /// 更新注册信息 
    /// </summary>
    public class UpdateRegisterResponse : Response
    {
        /// <summary>
        /// 获取或设置 电子健康码卡ID
        /// </summary>
        [JsonProperty("ehealth_card_id")]
        public string GzCodeID { get; set; }

        /// <summary>
        /// 获取或设置 电子社保卡序号
        /// </summary>
        [JsonProperty("mindex_id")]
        public string GzCodeIndex { get; set; }

        /// <summary>
        /// 获取或设置 医院本地系统电子健康码唯一编号
        /// </summary>
        [JsonProperty("out_alter_no")]
        public string HisUuid { get; set; }

        /// <summary>
        /// 获取或设置 健康码在平台上的唯一编号
        /// </summary>
        [JsonProperty("alter_no")]
        public string GzUuid { get; set; }
    }
}
