/*
 * Holds the identifiers returned for an invoice red reversal. Newtonsoft.Json fills each string
 * property from the JSON key named in its JsonProperty attribute, and a key absent from the reply
 * leaves its property null.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Res
{
    public class BwFastRedResponse
    {
        /// <summary>
        /// 开票红冲流水号
        /// </summary>
        [JsonProperty("redSerialNo")]
        public string RedSerialNo { get; set; }
        /// <summary>
        /// 开票红冲单号
        /// </summary>
        [JsonProperty("redOrderNo")]
        public string RedOrderNo { get; set; }
        /// <summary>
        /// 红字发票通知单编号
        /// </summary>
        [JsonProperty("redInfoApplyNo")]
        public string RedInfoApplyNo { get; set; }
        /// <summary>
        /// 发票确认码
        /// </summary>
        [JsonProperty("redConfirmSerialNo")]
        public string RedConfirmSerialNo { get; set; }
    }
}
