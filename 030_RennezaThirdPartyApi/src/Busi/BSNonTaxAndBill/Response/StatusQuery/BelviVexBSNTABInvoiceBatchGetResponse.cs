/*
 * Maps a JSON reply with a "count" number and a "tickets" array into typed objects, each array
 * element becoming a nested Ticket whose string properties are bound by explicit JsonProperty
 * names. Error and success fields come from the inherited WdBSTABReponse, whose IsError looks only
 * at ErrMsg. Nothing here ties Count to the length of Tickets; the deserializer sets each one
 * separately from its own field.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    [Serializable]
    public class BelviVexBSNTABInvoiceBatchGetResponse : WdBSTABReponse
    {
        /// <summary>
        /// Defaults to 0 when the reply has no "count" field, because an int field starts at zero.
        /// </summary>
        private int _count;
        /// <summary>
        /// Stays null, not an empty list, when "tickets" is absent or null in the reply, so callers
        /// must check it before iterating.
        /// </summary>
        private List<Ticket> _tickets;

        [JsonProperty(PropertyName = "count")]
        public int Count
        {
            get => _count;
            set => _count = value;
        }

        [JsonProperty(PropertyName = "tickets")]
        public List<Ticket> Tickets
        {
            get => _tickets;
            set => _tickets = value;
        }

        public BelviVexBSNTABInvoiceBatchGetResponse() : base()
        {
        }
        
        /// <summary>
        /// Every value, Date and CreateTime included, is kept as a raw string, so no date or number
        /// parsing happens during deserialization and a malformed value cannot throw here.
        /// </summary>
        [Serializable]
        public class Ticket
        {
            private string _serialNumber;
            private string _status;
            private string _date;
            private string _billName;
            private string _billBatchCode;
            /// <summary>
            /// Backs BillNo; its capitalized name differs from the other fields, but it is reached
            /// only through that property.
            /// </summary>
            private string _BillNo;
            private string _random;
            private string _state;
            private string _createTime;
            private string _errorMsg;

            [JsonProperty(PropertyName = "serial_number")]
            public string SerialNumber
            {
                get => _serialNumber;
                set => _serialNumber = value;
            }

            [JsonProperty(PropertyName = "status")]
            public string Status
            {
                get => _status;
                set => _status = value;
            }

            [JsonProperty(PropertyName = "date")]
            public string Date
            {
                get => _date;
                set => _date = value;
            }

            [JsonProperty(PropertyName = "bill_name")]
            public string BillName
            {
                get => _billName;
                set => _billName = value;
            }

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

            [JsonProperty(PropertyName = "random")]
            public string Random
            {
                get => _random;
                set => _random = value;
            }

            [JsonProperty(PropertyName = "state")]
            public string State
            {
                get => _state;
                set => _state = value;
            }

            [JsonProperty(PropertyName = "create_time")]
            public string CreateTime
            {
                get => _createTime;
                set => _createTime = value;
            }

            [JsonProperty(PropertyName = "error_msg")]
            public string ErrorMsg
            {
                get => _errorMsg;
                set => _errorMsg = value;
            }
        }

    }
}
