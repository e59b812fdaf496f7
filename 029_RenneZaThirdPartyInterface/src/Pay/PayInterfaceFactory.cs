/*
 * Maps a numeric pay type to a new payment plug preset with its gateway address and polling
 * settings; in every preset, QuerySpan times QueryCount comes to 60000.
 */
using RenneZa.ThirdParty.Interface.Pay.Interface;
using RenneZa.ThirdParty.Interface.Pay.Pulg;

namespace RenneZa.ThirdParty.Interface.Pay
{
    public class PayInterfaceFactory
    {
        public static IPayInterface Create(int payType)
        {
            IPayInterface common = null;
            switch (payType)
            {
                case 1010: common = new GznxPayPlug() { RequestUrl = "https://mgz.gzboc.cn/", QuerySpan = 5000, QueryCount = 12 }; break;   //农信
                case 1011: common = new WeChatPayPlug() { RequestUrl = "https://api.mch.weixin.qq.com/", QuerySpan = 10000, QueryCount = 6 }; break;   //微信
                case 1012: common = new AliPayPlug() { RequestUrl = "https://openapi.alipay.com/gateway.do", QuerySpan = 10000, QueryCount = 6 }; break;   //支付宝
                // An unknown pay type leaves common null, so callers must check the result before
                // using it.
                default: break;
            }
            return common;
        }
    }
}
