using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.KeDongSmartAudit
{
    /// <summary>
    /// Result code and message of a smart audit reply; "RULE1000" is success.
    /// </summary>
    public partial class KdSmartAuditReponse
    {
        public const string SUCCESS_CODE = "RULE1000";

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        public override bool IsError
        {
            get { return Code != SUCCESS_CODE; }
        }
    }
}
