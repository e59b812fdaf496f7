/*
 * Reply model holding the same four string fields as the E write-off-by-SN reply. Binding matches
 * JSON keys by name, so the declaration order here has no effect.
 */
using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate
{
    [Serializable]
    public class BelviVexBSNTABInvoiceWriteOffDoResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "scarlet_bill_batch_code")]
        public string ScarletBillBatchCode { get; set; }

        [JsonProperty(PropertyName = "scarlet_bill_no")]
        public string ScarletBillNo { get; set; }

        [JsonProperty(PropertyName = "create_time")]
        public string CreateTime { get; set; }

        [JsonProperty(PropertyName = "scarlet_random")]
        public string ScarletRandom { get; set; }
    }
}
