/*
 * Lists the 56 ethnic groups as enum members numbered 1 through 56, each carrying its Chinese name
 * in a Description attribute. Unlike the other code enums beside it, it has no StringValue
 * attribute, so a member's integer value is the only code it carries.
 */
using System;
using System.ComponentModel;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Enum
{
    /// <summary>
    /// No member has the value 0. A default(GXEHBNationEnum), an unassigned field of this type, or
    /// a cast of 0 therefore gives an unnamed value, and Enum.IsDefined reports it as undefined.
    /// </summary>
    public enum GXEHBNationEnum
    {
        /// <summary>
        /// Every number is given explicitly, so inserting or reordering members never shifts the
        /// codes of the others. A new member needs its own unused number, because a repeated number
        /// would make two names share one value.
        /// </summary>
        [Description("汉族")]
        HanZu = 1,

        [Description("蒙古族")]
        MengGuZu=2,

        [Description("回族")]
        HuiZu=3,

        [Description("藏族")]
        ZangZu=4,

        [Description("维吾尔族")]
        WeiWuErZu=5,

        [Description("苗族")]
        MiaoZu=6,

        [Description("彝族")]
        YiZu=7,

        [Description("壮族")]
        ZhuangZu=8,

        [Description("布依族")]
        BuYiZu=9,

        [Description("朝鲜族")]
        ChaoXianZu=10,

        [Description("满族")]
        ManZu=11,

        [Description("侗族")]
        DongZu=12,

        [Description("瑶族")]
        YaoZu=13,

        [Description("白族")]
        BaiZu=14,

        [Description("土家族")]
        TuJiaZu=15,

        [Description("哈尼族")]
        HaNiZu=16,

        [Description("哈萨克族")]
        HaSaKeZu=17,

        [Description("傣族")]
        DaiZu=18,

        [Description("黎族")]
        LiZu=19,

        [Description("傈僳族")]
        LiSuZu=20,

        [Description("佤族")]
        WaZu=21,

        [Description("畲族")]
        SheZu=22,

        [Description("高山族")]
        GaoShanZu=23,

        [Description("拉祜族")]
        LaHuZu=24,

        [Description("水族")]
        ShuiZu=25,

        [Description("东乡族")]
        DongXiangZu=26,

        [Description("纳西族")]
        NaXiZu=27,

        [Description("景颇族")]
        JingPoZu=28,

        [Description("柯尔克孜族")]
        KeErKeZiZu=29,

        [Description("土族")]
        TuZu=30,

        [Description("达斡尔族")]
        DaWoErZu=31,

        [Description("仫佬族")]
        MuLaoZu=32,

        [Description("羌族")]
        QiangZu=33,
        
        [Description("布朗族")]
        BuLangZu=34,
        
        [Description("撒拉族")]
        SaLaZu=35,
        
        [Description("毛难族")]
        MaoNanZu=36,
        
        [Description("仡佬族")]
        GeLaoZu=37,
        
        [Description("锡伯族")]
        XiBoZu=38,
        
        [Description("阿昌族")]
        AChang=39,
        
        [Description("普米族")]
        PuMiZu=40,
        
        [Description("塔吉克族")]
        TaJiKeZu=41,
        
        [Description("怒族")]
        NuZu=42,
        
        [Description("乌孜别克族")]
        WuZiBieKeZu=43,
        
        [Description("俄罗斯族")]
        ELuoSiZu =44,
        
        [Description("鄂温克族")]
        EWenKeZu=45,
        
        [Description("德昂族")]
        DeAngZu=46,
        
        [Description("保安族")]
        BaoAnZu=47,
        
        [Description("裕固族")]
        YuGuZu =48,
        
        [Description("京族")]
        JingZu =49,
        
        [Description("塔塔尔族")]
        TaTaErZu =50,
        
        [Description("独龙族")]
        DuLongZu=51,
        
        [Description("鄂伦春族")]
        ELunChunZu=52,
        
        [Description("赫哲族")]
        HeZheZu=53,
        
        [Description("门巴族")]
        MenBaZu=54,
        
        [Description("珞巴族")]
        LuoBaZu=55,
        
        /// <summary>
        /// The values run without gaps from 1 to 56, so any integer outside that range matches no
        /// member.
        /// </summary>
        [Description("基诺族")]
        JiNuoZu=56,
    }
}
