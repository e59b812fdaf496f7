using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.ComLib.Enum
{
    /// <summary>
    ///医院登记类型
    ///10:三级特等
    ///11:三级甲等
    ///12:三级乙等
    ///13:三级丙等
    ///21:二级甲等
    ///22:二级乙等
    ///23:二级丙等
    ///30:一级医院
    /// </summary>
    public enum HospitalRegisterEnum
    {
        /// <summary>
        ///三级特等
        /// </summary>
        [Description("三级特等")]
        [StringValue("10")]
        Level3TeDeng,

        /// <summary>
        ///三级甲等
        /// </summary>
        [Description("三级甲等")]
        [StringValue("11")]
        Level3JiaDeng,

        /// <summary>
        ///三级乙等
        /// </summary>
        [Description("三级乙等")]
        [StringValue("12")]
        Level3YiDeng,

        /// <summary>
        ///三级丙等
        /// </summary>
        [Description("三级丙等")]
        [StringValue("13")]
        Level3BingDeng,

        /// <summary>
        ///二级甲等
        /// </summary>
        [Description("二级甲等")]
        [StringValue("21")]
        Level2JiaDeng,

        /// <summary>
        ///二级乙等
        /// </summary>
        [Description("二级乙等")]
        [StringValue("22")]
        Level2YiDeng,

        /// <summary>
        ///二级丙等
        /// </summary>
        [Description("二级丙等")]
        [StringValue("23")]
        Level2BingDeng,

        /// <summary>
        ///一级医院
        /// </summary>
        [Description("一级医院")]
        [StringValue("30")]
        Level1YiYuan
    }
}
