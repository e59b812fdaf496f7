using RenneZa.Common.Model;

namespace RenneZa.ThirdParty.Interface.Pay.Model
{
    /// <summary>
    /// 订单查询模型
    /// </summary>
    public class OrderModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        public string No { get; set; }
        /// <summary>
        /// 订单信息
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        public string Info { get; set; }
    }
}
