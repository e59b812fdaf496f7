using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.GzHealthCode.Response
{
    /// <summary>
    /// 身份验证 
    /// </summary>
    public class AuthVerifyLinkResponse
    {
        /// <summary>
        /// 获取或设置 身份验证URL
        /// </summary>
        [JsonProperty("ehealth_authurl")]
        public string AuthUrl { get; set; }
    }
}
