/*
 * Reply model adding string fields to WdBSTABReponse, each bound from the snake_case JSON key
 * named on it. There are scarlet batch code, number and random value, a creation time, and a plain
 * bill batch code and number pair.
 */
using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate
{
    [Serializable]
    public class BelviVexBSNTABInvoiceEInvalidatePaperResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "scarlet_bill_batch_code")]
        public string ScarletBillBatchCode { get; set; }

        [JsonProperty(PropertyName = "scarlet_bill_no")]
        public string ScarletBillNo { get; set; }

        [JsonProperty(PropertyName = "scarlet_random")]
        public string ScarletRandom { get; set; }

        [JsonProperty(PropertyName = "create_time")]
        public string CreateTime { get; set; }

        /// <summary>
        /// Unlike the scarlet_ fields, this pair uses the bare bill_batch_code and bill_no keys.
        /// </summary>
        [JsonProperty(PropertyName = "bill_batch_code")]
        public string BillBatchCode { get; set; }

        [JsonProperty(PropertyName = "bill_no")]
        public string BillNo { get; set; }
    }
}
