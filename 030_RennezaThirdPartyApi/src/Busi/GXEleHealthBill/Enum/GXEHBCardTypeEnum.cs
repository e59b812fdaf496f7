using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum
{
    /// <summary>
    /// 证件类型枚举
    /// 01:居民身份证
    /// 02:居民户口簿
    /// 03:护照
    /// 04:军官证
    /// 05:驾驶证
    /// 06:港澳居民来往内地通行证
    /// 07:台湾居民来往内地通行证
    /// 99:其他法定有效证件
    /// </summary>
    public enum GXEHBCardTypeEnum
    {
        /// <summary>
        /// 居民身份证
        /// </summary>
        [StringValue("01"), Description("居民身份证")]
        ShenFenZheng,
        /// <summary>
        /// 居民户口簿
        /// </summary>
        [StringValue("02"), Description("居民户口簿")]
        HuKouBu,
        /// <summary>
        /// 护照
        /// </summary>
        [StringValue("03"), Description("护照")]
        HuZhao,
        /// <summary>
        /// 军官证
        /// </summary>
        [StringValue("04"), Description("军官证")]
        JunGuanZheng,
        /// <summary>
        /// 驾驶证
        /// </summary>
        [StringValue("05"), Description("驾驶证")]
        JiaShiZheng,
        /// <summary>
        /// 港澳居民来往内地通行证
        /// </summary>
        [StringValue("06"), Description("港澳居民来往内地通行证")]
        GangAoTongXingZheng,
        /// <summary>
        /// 台湾居民来往内地通行证
        /// </summary>
        [StringValue("07"), Description("台湾居民来往内地通行证")]
        TaiWanTongXingZheng,
        /// <summary>
        /// 其他法定有效证件
        /// </summary>
        [StringValue("99"), Description("其他法定有效证件")]
        QITa
    }
}
