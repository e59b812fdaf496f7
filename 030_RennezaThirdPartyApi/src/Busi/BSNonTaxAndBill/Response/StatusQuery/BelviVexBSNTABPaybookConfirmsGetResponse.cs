using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    /// <summary>
    /// 【PAYBOOK】【确认单查询】响应参数
    /// </summary>
    [Serializable]
    public class BelviVexBSNTABPaybookConfirmsGetResponse : WdBSTABReponse
    {
        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        /// <summary>
        /// 确认单列表
        /// </summary>
        [JsonProperty(PropertyName = "confirms")]
        public List<Confirm> Confirms { get; set; }

        /// <summary>
        /// 确认单
        /// </summary>
        [Serializable]
        public class Confirm
        {
            /// <summary>
            /// 用款单编码
            /// </summary>
            [JsonProperty(PropertyName = "pay_code")]
            public string PayCode { get; set; }

            /// <summary>
            /// 开票日期
            /// </summary>
            [JsonProperty(PropertyName = "confirm_date")]
            public string ConfirmDate { get; set; }

            /// <summary>
            /// 缴款方式 银行:BANK; 现金:CASH; 支付宝快捷支付:NETQUICKPAY; 支付宝普通快捷:NETQUICK; 支付宝网联:NETQUICKBANK;微信扫码支付:WECHATNATIVE; 小程序支付:WECHATAPPLET:pos机刷卡:POP; 其他:OTHER; 批量打印:BATCH
            /// </summary>
            [JsonProperty(PropertyName = "payment_channel")]
            public string PaymentChannel { get; set; }

            /// <summary>
            /// ，如果缴款渠道选择“支付宝快捷支付”需要获取对应传支付代理银行;银行:ABC(农业银行) 
            /// </summary>
            [JsonProperty(PropertyName = "pay_proxy_bank")]
            public string PayProxyBank { get; set; }

            /// <summary>
            /// 总含税金额 保留小数点后两位
            /// </summary>
            [JsonProperty(PropertyName = "total_amt")]
            public String TotalAmt { get; set; }
        }
    }
}
