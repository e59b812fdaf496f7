/*
 * Posts each payment operation's object as data values to a path under RequestUrl and reads a
 * typed value from the response entity, using the same paths and flow as AliPayPlug. Pay pairs the
 * caller's OrderNo with the boolean the service returns. The other three methods return the
 * response entity directly.
 */
using RenneZa.ThirdParty.Interface.Pay.Interface;
using RenneZa.ThirdParty.Interface.Pay.Model;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.Pay.Pulg
{
    public class WeChatPayPlug : IPayInterface
    {
        public string RequestUrl { get; set; }
        public int QuerySpan { get; set; }
        public int QueryCount { get; set; }
 
         public OrderModel CreateOrder(object createOrder)
        {
            return
                ServiceRequestV2.Post(RequestUrl + "/CreateOrder").AddDataValues(createOrder).Request("", true)
                    .ResponseEntity.One<OrderModel>();
        }

        public PayResultModel Pay(object pay)
        {
            // OrderNo is read dynamically, so a missing member fails at run time before the post.
            string orderNo = ((dynamic)pay).OrderNo;

            bool paySuccess =
                ServiceRequestV2.Post(RequestUrl + "/Pay").AddDataValues(pay).Request("", true).ResponseEntity
                    .One<bool>();

            // The order number comes from the input, not from the service response.
            return new PayResultModel()
            {
                OrderNo = orderNo,
                PaySuccess = paySuccess
            };
        }

        public PayResultModel Refund(object refund)
        {

            return
                ServiceRequestV2.Post(RequestUrl + "/Refund").AddDataValues(refund).Request("", true).ResponseEntity
                    .One<PayResultModel>();
        }

        public bool ResultQuery(object payQuery)
        {
            return
                ServiceRequestV2.Post(RequestUrl + "/ResultQuery").AddDataValues(payQuery).Request("", true).ResponseEntity
                    .One<bool>();
        }
    }
}
