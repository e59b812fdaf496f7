/*
 * Lists the channels a notice can be sent through, mobile phone "1201" or e-mail "1202", so an
 * unassigned value is MobilePhone.
 */
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums
{
    /// <summary>
    /// 通知类型
    /// </summary>
    public enum MEBNotifyTypeEnum
    {
        [Description("移动电话"), StringValue("1201")]
        MobilePhone,

        [Description("电子邮件"), StringValue("1202")]
        EMail
    }
}
