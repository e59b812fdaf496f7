/*
 * Extends ZyAdvancePaymentRec with three electronic invoice values: an ID, a status and a number,
 * each stored by name through GetString and SetValue.
 */
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model {
    /// <summary>
    /// JsonProperty makes Newtonsoft.Json include each added property when serializing, even under
    /// opt-in member serialization.
    /// </summary>
    public class ZyAdvancePaymentRecModel:ZyAdvancePaymentRec {
        /// <summary>
        /// 视图模型-电子发票ID（His Business的唯一凭据）
        /// </summary>
        [JsonProperty]
        public string EiInvoiceId { get { return GetString( "EiInvoiceId" ); } set { SetValue(value, "EiInvoiceId"); } }
        /// <summary>
        /// 视图模型-电子发票状态（invoice状态）
        /// </summary>
        [JsonProperty]
        public string EiStatus { get { return GetString( "EiStatus" ); } set { SetValue(value, "EiStatus"); } }
        /// <summary>
        /// 视图模型-电子发票号
        /// </summary>
        [JsonProperty]
        public string EiInvoiceNo { get { return GetString( "EiInvoiceNo" ); } set { SetValue(value, "EiInvoiceNo"); } }
    }
}
