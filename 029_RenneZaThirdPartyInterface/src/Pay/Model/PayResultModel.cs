/*
 * Carries the outcome of one payment call as a plain object for Newtonsoft.Json, with no
 * dictionary store behind it.
 */
using RenneZa.Common.Model;

namespace RenneZa.ThirdParty.Interface.Pay.Model
{
    /// <summary>
    /// The empty JsonProperty attributes keep each property's own name as its JSON key.
    /// </summary>
    public class PayResultModel
    {
        /// <summary>
        /// 支付是否成功
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        public bool PaySuccess { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        public string OrderNo { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        public string ErrorInfo { get; set; }
    }
}
