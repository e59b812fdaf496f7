/*
 * Reply model adding a batch number and two typed lists, paybooks and bill_infos, to
 * WdBSTABReponse. With default Json.NET settings a key missing from the JSON leaves its list null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice
{
    [Serializable]
    public class BelviVexBSNTABPaybookRemitGenerateDoResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "batch_no")]
        public string BatchNo { get; set; }

        [JsonProperty(PropertyName = "paybooks")]
        public List<RemitGenPaybook> Paybooks { get; set; }

        [JsonProperty(PropertyName = "bill_infos")]
        public List<RemitGenBillInfo> BillInfos { get; set; }
    }
}
