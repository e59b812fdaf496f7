/*
 * Holds the strings read from the JSON fields "bill_batch_code" and "bill_no", plus the inherited
 * error and success fields; either string stays null when its field is missing from the reply.
 */
using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Stock
{
    [Serializable]
    public class BelviVexBSNTABStockBillnoGetResponse : WdBSTABReponse
    {
        private string _billBatchCode;
        private string _BillNo;

        [JsonProperty(PropertyName = "bill_batch_code")]
        public string BillBatchCode
        {
            get => _billBatchCode;
            set => _billBatchCode = value;
        }

        [JsonProperty(PropertyName = "bill_no")]
        public string BillNo
        {
            get => _BillNo;
            set => _BillNo = value;
        }

        public BelviVexBSNTABStockBillnoGetResponse() : base()
        {

        }
    }
}
