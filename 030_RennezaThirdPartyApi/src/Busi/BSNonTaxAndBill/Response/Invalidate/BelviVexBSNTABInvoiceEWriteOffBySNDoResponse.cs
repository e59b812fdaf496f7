/*
 * Reply model that adds four string fields to WdBSTABReponse: the scarlet batch code, bill number
 * and random value, plus the creation time. Each is bound from its snake_case key.
 */
using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate
{
    [Serializable]
    public class BelviVexBSNTABInvoiceEWriteOffBySNDoResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "scarlet_bill_batch_code")]
        public string ScarletBillBatchCode { get; set; }

        [JsonProperty(PropertyName = "scarlet_bill_no")]
        public string ScarletBillNo { get; set; }

        /// <summary>
        /// Present here but absent from the non-E write-off-by-SN reply.
        /// </summary>
        [JsonProperty(PropertyName = "scarlet_random")]
        public string ScarletRandom { get; set; }

        [JsonProperty(PropertyName = "create_time")]
        public string CreateTime { get; set; }
    }
}
