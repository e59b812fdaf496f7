using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Enum
{
    /// <summary>
    ///证件类型
    ///01:居民身份证
    ///02:居民户口簿
    ///03:护照
    ///04:军官证
    ///05:驾驶证
    ///06:港澳居民来往内地通行证
    ///07:台湾居民来往内地通行证
    ///99:其他法定有效证件
    /// </summary>
    public enum TCMCardTypeEnum
    {
        /// <summary>
        ///居民身份证
        /// </summary>
        [StringValue("01")]
        [Description("居民身份证")]
        IdCard,

        /// <summary>
        ///居民户口簿
        /// </summary>
        [Description("居民户口簿")]
        [StringValue("02")]
        HouseholdRegister,

        /// <summary>
        ///护照
        /// </summary>
        [Description("护照")]
        [StringValue("03")]
        Passport,

        /// <summary>
        ///军官证
        /// </summary>
        [Description("军官证")]
        [StringValue("04")]
        MilitaryID,

        /// <summary>
        ///驾驶证
        /// </summary>
        [Description("驾驶证")]
        [StringValue("05")]
        DrivingLicence,

        /// <summary>
        ///港澳居民来往内地通行证
        /// </summary>
        [Description("港澳居民来往内地通行证")]
        [StringValue("06")]
        HMPassport,

        /// <summary>
        ///台湾居民来往内地通行证
        /// </summary>
        [Description("台湾居民来往内地通行证")]
        [StringValue("07")]
        TWPassport,

        /// <summary>
        ///其他法定有效证件
        /// </summary>
        [Description("其他法定有效证件")]
        [StringValue("99")]
        Extra
    }
}
