/*
 * Holds the reply to an SMS verification-code request. ReturnCode and Status are separate string
 * codes with different value lists in their summaries. For example, success is "00" in ReturnCode
 * but "30" in Status, so each must be compared as text against its own list.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.Model.Third.GzHx.Res
{
    public class SmsCodeResponse
    {
        /// <summary>
        /// 00:成功，X1：纳税人税号不存在，X2：纳税人税号已经被授权，A1：手机验证码不正确！，A2:手机验证码过期！，9999:系统错误
        /// </summary>
        [JsonProperty("returnCode")]
        public string ReturnCode { get; set; }
        /// <summary>
        /// 返回信息，成功或错误描述
        /// </summary>
        [JsonProperty("returnMessage")]
        public string ReturnMessage { get; set; }
        /// <summary>
        /// 10：空，30：成功，40：根据报文对数据库增删改过程失败，50：税号未授权 ，60：验证码发送次数超过限制 ，70：内部错误
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        [JsonProperty("mobile")]
        public string Mobile { get; set; }
    }
}
