/*
 * Common base for DIP responses: Json.NET maps CODE, MESSAGE, DATA and FAILDATA onto properties,
 * each subclass sets the DATA type, and the error flag comes from CODE.
 */
namespace RenneZa.ThirdParty.Api.Busi.DIP
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    
    [Serializable]
    public abstract class WdDIPResponse<T> : WdResponse
    {
        public abstract void AnalysisData();

        [JsonProperty("CODE")]
        public short Code { get; set; }
        [JsonProperty("MESSAGE")]
        public string Message { get; set; }
        [JsonProperty("DATA")]
        public T Data { get; set; }

        [JsonProperty("FAILDATA")]
        public object FailData { get; set; }

        public override bool IsError
        {
            get
            {
                // Only 200 counts as success; a reply without CODE leaves it at 0 and so reports
                // an error.
                return Code != 200;
            }
        }
    }
}
