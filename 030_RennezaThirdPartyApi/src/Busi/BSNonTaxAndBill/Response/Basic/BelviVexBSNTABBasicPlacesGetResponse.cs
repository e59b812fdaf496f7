/*
 * Binds the JSON "places" array as raw JObject entries, so place fields are read by key, not typed
 * properties.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Basic
{
    [Serializable]
    public class BelviVexBSNTABBasicPlacesGetResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "places")]
        public List<JObject> PlaceList { get; set; }
    }
}
