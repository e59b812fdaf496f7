/*
 * Holds the report service's JSON reply, with Data carrying the report URL that is returned to
 * callers.
 */
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Interface.JWSys
{
    class JWSysResponse
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("msg")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public string Data { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }
    }
}
