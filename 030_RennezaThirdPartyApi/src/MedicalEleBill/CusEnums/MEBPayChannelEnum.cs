/*
 * Lists the payment channels a bill can record, each paired with a Chinese label and a two-digit
 * zero-padded code from "01" to "13". These range from card, cash and transfer to the Alipay and
 * WeChat wallets, insurance payment and deposits.
 */
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums
{
    /// <summary>
    /// 支付渠道
    /// </summary>
    public enum MEBPayChannelEnum
    {
        /// <summary>
        /// None is 0, so an unassigned value means no channel, and its code is the empty string.
        /// </summary>
        [Description("空值"), StringValue("")]
        None,

        [Description("POS刷卡"), StringValue("01")]
        POSShuaKa,

        [Description("现金"), StringValue("02")]
        XianJin,

        [Description("转账"), StringValue("03")]
        ZhuanZhang,

        [Description("支付宝"), StringValue("04")]
        ZhiFuBao,

        [Description("微信"), StringValue("05")]
        WeiXin,

        [Description("支票"), StringValue("06")]
        ZhiPiao,

        [Description("卡支付"), StringValue("07")]
        KaZhiFu,

        [Description("银联卡"), StringValue("08")]
        YinLianKa,

        [Description("自助机缴费"), StringValue("09")]
        ZiZhuJiJiaoFei,

        [Description("软POS"), StringValue("10")]
        RuanPOS,

        [Description("医保支付"), StringValue("11")]
        YiBaoZhiFu,

        /// <summary>
        /// This member is labelled as an advance deposit and carries code "12".
        /// </summary>
        [Description("预交金"), StringValue("12")]
        YiJiaoJin,

        [Description("公众平台"), StringValue("13")]
        GongZhongPingTai
    }
}
