/*
 * Lists the business types a bill can belong to, from inpatient and outpatient to deposits and
 * non-tax receipts. Each member pairs a Chinese label from Description with a two-digit
 * zero-padded code from StringValue, running from "01" to "12".
 */
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums
{
    /// <summary>
    /// 业务类型
    /// </summary>
    public enum MEBBusTypeEnum
    {
        /// <summary>
        /// None is declared first, so it is 0 and is the value of an unassigned field; its code is
        /// the empty string rather than a two-digit one.
        /// </summary>
        [Description("空值"), StringValue("")]
        None,

        [Description("住院"), StringValue("01")]
        ZhuYuan,

        [Description("门诊"), StringValue("02")]
        MenZhen,

        [Description("急诊"), StringValue("03")]
        JiZhen,

        [Description("门特"), StringValue("04")]
        MenTe,

        [Description("体检中心"), StringValue("05")]
        TiJianZhongXin,

        [Description("挂号"), StringValue("06")]
        GuaHao,

        [Description("住院预交金"), StringValue("07")]
        ZhuYuanYuJiaoJin,

        [Description("体检预交金"), StringValue("08")]
        TiJianYuJiaoJin,

        [Description("往来票"), StringValue("09")]
        WangLaiPiao,

        [Description("捐赠票"), StringValue("10")]
        JuanZengPiao,

        [Description("非税通用票"), StringValue("11")]
        FeiSuiTongYongPiao,
        
        [Description("门诊预交金"), StringValue("12")]
        MenZhenYuJiaoJin
    }
}
