/*
 * Extends the verify response with the auth_status field, so one object carries identity data and
 * status.
 */
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.GzHealthCode.Response
{
    public class HealthCodeVerifyResultResponse : HealthCodeVerifyResponse
    {
        /// <summary>
        /// 授权后返回状态
        /// 当实名验证时，返回验证状态，如0表示验证成功，1表示验证失败
        /// </summary>
        [JsonProperty("auth_status")]
        public string Status { get; set; }
    }
}
