using RenneZa.ThirdParty.Interface.Pay.Model;


namespace RenneZa.ThirdParty.Interface.Pay.Interface
{
    
    public interface IPayInterface
	{
        /// <summary>
        /// 总查询时长
        /// </summary>
        int QuerySpan { get; set; }

        /// <summary>
        /// 查询次数
        /// </summary>
        int QueryCount { get; set; }

        /// <summary>
        /// QueryResult请求地址
        /// </summary>
        string RequestUrl { get; set; }

        /// <summary>
        /// Arguments are untyped objects. Pay and Refund both return PayResultModel, so only the
        /// method called tells a payment result from a refund.
        /// </summary>
        OrderModel CreateOrder(object createOrder);

        PayResultModel Pay(object pay);

        PayResultModel Refund(object refund);

        /// <summary>
        /// 结果查询
        /// </summary>
        /// <param name="payQuery">缴费查询参数</param>
        /// <returns></returns>
        bool ResultQuery(object payQuery);

    }
}
