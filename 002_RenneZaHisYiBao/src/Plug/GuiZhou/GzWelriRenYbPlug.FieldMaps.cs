using System.Collections.Generic;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Runs once per AppDomain, on first use of any static member or first instance, and other
        /// threads wait until it finishes. C# runs every static field initializer in this file
        /// first, in textual order, so ID, the default hisCode and all lookup tables already exist
        /// when this body starts. The tables use collection initializers, which call Add. A
        /// repeated key throws ArgumentException, and that includes two different string-table ids
        /// that resolve to the same text. Values may repeat freely, and several labels and inner
        /// tables already share entries. An exception here or in any initializer surfaces as
        /// TypeInitializationException, and the type stays unusable until the process restarts.
        /// </summary>
        static GzWelriRenYbPlug()
        {
            // The parameter is read only once per process, so a later change to the system setting
            // takes effect after a restart. This assignment replaces the field initializer's
            // value, which is why the blank check below must follow it.
            hisCode = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100114, "", false);
            // String == is an ordinal, case-sensitive comparison and returns false for null. Only
            // an exact match with the looked-up text sets the flag. A null, empty or differently
            // padded setting leaves isNonlocal false.
            isNonlocal = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100166, "", false) == StringTable.StringLookup.Lookup(804);
            // Catches null, empty and whitespace-only results alike. Without this check, a blank
            // setting would replace the default with a blank hospital code.
            if (string.IsNullOrWhiteSpace(hisCode))
            {
                // Must stay the same lookup as the hisCode initializer, because that initializer's
                // value has already been replaced by the time this runs.
                hisCode = StringTable.StringLookup.Lookup(295048);
            }
            // Runs last, so the settings above are in place before the logger is registered. ID
            // here resolves to this class's own hiding field, which its initializer has already
            // set to 5202. log4net returns the same logger instance for the same name, so other
            // code asking for that name shares it.
            YBLogger.RegisterLog(ID, log4net.LogManager.GetLogger(StringTable.StringLookup.Lookup(254458)));
        }

        /// <summary>
        /// In .NET custom formats HH is the 24-hour clock with no AM/PM marker, so 3 p.m. is
        /// written as 15, not 03. ':' is the culture's time separator, so the literal colon is
        /// guaranteed only when formatting with the invariant culture or a culture that uses ':'.
        /// As a writable static, any assignment changes the format for every later caller.
        /// </summary>
        public static string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Here '-' is a literal separator, so unlike the colon in DateTimeFormat it does not vary
        /// with culture. MM is the month, while mm would be minutes. A single-digit month or day is
        /// zero-padded, so month 3 becomes "03".
        /// </summary>
        public static string DateFormat = "yyyy-MM-dd";

        /// <summary>
        /// This is only a starting value. The static constructor overwrites it from system settings
        /// and re-applies this same lookup when the setting is blank, so a new default must be
        /// changed in both places.
        /// </summary>
        public static string hisCode = StringTable.StringLookup.Lookup(295048);
        /// <summary>
        /// The final value comes from the static constructor. This false remains only as the
        /// starting value before that comparison runs.
        /// </summary>
        public static bool isNonlocal = false;

        /// <summary>
        /// The new modifier hides the base class's ID rather than overriding it. Code in this class
        /// sees 5202, while code that reads ID through YBBase sees the base member. The logger is
        /// registered under this value once, during type initialization, so assigning ID later does
        /// not move that registration.
        /// </summary>
        public static new int ID = 5202;

#if false // repeat: inputFormat is built from GzWelriRenYbPlug.cs
        public static string inputFormat = "2";
#endif
        #region 数据项目转换字典

        /// <summary>
        /// 显示标注映射
        /// </summary>
        public static Dictionary<string, string> ShowFieldMap = new Dictionary<string, string>
        {
            {StringTable.StringLookup.Lookup(294254),StringTable.StringLookup.Lookup(295210)},{StringTable.StringLookup.Lookup(295222),StringTable.StringLookup.Lookup(295246)},
            {StringTable.StringLookup.Lookup(294926),StringTable.StringLookup.Lookup(295262)},{StringTable.StringLookup.Lookup(295282),StringTable.StringLookup.Lookup(295306)},
            {StringTable.StringLookup.Lookup(295326),StringTable.StringLookup.Lookup(295350)},{StringTable.StringLookup.Lookup(294302),StringTable.StringLookup.Lookup(206500)},
            {StringTable.StringLookup.Lookup(295362),StringTable.StringLookup.Lookup(213002)},{StringTable.StringLookup.Lookup(294278),StringTable.StringLookup.Lookup(295386)},
            {StringTable.StringLookup.Lookup(295398),StringTable.StringLookup.Lookup(213018)},{StringTable.StringLookup.Lookup(295422),StringTable.StringLookup.Lookup(295446)},
            {StringTable.StringLookup.Lookup(295458),StringTable.StringLookup.Lookup(295482)},{StringTable.StringLookup.Lookup(295494),StringTable.StringLookup.Lookup(213172)},
            {StringTable.StringLookup.Lookup(295518),StringTable.StringLookup.Lookup(295542)},{StringTable.StringLookup.Lookup(294494),StringTable.StringLookup.Lookup(278276)},
            {StringTable.StringLookup.Lookup(294326),StringTable.StringLookup.Lookup(295554)},{StringTable.StringLookup.Lookup(294854),StringTable.StringLookup.Lookup(295568)},
            {StringTable.StringLookup.Lookup(294878),StringTable.StringLookup.Lookup(295588)},{StringTable.StringLookup.Lookup(295608),StringTable.StringLookup.Lookup(295632)},
            {StringTable.StringLookup.Lookup(295644),StringTable.StringLookup.Lookup(295668)},{StringTable.StringLookup.Lookup(295684),StringTable.StringLookup.Lookup(206396)},
            {StringTable.StringLookup.Lookup(295708),StringTable.StringLookup.Lookup(295732)},{StringTable.StringLookup.Lookup(295740),StringTable.StringLookup.Lookup(295764)},
            {StringTable.StringLookup.Lookup(295772),StringTable.StringLookup.Lookup(295796)},{StringTable.StringLookup.Lookup(295812),StringTable.StringLookup.Lookup(295836)},
            {StringTable.StringLookup.Lookup(295850),StringTable.StringLookup.Lookup(295874)},{StringTable.StringLookup.Lookup(295888),StringTable.StringLookup.Lookup(295912)},
            {StringTable.StringLookup.Lookup(295930),StringTable.StringLookup.Lookup(295954)},{StringTable.StringLookup.Lookup(295974),StringTable.StringLookup.Lookup(295990)},
            {StringTable.StringLookup.Lookup(296002),StringTable.StringLookup.Lookup(296018)},{StringTable.StringLookup.Lookup(296028),StringTable.StringLookup.Lookup(296044)},
            {StringTable.StringLookup.Lookup(296056),StringTable.StringLookup.Lookup(213480)},{StringTable.StringLookup.Lookup(296072),StringTable.StringLookup.Lookup(213184)},
            {StringTable.StringLookup.Lookup(296088),StringTable.StringLookup.Lookup(213196)},{StringTable.StringLookup.Lookup(296104),StringTable.StringLookup.Lookup(296120)},
            {StringTable.StringLookup.Lookup(296134),StringTable.StringLookup.Lookup(296150)},{StringTable.StringLookup.Lookup(296166),StringTable.StringLookup.Lookup(296182)},
            {StringTable.StringLookup.Lookup(296194),StringTable.StringLookup.Lookup(296210)},{StringTable.StringLookup.Lookup(296226),StringTable.StringLookup.Lookup(296250)},
            {StringTable.StringLookup.Lookup(296266),StringTable.StringLookup.Lookup(296282)},{StringTable.StringLookup.Lookup(289674),StringTable.StringLookup.Lookup(296298)},
            {StringTable.StringLookup.Lookup(296318),StringTable.StringLookup.Lookup(296350)},{StringTable.StringLookup.Lookup(296364),StringTable.StringLookup.Lookup(296388)},
            {StringTable.StringLookup.Lookup(294230),StringTable.StringLookup.Lookup(296418)},{StringTable.StringLookup.Lookup(294374),StringTable.StringLookup.Lookup(296430)},
            {StringTable.StringLookup.Lookup(294422),StringTable.StringLookup.Lookup(296442)},{StringTable.StringLookup.Lookup(294350),StringTable.StringLookup.Lookup(199206)},
            {StringTable.StringLookup.Lookup(294398),StringTable.StringLookup.Lookup(246140)},{StringTable.StringLookup.Lookup(294734),StringTable.StringLookup.Lookup(296462)},
            {StringTable.StringLookup.Lookup(294758),StringTable.StringLookup.Lookup(296476)},{StringTable.StringLookup.Lookup(294686),StringTable.StringLookup.Lookup(296488)},
            {StringTable.StringLookup.Lookup(294710),StringTable.StringLookup.Lookup(243876)},{StringTable.StringLookup.Lookup(294446),StringTable.StringLookup.Lookup(296500)},
            {StringTable.StringLookup.Lookup(294470),StringTable.StringLookup.Lookup(296524)},{StringTable.StringLookup.Lookup(294518),StringTable.StringLookup.Lookup(296548)},
            {StringTable.StringLookup.Lookup(294542),StringTable.StringLookup.Lookup(296564)},{StringTable.StringLookup.Lookup(294566),StringTable.StringLookup.Lookup(296590)},
            {StringTable.StringLookup.Lookup(294590),StringTable.StringLookup.Lookup(296610)},{StringTable.StringLookup.Lookup(294782),StringTable.StringLookup.Lookup(296626)},
            {StringTable.StringLookup.Lookup(294614),StringTable.StringLookup.Lookup(296652)},{StringTable.StringLookup.Lookup(294638),StringTable.StringLookup.Lookup(296676)},
            {StringTable.StringLookup.Lookup(296692),StringTable.StringLookup.Lookup(296716)},{StringTable.StringLookup.Lookup(296734),StringTable.StringLookup.Lookup(296758)},
            {StringTable.StringLookup.Lookup(296774),StringTable.StringLookup.Lookup(296798)},{StringTable.StringLookup.Lookup(296814),StringTable.StringLookup.Lookup(296838)},
            {StringTable.StringLookup.Lookup(296858),StringTable.StringLookup.Lookup(296882)},{StringTable.StringLookup.Lookup(296906),StringTable.StringLookup.Lookup(296930)},
            {StringTable.StringLookup.Lookup(294806),StringTable.StringLookup.Lookup(206686)},{StringTable.StringLookup.Lookup(294830),StringTable.StringLookup.Lookup(206660)},
            {StringTable.StringLookup.Lookup(296950),StringTable.StringLookup.Lookup(296974)},{StringTable.StringLookup.Lookup(296994),StringTable.StringLookup.Lookup(213968)},
            {StringTable.StringLookup.Lookup(297018),StringTable.StringLookup.Lookup(297042)},{StringTable.StringLookup.Lookup(297054),StringTable.StringLookup.Lookup(297078)},
            {StringTable.StringLookup.Lookup(297098),StringTable.StringLookup.Lookup(297122)},{StringTable.StringLookup.Lookup(297144),StringTable.StringLookup.Lookup(297168)},
            {StringTable.StringLookup.Lookup(297190),StringTable.StringLookup.Lookup(297214)},{StringTable.StringLookup.Lookup(297248),StringTable.StringLookup.Lookup(297272)},
            {StringTable.StringLookup.Lookup(297300),StringTable.StringLookup.Lookup(297324)},{StringTable.StringLookup.Lookup(297346),StringTable.StringLookup.Lookup(214402)},
            {StringTable.StringLookup.Lookup(297370),StringTable.StringLookup.Lookup(297394)},{StringTable.StringLookup.Lookup(297416),StringTable.StringLookup.Lookup(297440)},
            {StringTable.StringLookup.Lookup(297466),StringTable.StringLookup.Lookup(297490)},{StringTable.StringLookup.Lookup(297524),StringTable.StringLookup.Lookup(297548)},
            {StringTable.StringLookup.Lookup(297574),StringTable.StringLookup.Lookup(297598)},{StringTable.StringLookup.Lookup(294902),StringTable.StringLookup.Lookup(297614)},
            {StringTable.StringLookup.Lookup(297630),StringTable.StringLookup.Lookup(297654)},{StringTable.StringLookup.Lookup(297668),StringTable.StringLookup.Lookup(297692)},
            {StringTable.StringLookup.Lookup(297706),StringTable.StringLookup.Lookup(247498)},{StringTable.StringLookup.Lookup(297722),StringTable.StringLookup.Lookup(297738)},
            {StringTable.StringLookup.Lookup(297758),StringTable.StringLookup.Lookup(199206)},{StringTable.StringLookup.Lookup(297774),StringTable.StringLookup.Lookup(207008)},
            {StringTable.StringLookup.Lookup(297790),StringTable.StringLookup.Lookup(198416)},{StringTable.StringLookup.Lookup(297806),StringTable.StringLookup.Lookup(297822)},
            {StringTable.StringLookup.Lookup(297838),StringTable.StringLookup.Lookup(243848)},{StringTable.StringLookup.Lookup(297854),StringTable.StringLookup.Lookup(297870)},
            {StringTable.StringLookup.Lookup(297888),StringTable.StringLookup.Lookup(297904)},{StringTable.StringLookup.Lookup(297928),StringTable.StringLookup.Lookup(297944)},
            {StringTable.StringLookup.Lookup(297964),StringTable.StringLookup.Lookup(297980)},{StringTable.StringLookup.Lookup(298002),StringTable.StringLookup.Lookup(213108)},
            {StringTable.StringLookup.Lookup(298018),StringTable.StringLookup.Lookup(206686)},{StringTable.StringLookup.Lookup(298034),StringTable.StringLookup.Lookup(206660)},
            {StringTable.StringLookup.Lookup(298050),StringTable.StringLookup.Lookup(213968)},{StringTable.StringLookup.Lookup(298066),StringTable.StringLookup.Lookup(297042)}
        };

        /// <summary>
        /// 数值转换字典
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> FieldValueMap =
            new Dictionary<string, Dictionary<string, string>>
            {
                {
                    StringTable.StringLookup.Lookup(295362), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(128232)},{StringTable.StringLookup.Lookup(125596),StringTable.StringLookup.Lookup(128226)},
                        {StringTable.StringLookup.Lookup(125178),StringTable.StringLookup.Lookup(125316)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(295222), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(126848),StringTable.StringLookup.Lookup(126856)},{StringTable.StringLookup.Lookup(127198),StringTable.StringLookup.Lookup(298082)},
                        {StringTable.StringLookup.Lookup(128852),StringTable.StringLookup.Lookup(298098)},{StringTable.StringLookup.Lookup(128884),StringTable.StringLookup.Lookup(298106)},
                        {StringTable.StringLookup.Lookup(128328),StringTable.StringLookup.Lookup(126872)},{StringTable.StringLookup.Lookup(128356),StringTable.StringLookup.Lookup(143294)},
                        {StringTable.StringLookup.Lookup(128386),StringTable.StringLookup.Lookup(298122)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(298138), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(170888),StringTable.StringLookup.Lookup(298154)},{StringTable.StringLookup.Lookup(130896),StringTable.StringLookup.Lookup(298170)},
                        {StringTable.StringLookup.Lookup(298184),StringTable.StringLookup.Lookup(298194)},{StringTable.StringLookup.Lookup(130988),StringTable.StringLookup.Lookup(298206)},
                        {StringTable.StringLookup.Lookup(298220),StringTable.StringLookup.Lookup(298230)},{StringTable.StringLookup.Lookup(298242),StringTable.StringLookup.Lookup(298252)},
                        {StringTable.StringLookup.Lookup(298264),StringTable.StringLookup.Lookup(298274)},{StringTable.StringLookup.Lookup(131122),StringTable.StringLookup.Lookup(298286)},
                        {StringTable.StringLookup.Lookup(298298),StringTable.StringLookup.Lookup(298308)},{StringTable.StringLookup.Lookup(133338),StringTable.StringLookup.Lookup(298324)},
                        {StringTable.StringLookup.Lookup(133380),StringTable.StringLookup.Lookup(298350)},{StringTable.StringLookup.Lookup(131186),StringTable.StringLookup.Lookup(131196)},
                        {StringTable.StringLookup.Lookup(133638),StringTable.StringLookup.Lookup(298364)},{StringTable.StringLookup.Lookup(131248),StringTable.StringLookup.Lookup(298382)},
                        {StringTable.StringLookup.Lookup(298394),StringTable.StringLookup.Lookup(298404)},{StringTable.StringLookup.Lookup(131300),StringTable.StringLookup.Lookup(283720)},
                        {StringTable.StringLookup.Lookup(172642),StringTable.StringLookup.Lookup(298420)},{StringTable.StringLookup.Lookup(131152),StringTable.StringLookup.Lookup(298436)},
                        {StringTable.StringLookup.Lookup(131330),StringTable.StringLookup.Lookup(298448)},{StringTable.StringLookup.Lookup(131278),StringTable.StringLookup.Lookup(131288)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(298460), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(128328),StringTable.StringLookup.Lookup(170464)},{StringTable.StringLookup.Lookup(128550),StringTable.StringLookup.Lookup(298476)},
                        {StringTable.StringLookup.Lookup(128602),StringTable.StringLookup.Lookup(283296)},{StringTable.StringLookup.Lookup(128938),StringTable.StringLookup.Lookup(298484)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(296226), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(132712),StringTable.StringLookup.Lookup(298492)},{StringTable.StringLookup.Lookup(157004),StringTable.StringLookup.Lookup(298518)},
                        {StringTable.StringLookup.Lookup(157038),StringTable.StringLookup.Lookup(298542)},{StringTable.StringLookup.Lookup(156664),StringTable.StringLookup.Lookup(298578)},
                        {StringTable.StringLookup.Lookup(156704),StringTable.StringLookup.Lookup(298606)},{StringTable.StringLookup.Lookup(156750),StringTable.StringLookup.Lookup(298624)},
                        {StringTable.StringLookup.Lookup(156794),StringTable.StringLookup.Lookup(298650)},{StringTable.StringLookup.Lookup(168350),StringTable.StringLookup.Lookup(298674)},
                        {StringTable.StringLookup.Lookup(298264),StringTable.StringLookup.Lookup(298754)},{StringTable.StringLookup.Lookup(298780),StringTable.StringLookup.Lookup(298790)},
                        {StringTable.StringLookup.Lookup(298820),StringTable.StringLookup.Lookup(298830)},{StringTable.StringLookup.Lookup(298872),StringTable.StringLookup.Lookup(298882)},
                        {StringTable.StringLookup.Lookup(298892),StringTable.StringLookup.Lookup(298902)},{StringTable.StringLookup.Lookup(298920),StringTable.StringLookup.Lookup(298930)},
                        {StringTable.StringLookup.Lookup(298948),StringTable.StringLookup.Lookup(298958)},{StringTable.StringLookup.Lookup(298972),StringTable.StringLookup.Lookup(298982)},
                        {StringTable.StringLookup.Lookup(299002),StringTable.StringLookup.Lookup(299012)},{StringTable.StringLookup.Lookup(299024),StringTable.StringLookup.Lookup(299034)},
                        {StringTable.StringLookup.Lookup(299058),StringTable.StringLookup.Lookup(299068)},{StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(299080)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(299092), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(132712),StringTable.StringLookup.Lookup(298492)},{StringTable.StringLookup.Lookup(157004),StringTable.StringLookup.Lookup(298518)},
                        {StringTable.StringLookup.Lookup(157038),StringTable.StringLookup.Lookup(298542)},{StringTable.StringLookup.Lookup(156664),StringTable.StringLookup.Lookup(298578)},
                        {StringTable.StringLookup.Lookup(156704),StringTable.StringLookup.Lookup(298606)},{StringTable.StringLookup.Lookup(156750),StringTable.StringLookup.Lookup(298624)},
                        {StringTable.StringLookup.Lookup(156794),StringTable.StringLookup.Lookup(298650)},{StringTable.StringLookup.Lookup(168350),StringTable.StringLookup.Lookup(298674)},
                        {StringTable.StringLookup.Lookup(298264),StringTable.StringLookup.Lookup(298754)},{StringTable.StringLookup.Lookup(298780),StringTable.StringLookup.Lookup(298790)},
                        {StringTable.StringLookup.Lookup(298820),StringTable.StringLookup.Lookup(298830)},{StringTable.StringLookup.Lookup(298872),StringTable.StringLookup.Lookup(298882)},
                        {StringTable.StringLookup.Lookup(298892),StringTable.StringLookup.Lookup(298902)},{StringTable.StringLookup.Lookup(298920),StringTable.StringLookup.Lookup(298930)},
                        {StringTable.StringLookup.Lookup(298948),StringTable.StringLookup.Lookup(298958)},{StringTable.StringLookup.Lookup(298972),StringTable.StringLookup.Lookup(298982)},
                        {StringTable.StringLookup.Lookup(299002),StringTable.StringLookup.Lookup(299012)},{StringTable.StringLookup.Lookup(299024),StringTable.StringLookup.Lookup(299034)},
                        {StringTable.StringLookup.Lookup(299058),StringTable.StringLookup.Lookup(299068)},{StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(299080)},
                        {StringTable.StringLookup.Lookup(130154),StringTable.StringLookup.Lookup(143954)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(294950), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(126848),StringTable.StringLookup.Lookup(129748)},{StringTable.StringLookup.Lookup(128748),StringTable.StringLookup.Lookup(299108)},
                        {StringTable.StringLookup.Lookup(128328),StringTable.StringLookup.Lookup(130042)},{StringTable.StringLookup.Lookup(299120),StringTable.StringLookup.Lookup(299130)},
                        {StringTable.StringLookup.Lookup(299150),StringTable.StringLookup.Lookup(299160)},{StringTable.StringLookup.Lookup(299180),StringTable.StringLookup.Lookup(299190)},
                        {StringTable.StringLookup.Lookup(299206),StringTable.StringLookup.Lookup(299216)},{StringTable.StringLookup.Lookup(299236),StringTable.StringLookup.Lookup(299246)},
                        {StringTable.StringLookup.Lookup(299270),StringTable.StringLookup.Lookup(299280)},{StringTable.StringLookup.Lookup(299292),StringTable.StringLookup.Lookup(299302)},
                        {StringTable.StringLookup.Lookup(299322),StringTable.StringLookup.Lookup(299332)},{StringTable.StringLookup.Lookup(920),StringTable.StringLookup.Lookup(299370)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(294830), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(127706),StringTable.StringLookup.Lookup(299382)},{StringTable.StringLookup.Lookup(127760),StringTable.StringLookup.Lookup(299394)},
                        {StringTable.StringLookup.Lookup(127808),StringTable.StringLookup.Lookup(299406)},{StringTable.StringLookup.Lookup(283472),StringTable.StringLookup.Lookup(299418)},
                        {StringTable.StringLookup.Lookup(283484),StringTable.StringLookup.Lookup(299434)},{StringTable.StringLookup.Lookup(283508),StringTable.StringLookup.Lookup(299450)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(299466), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(798),StringTable.StringLookup.Lookup(299490)},{StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(299500)},
                        {StringTable.StringLookup.Lookup(125596),StringTable.StringLookup.Lookup(299524)},{StringTable.StringLookup.Lookup(125652),StringTable.StringLookup.Lookup(299534)},
                        {StringTable.StringLookup.Lookup(125668),StringTable.StringLookup.Lookup(299554)},{StringTable.StringLookup.Lookup(125682),StringTable.StringLookup.Lookup(299574)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(295326), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(798),StringTable.StringLookup.Lookup(126522)},{StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(126528)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(296950), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(798),StringTable.StringLookup.Lookup(299590)},{StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(143470)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(294854), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(299080)},{StringTable.StringLookup.Lookup(132712),StringTable.StringLookup.Lookup(298982)},
                        {StringTable.StringLookup.Lookup(299608),StringTable.StringLookup.Lookup(299622)},{StringTable.StringLookup.Lookup(299652),StringTable.StringLookup.Lookup(299666)},
                        {StringTable.StringLookup.Lookup(157004),StringTable.StringLookup.Lookup(299696)},{StringTable.StringLookup.Lookup(157038),StringTable.StringLookup.Lookup(299716)},
                        {StringTable.StringLookup.Lookup(156628),StringTable.StringLookup.Lookup(238848)},{StringTable.StringLookup.Lookup(156664),StringTable.StringLookup.Lookup(298542)},
                        {StringTable.StringLookup.Lookup(156704),StringTable.StringLookup.Lookup(299740)},{StringTable.StringLookup.Lookup(156750),StringTable.StringLookup.Lookup(298518)},
                        {StringTable.StringLookup.Lookup(156794),StringTable.StringLookup.Lookup(299766)},{StringTable.StringLookup.Lookup(168350),StringTable.StringLookup.Lookup(299784)},
                        {StringTable.StringLookup.Lookup(298264),StringTable.StringLookup.Lookup(299808)},{StringTable.StringLookup.Lookup(298780),StringTable.StringLookup.Lookup(239134)},
                        {StringTable.StringLookup.Lookup(298820),StringTable.StringLookup.Lookup(239162)},{StringTable.StringLookup.Lookup(298920),StringTable.StringLookup.Lookup(299834)},
                        {StringTable.StringLookup.Lookup(298948),StringTable.StringLookup.Lookup(299860)},{StringTable.StringLookup.Lookup(298972),StringTable.StringLookup.Lookup(238876)},
                        {StringTable.StringLookup.Lookup(299002),StringTable.StringLookup.Lookup(299872)},{StringTable.StringLookup.Lookup(299024),StringTable.StringLookup.Lookup(299892)},
                        {StringTable.StringLookup.Lookup(299058),StringTable.StringLookup.Lookup(299904)},{StringTable.StringLookup.Lookup(299944),StringTable.StringLookup.Lookup(299954)},
                        {StringTable.StringLookup.Lookup(299978),StringTable.StringLookup.Lookup(298624)},{StringTable.StringLookup.Lookup(299988),StringTable.StringLookup.Lookup(299998)},
                        {StringTable.StringLookup.Lookup(300020),StringTable.StringLookup.Lookup(300030)},{StringTable.StringLookup.Lookup(300056),StringTable.StringLookup.Lookup(299034)},
                        {StringTable.StringLookup.Lookup(300066),StringTable.StringLookup.Lookup(298674)},{StringTable.StringLookup.Lookup(300076),StringTable.StringLookup.Lookup(299068)},
                        {StringTable.StringLookup.Lookup(300086),StringTable.StringLookup.Lookup(298754)},{StringTable.StringLookup.Lookup(300096),StringTable.StringLookup.Lookup(299012)},
                        {StringTable.StringLookup.Lookup(300106),StringTable.StringLookup.Lookup(298882)},{StringTable.StringLookup.Lookup(169754),StringTable.StringLookup.Lookup(298790)},
                        {StringTable.StringLookup.Lookup(169776),StringTable.StringLookup.Lookup(298830)},{StringTable.StringLookup.Lookup(169800),StringTable.StringLookup.Lookup(298958)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(300116), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(798),StringTable.StringLookup.Lookup(131496)},{StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(131488)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(300132), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(300148)},{StringTable.StringLookup.Lookup(125596),StringTable.StringLookup.Lookup(165012)},
                        {StringTable.StringLookup.Lookup(125652),StringTable.StringLookup.Lookup(126774)},{StringTable.StringLookup.Lookup(125668),StringTable.StringLookup.Lookup(158828)},
                        {StringTable.StringLookup.Lookup(125682),StringTable.StringLookup.Lookup(300156)},{StringTable.StringLookup.Lookup(128454),StringTable.StringLookup.Lookup(300174)},
                        {StringTable.StringLookup.Lookup(125178),StringTable.StringLookup.Lookup(125728)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(298050), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(300194)},{StringTable.StringLookup.Lookup(125596),StringTable.StringLookup.Lookup(300212)},
                        {StringTable.StringLookup.Lookup(125652),StringTable.StringLookup.Lookup(300224)},{StringTable.StringLookup.Lookup(125668),StringTable.StringLookup.Lookup(300236)},
                        {StringTable.StringLookup.Lookup(125682),StringTable.StringLookup.Lookup(300248)},{StringTable.StringLookup.Lookup(125696),StringTable.StringLookup.Lookup(300274)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(300296), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(798),StringTable.StringLookup.Lookup(300312)},{StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(300338)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(300356), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(127186)},{StringTable.StringLookup.Lookup(125596),StringTable.StringLookup.Lookup(170472)},
                        {StringTable.StringLookup.Lookup(125652),StringTable.StringLookup.Lookup(127230)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(129524), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(283584),StringTable.StringLookup.Lookup(300372)},{StringTable.StringLookup.Lookup(283664),StringTable.StringLookup.Lookup(300392)},
                        {StringTable.StringLookup.Lookup(283706),StringTable.StringLookup.Lookup(300412)},{StringTable.StringLookup.Lookup(283610),StringTable.StringLookup.Lookup(300432)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(131102), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(131152),StringTable.StringLookup.Lookup(131162)},{StringTable.StringLookup.Lookup(131122),StringTable.StringLookup.Lookup(131132)},
                        {StringTable.StringLookup.Lookup(131300),StringTable.StringLookup.Lookup(131310)},{StringTable.StringLookup.Lookup(131186),StringTable.StringLookup.Lookup(131196)},
                        {StringTable.StringLookup.Lookup(131214),StringTable.StringLookup.Lookup(131224)},{StringTable.StringLookup.Lookup(131248),StringTable.StringLookup.Lookup(131258)},
                        {StringTable.StringLookup.Lookup(131278),StringTable.StringLookup.Lookup(131288)},{StringTable.StringLookup.Lookup(131330),StringTable.StringLookup.Lookup(131340)},
                        {StringTable.StringLookup.Lookup(131356),StringTable.StringLookup.Lookup(131366)},{StringTable.StringLookup.Lookup(131386),StringTable.StringLookup.Lookup(131400)}
                    }
                 },
                 {
                    StringTable.StringLookup.Lookup(300452), new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(300478)},{StringTable.StringLookup.Lookup(125596),StringTable.StringLookup.Lookup(300486)},
                        {StringTable.StringLookup.Lookup(125652),StringTable.StringLookup.Lookup(170472)},{StringTable.StringLookup.Lookup(125668),StringTable.StringLookup.Lookup(126872)},
                        {StringTable.StringLookup.Lookup(125682),StringTable.StringLookup.Lookup(283296)}
                    }
                 }
            };

#if false // repeat: ChuYuanTypeMap is built from GzWelriRenYbPlug.cs
        /// <summary>
        /// 出院类型转换字典
        /// </summary>
        public static Dictionary<string, string> ChuYuanTypeMap = new Dictionary<string, string>
        {
            {StringTable.StringLookup.Lookup(804),StringTable.StringLookup.Lookup(165004)},{StringTable.StringLookup.Lookup(125596),StringTable.StringLookup.Lookup(165012)},
            {StringTable.StringLookup.Lookup(125652),StringTable.StringLookup.Lookup(126774)},{StringTable.StringLookup.Lookup(125668),StringTable.StringLookup.Lookup(158828)},
            {StringTable.StringLookup.Lookup(125682),StringTable.StringLookup.Lookup(300156)},{StringTable.StringLookup.Lookup(128454),StringTable.StringLookup.Lookup(300174)},
            {StringTable.StringLookup.Lookup(125178),StringTable.StringLookup.Lookup(126820)}
        };
#endif


        #endregion

        #region 对账参数定义

        /// <summary>
        /// Held as text, not a number, and writable. Every reader after type initialization sees
        /// whatever value was last assigned.
        /// </summary>
        public static string DUI_ZHANG_MODE = "5";

        /// <summary>
        /// Keys must be unique, since Add throws on a repeat during type initialization, but values
        /// need not be: two result codes both map to "-1". Lookups are ordinal and case-sensitive.
        /// The indexer throws KeyNotFoundException for a code outside these eight entries, so such
        /// a code needs TryGetValue or ContainsKey.
        /// </summary>
        public static Dictionary<string, string> DUI_ZHANG_RESULT_MAP = new Dictionary<string, string>
        {
            {StringTable.StringLookup.Lookup(213774),StringTable.StringLookup.Lookup(129660)}, {StringTable.StringLookup.Lookup(198094),StringTable.StringLookup.Lookup(129728)},
            {StringTable.StringLookup.Lookup(243750),"1"}, {StringTable.StringLookup.Lookup(206660),StringTable.StringLookup.Lookup(129524)},
            {StringTable.StringLookup.Lookup(213968),StringTable.StringLookup.Lookup(131742)}, {StringTable.StringLookup.Lookup(243832),"-1"},
            {StringTable.StringLookup.Lookup(244162),"-1"}, {StringTable.StringLookup.Lookup(212658),StringTable.StringLookup.Lookup(131424)}
        };
        #endregion
    }
}
