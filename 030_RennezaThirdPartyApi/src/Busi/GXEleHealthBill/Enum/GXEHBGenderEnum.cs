using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum
{
    /// <summary>
    /// 性别代码
    ///1:男
    ///2:女
    ///0:未知
    ///9:未知性别
    /// </summary>
    public enum GXEHBGenderEnum
    {
        /// <summary>
        /// 未知性别
        /// </summary>
        [StringValue("0"), Description("未知性别")]
        None = 0,
        /// <summary>
        /// 男
        /// </summary>
        [StringValue("1"), Description("男")]
        Man,
        /// <summary>
        /// 女
        /// </summary>
        [StringValue("2"), Description("女")]
        Woman,
        /// <summary>
        /// 未知性别
        /// </summary>
        [StringValue("9"), Description("未知性别")]
        Extra
    }
}
