/*
 * Binds the JSON of a bill lookup to a flat type extending WdBSTABReponse, with bill name, batch
 * code, number, state and two timestamps, all strings as sent. Unlike the detail response, it has
 * no payer, amount or item fields.
 */
using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    [Serializable]
    public class BelviVexBSNTABInvoiceGetResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "date")] //开票日期
        public string Date { get; set; }

        [JsonProperty(PropertyName = "bill_name")] //票据名称(职工大病医疗互助缴费证)
        public string BillName { get; set; }

        [JsonProperty(PropertyName = "bill_batch_code")] //票据批次编号
        public string BillBatchCode { get; set; }

        [JsonProperty(PropertyName = "bill_no")] //票号
        public string BillNo { get; set; }

        [JsonProperty(PropertyName = "create_time")] // 创建时间
        public string CreateTime { get; set; }

        [JsonProperty(PropertyName = "state")] //票据状态（正常、冲红、作废）
        public string State { get; set; }
    }
}
