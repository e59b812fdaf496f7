using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Enum
{
    /// <summary>
    ///婚姻状况代码
    /// 10：未婚
    /// 20：已婚
    /// 21：初婚
    /// 22：再婚
    /// 23：复婚
    /// 30：丧偶
    /// 40：离婚
    /// 90：未说明婚姻状况
    /// </summary>
    public enum TCMMarriageEnum
    {
        /// <summary>
        ///未婚
        /// </summary>
        [Description("未婚")]
        [StringValue("10")]
        UnMarried,

        /// <summary>
        ///已婚
        /// </summary>
        [Description("已婚")]
        [StringValue("20")]
        Married,

        /// <summary>
        ///初婚
        /// </summary>
        [Description("初婚")]
        [StringValue("21")]
        FirstMarried,

        /// <summary>
        ///再婚
        /// </summary>
        [Description("再婚")]
        [StringValue("22")]
        Remarry,

        /// <summary>
        ///复婚
        /// </summary>
        [Description("复婚")]
        [StringValue("23")]
        ResumeMarry,

        /// <summary>
        ///丧偶
        /// </summary>
        [Description("丧偶")]
        [StringValue("30")]
        Widowed,

        /// <summary>
        ///离婚
        /// </summary>
        [Description("离婚")]
        [StringValue("40")]
        Divorce,

        /// <summary>
        ///未说明婚姻状况
        /// </summary>
        [Description("未说明婚姻状况")]
        [StringValue("90")]
        Extra
    }
}
