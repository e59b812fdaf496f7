/*
 * Lists the medical insurance reimbursement categories, each paired with a two-digit code from
 * "01" to "04".
 */
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums
{
    /// <summary>
    /// 医保类型
    /// </summary>
    public enum MEBCareReimburseEnum
    {
        [Description("公务员报销"), StringValue("01")]
        GongWuYuanBaoXiao,

        [Description("基本医疗报销"), StringValue("02")]
        JiBenYiLiaoBaoXiao,

        [Description("补充报销"), StringValue("03")]
        BuChongBaoXiao,

        /// <summary>
        /// Adding members after this one keeps the existing integer values unchanged.
        /// </summary>
        [Description("其它（可以按需添加）"), StringValue("04")]
        QiTa,
    }
}
