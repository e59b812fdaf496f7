/*
 * Forwards each payment operation to a remote service by posting the caller's object as data
 * values to a path appended to RequestUrl, then reading a typed value from the response entity.
 * RequestUrl must be set before any call. Pay is the only method that builds its result locally.
 */
using RenneZa.ThirdParty.Interface.Pay.Interface;
using RenneZa.ThirdParty.Interface.Pay.Model;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.Pay.Pulg
{
    public class AliPayPlug : IPayInterface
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
            // OrderNo is read through dynamic binding, so a pay object without that member throws
            // at run time before any request is sent.
            string orderNo = ((dynamic)pay).OrderNo;

            bool paySuccess =
                ServiceRequestV2.Post(RequestUrl + "/Pay").AddDataValues(pay).Request("", true).ResponseEntity
                    .One<bool>();

            // The service returns only a success flag, so the order number from the input is
            // echoed back alongside it.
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
