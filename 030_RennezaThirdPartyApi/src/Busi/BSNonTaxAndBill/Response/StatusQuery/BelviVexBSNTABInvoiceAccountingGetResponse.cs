/*
 * Holds one string read from the JSON field "result_state", alongside the error and success fields
 * inherited from WdBSTABReponse.
 */
using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    [Serializable]
    public class BelviVexBSNTABInvoiceAccountingGetResponse : WdBSTABReponse
    {
        private string _resultState;
        [JsonProperty(PropertyName = "result_state")]
        public string ResultState
        {
            get => _resultState;
            set => _resultState = value;
        }

        public BelviVexBSNTABInvoiceAccountingGetResponse() : base()
        {
        }
    }
}
