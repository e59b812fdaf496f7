/*
 * Binds a bill lookup reply: besides the fields inherited from WdBSTABReponse, the JSON "bills"
 * array becomes a list of BillInfo.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Basic
{
    [Serializable]
    public class BelviVexBSNTABBasicBillsGetResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "bills")]
        public List<BillInfo> BillList { get; set; }
    }
}
