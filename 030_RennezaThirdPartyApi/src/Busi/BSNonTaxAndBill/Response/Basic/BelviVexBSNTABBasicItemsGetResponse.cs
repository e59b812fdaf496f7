/*
 * Binds the JSON "items" array as raw JObject entries, so item fields are read by key rather than
 * typed properties.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Basic
{
    [Serializable]
    public class BelviVexBSNTABBasicItemsGetResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "items")]
        public List<JObject> ItemList { get; set; }
    }
}
