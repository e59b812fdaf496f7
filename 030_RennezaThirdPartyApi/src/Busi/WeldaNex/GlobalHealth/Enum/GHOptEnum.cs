/*
 * Maps view-operation codes to enum members through StringValue, with Chinese descriptions. The
 * codes are strings, so the lettered subcodes 4A to 4E can sit alongside plain code 4.
 */
using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Enum
{
    public enum GHOptEnum
    {
        /// <summary>
        /// None is declared first and so has the integer value 0, which makes it the default for
        /// any unset field of this type.
        /// </summary>
        [StringValue(""), Description("空值")]
        None,
        [StringValue("1"), Description("直接浏览居民健康摘要信息")]
        JianKangZhaiYao,
        [StringValue("2"), Description("直接浏览居民建档信息")]
        JianDangXinXi,
        [StringValue("3"), Description("直接浏览居民的基本公共卫生服务相关信息")]
        GongGongWeiSheng,
        [StringValue("4"), Description("直接浏览居民的诊疗信息")]
        YiLiaoFuWu_4,
        [StringValue("4A"), Description("直接浏览实时的检验报告")]
        YiLiaoFuWu_4A,
        [StringValue("4B"), Description("直接浏览居民的门诊就诊")]
        YiLiaoFuWu_4B,
        [StringValue("4C"), Description("直接浏览居民的住院就诊")]
        YiLiaoFuWu_4C,
        [StringValue("4D"), Description("直接浏览居民的检查报告")]
        YiLiaoFuWu_4D,
        [StringValue("4E"), Description("直接浏览居民的检验报告")]
        YiLiaoFuWu_4E,
        [StringValue("5"), Description("直接浏览居民的医保信息")]
        YiLiaoBaoZhang,
    }
}
