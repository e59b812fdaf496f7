using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum
{
    /// <summary>
    /// 就诊环节编码类目表
    /// 010101	挂号
    /// 010102	诊断
    /// 010103	取药
    /// 010104	检查
    /// 010105	收费
    /// 010106	开方
    /// 010107	手术
    /// 000000	其他
    /// </summary>
    public enum GXEHBCardSceneEnum
    {
        /// <summary>
        /// 挂号
        /// </summary>
        [StringValue("010101"), Description("挂号")]
        GuaHao,
        /// <summary>
        /// 诊断
        /// </summary>
        [StringValue("010102"), Description("诊断")]
        ZhengDuan,
        /// <summary>
        /// 取药
        /// </summary>
        [StringValue("010103"), Description("取药")]
        QuYao,
        /// <summary>
        /// 检查
        /// </summary>
        [StringValue("010104"), Description("检查")]
        JianCha,
        /// <summary>
        /// 收费
        /// </summary>
        [StringValue("010105"), Description("收费")]
        ShouFei,
        /// <summary>
        /// 开方
        /// </summary>
        [StringValue("010106"), Description("开方")]
        KaiFang,
        /// <summary>
        /// 手术
        /// </summary>
        [StringValue("010107"), Description("手术")]
        ShouShu,
        /// <summary>
        /// 其他
        /// </summary>
        [StringValue("000000"), Description("其他")]
        QiTa
    }
}
