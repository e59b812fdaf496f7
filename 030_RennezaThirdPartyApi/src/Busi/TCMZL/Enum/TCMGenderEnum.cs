using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Enum
{
    /// <summary>
    ///性别代码
    ///1:男
    ///2:女
    ///0:未知
    ///9:未知性别
    /// </summary>
    public enum TCMGenderEnum
    {
        /// <summary>
        ///未知性别
        /// </summary>
        [Description("未知性别")]
        [StringValue("0")]
        None,

        /// <summary>
        ///男
        /// </summary>
        [Description("男")]
        [StringValue("1")]
        Man,

        /// <summary>
        ///女
        /// </summary>
        [Description("女")]
        [StringValue("2")]
        Woman,

        /// <summary>
        ///未知性别
        /// </summary>
        [Description("未知性别")]
        [StringValue("9")]
        Extra,
    }
}
