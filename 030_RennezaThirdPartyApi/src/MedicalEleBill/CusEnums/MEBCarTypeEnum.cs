/*
 * Lists the card or document types that can identify a patient, each paired with a four-digit
 * code.
 */
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums
{
    /// <summary>
    /// 卡类型
    /// </summary>
    public enum MEBCarTypeEnum
    {
        /// <summary>
        /// There is no empty member here, so an unassigned value is 0, which is ShenFenZheng with
        /// code "1101".
        /// </summary>
        [Description("身份证号码"), StringValue("1101")]
        ShenFenZheng,

        [Description("社会保障卡号"), StringValue("1102")]
        SheHuiBaoZhangKa,

        [Description("诊疗卡/就诊卡"), StringValue("3101")]
        ZhenLiaoKa,

        [Description("居民户口簿"), StringValue("4101")]
        JuMinHuKouBu,

        [Description("京通卡"), StringValue("5101")]
        JingTongKa
    }
}
