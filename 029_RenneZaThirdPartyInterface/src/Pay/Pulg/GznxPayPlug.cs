/*
 * Forwards payment operations to a remote service under RequestUrl, choosing between a regular and
 * an operating-company endpoint from the request object's IsMerchant flag. CreateOrder, Pay and
 * ResultQuery read that flag dynamically and append "/OperatingCompany" to their GZNX path when it
 * is true. Refund posts to the plain /Refund path with no GZNX prefix and no flag check.
 */
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface.Pay.Interface;
using RenneZa.ThirdParty.Interface.Pay.Model;

namespace RenneZa.ThirdParty.Interface.Pay.Pulg
{
    public class GznxPayPlug : IPayInterface
    {
        public string RequestUrl { get; set; }
        public int QuerySpan { get; set; }
        public int QueryCount { get; set; }

        public OrderModel CreateOrder(object createOrder)
        {
            // For example, with RequestUrl "X" and IsMerchant true the post goes to
            // "X/GZNX/CreateOrder/OperatingCompany"; with false it goes to "X/GZNX/CreateOrder".
            bool is_merchant = ((dynamic)createOrder).IsMerchant;
            return
        ServiceRequestV2.Post(RequestUrl + "/GZNX/CreateOrder"+(is_merchant?"/OperatingCompany":"")).AddDataValues(createOrder).Request
            ("", true).ResponseEntity.One<OrderModel>();
        }

        public PayResultModel Pay(object pay)
        {
            // Both members are bound dynamically, so a pay object missing IsMerchant or OrderNo
            // throws before the request is made.
            bool is_merchant = ((dynamic)pay).IsMerchant;

            string orderNo = ((dynamic)pay).OrderNo;
            
            bool paySuccess =
                ServiceRequestV2.Post(RequestUrl + "/GZNX/Pay" + (is_merchant ? "/OperatingCompany" : "")).AddDataValues(pay).Request("", true)
                    .ResponseEntity.One<bool>();

            return new PayResultModel()
            {
                OrderNo = orderNo,
                PaySuccess = paySuccess
            };
        }

        /// <summary>
        /// Unlike the other methods here, this path carries no "/GZNX" segment and ignores
        /// IsMerchant.
        /// </summary>
        public PayResultModel Refund(object refund)
        {
            return
                ServiceRequestV2.Post(RequestUrl + "/Refund").AddDataValues(refund).Request("", true).ResponseEntity
                    .One<PayResultModel>();
        }

        public bool ResultQuery(object payQuery)
        {
            bool is_merchant = ((dynamic)payQuery).IsMerchant;
            return ServiceRequestV2.Post(RequestUrl + "/GZNX/ResultQuery" + (is_merchant ? "/OperatingCompany" : "")).AddDataValues(payQuery).Request("", true).ResponseEntity
                .One<bool>();
        }
    }
}
