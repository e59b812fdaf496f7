/*
 * Maps a bill stock-out response from JSON using Newtonsoft.Json attributes: a top-level count
 * plus a list of bill entries, each entry describing one bill batch by its date, code, name, batch
 * code, type and start and end numbers.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Domain
{
    /// <summary>
    /// Count and BillNoList are filled independently, and nothing here ties Count to the list
    /// length.
    /// </summary>
    public class BillStockOutRspData
    {
        /// <summary>
        /// 返回个数
        /// </summary>
        [JsonProperty("count")]
        public int Count { get; set; }

        /// <summary>
        /// 单据batchCode列表
        /// </summary>
        [JsonProperty("billNoList")]
        public List<BillStockOutBillNo> BillNoList { get; set; }

        /// <summary>
        /// Start and end numbers are strings, so no numeric range arithmetic happens in this type.
        /// </summary>
        [Serializable]
        public class BillStockOutBillNo
        {
            /// <summary>
            /// 日期
            /// </summary>
            [JsonProperty("date")]
            public string Date { get; set; }

            /// <summary>
            /// 单据id
            /// </summary>
            [JsonProperty("billCode")]
            public string BillCode { get; set; }

            /// <summary>
            /// 单据名称
            /// </summary>
            [JsonProperty("billName")]
            public string BillName { get; set; }

            /// <summary>
            /// 单据batchCode
            /// </summary>
            [JsonProperty("billBatchCode")]
            public string BillBatchCode { get; set; }

            /// <summary>
            /// 起始号
            /// </summary>
            [JsonProperty("billBgnNo")]
            public string BillBgnNo { get; set; }

            /// <summary>
            /// 末尾号
            /// </summary>
            [JsonProperty("billEndNo")]
            public string BillEndNo { get; set; }

            /// <summary>
            /// 单据类别
            /// </summary>
            [JsonProperty("billType")]
            public string BillType { get; set; }
        }

    }
}
