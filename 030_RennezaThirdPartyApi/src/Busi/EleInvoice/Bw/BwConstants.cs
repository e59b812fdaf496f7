using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Busi.EleInvoice.Bw
{
    /// <summary>
    /// Method names of the invoice service calls.
    /// </summary>
    public static class EleicinvoiceActionType
    {
        public const string Invoicing = "invoice.issue";
        public const string InvoicingCancel = "invoice.cancel";
        public const string Query = "invoice.query";
    }

    /// <summary>
    /// Invoice states in a query reply's "status".
    /// </summary>
    public static class EleicinvoiceStatus
    {
        /// <summary>
        /// Issued (or cancelled) completely.
        /// </summary>
        public const string Success = "1";

        /// <summary>
        /// Still being processed by the service.
        /// </summary>
        public const string Waiting = "0";
    }

    /// <summary>
    /// The "datas" of the login reply.
    /// </summary>
    public class BwLoginTokenResponse
    {
        [JsonProperty("access_token")]
        public string Token { get; set; }

        /// <summary>
        /// Seconds the token stays valid.
        /// </summary>
        [JsonProperty("expires_in")]
        public int Expires { get; set; }
    }
}
