/*
 * Reply model adding three strings to WdBSTABReponse: scarlet batch code, scarlet bill number and
 * creation time. Unlike the E variant it maps no scarlet_random key.
 */
using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate
{
    [Serializable]
    public class BelviVexBSNTABInvoiceWriteOffBySNDoResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "scarlet_bill_batch_code")]
        public string ScarletBillBatchCode { get; set; }

        [JsonProperty(PropertyName = "scarlet_bill_no")]
        public string ScarletBillNo { get; set; }

        [JsonProperty(PropertyName = "create_time")]
        public string CreateTime { get; set; }
    }
}
