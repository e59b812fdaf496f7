/*
 * Receives the reply to an authorization QR-code request. Newtonsoft.Json maps the short keys ewm,
 * nsrsbh, rzid and slzt onto readable names. Per its summary, a Status of "00" means accepted, and
 * other values are kept as uninterpreted strings.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.Model.Third.GzHx.Res
{
    public class AuthQRCodeResponse
    {
        /// <summary>
        /// 金税三期二维码内容
        /// </summary>
        [JsonProperty("ewm")]
        public string QrCode { get; set; }
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        [JsonProperty("nsrsbh")]
        public string TIN { get; set; }
        /// <summary>
        /// 认证id
        /// </summary>
        [JsonProperty("rzid")]
        public string AuthId { get; set; }
        /// <summary>
        /// 受理状态，00=成功
        /// </summary>
        [JsonProperty("slzt")]
        public string Status { get; set; }
    }
}
