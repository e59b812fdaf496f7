using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    /// <summary>
    /// 【PAYBOOK】【确认单查询】响应参数
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABPaybookConfirmGetResponse : WdBSTABReponse
    {
        /// <summary>
        /// 开票日期
        /// </summary>
        [JsonProperty(PropertyName = "confirm_date")]
        public string ConfirmDate { get; set; }

        /// <summary>
        /// 缴款方式 BANK:银行转账; CASH:现金; NETQUICKPAY:支付宝快捷支付; NETQUICK:支付宝普通快捷; NETQUICKBANK:支付宝网联; WECHATNATIVE:微信扫码支付; WECHATAPPLET:小程序支付; POP:pos机刷卡; OTHER:其他; BATCH:批量打印; AUTOPRINT:自动开票(研究所代开模式); AUTOHONEYCOMB:自动开票(蜂巢开票自动打印模式);AUTOTAX:自动开票（税控打印模式）
        /// </summary>
        [JsonProperty(PropertyName = "payment_channel")]
        public string PaymentChannel { get; set; }

        /// <summary>
        /// 收款账户 默认通用收款账户;如果缴款渠道选择“支付宝快捷支付”需要同时传入支付代理银行英文简称获取对应的支付宝收款账户;	 银行:ABC(农业银行)
        /// </summary>
        [JsonProperty(PropertyName = "pay_proxy_bank")]
        public string PayProxyBank { get; set; }

        /// <summary>
        /// 总含税金额 保留小数点后两位
        /// </summary>
        [JsonProperty(PropertyName = "total_amt")]
        public decimal TotalAmt { get; set; }
    }
}
