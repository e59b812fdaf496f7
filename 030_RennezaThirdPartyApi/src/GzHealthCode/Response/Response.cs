using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.GzHealthCode.Response
{
    /// <summary>
    /// 调用统一平台接口统一响应
    /// </summary>
    public class Response
    {
        /// <summary>
        /// 获取或设置 响应代码
        /// </summary>
        [JsonProperty("respCode")]
        public string Code { get; set; }

        /// <summary>
        /// 获取或设置 响应消息
        /// </summary>
        [JsonProperty("respMsg")]
        public string Message { get; set; }
    }
}
