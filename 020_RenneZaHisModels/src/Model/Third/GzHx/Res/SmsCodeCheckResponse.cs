/*
 * Holds the return code and message from an SMS code check as plain strings.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.Model.Third.GzHx.Res
{
    public class SmsCodeCheckResponse
    {
        [JsonProperty("returnCode")]
        public string ReturnCode { get; set; }
        [JsonProperty("returnMessage")]
        public string ReturnMessage { get; set; }
    }
}
