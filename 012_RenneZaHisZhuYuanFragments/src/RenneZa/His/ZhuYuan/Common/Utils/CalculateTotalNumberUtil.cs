/*
 * Works out the total quantity of an inpatient order record, and every path yields at least 1.
 * CalcTotalNum returns 1 for a zero order number, a blank type code, a type that fails
 * CisUtils.IsJsZl, the ZhongYaoCode type, a zero single dose or any thrown exception. Otherwise it
 * turns the order's frequency into doses per day through the give-rate rows and GetPlCs, combines
 * that with the single dose and ZyFactor, and also writes LongSingleQuantity on the record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using System.Runtime.CompilerServices;
using RenneZa.His.Models.View;
using RenneZa.His.Models.Db;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    /// <summary>
    /// 电子处方总数量计算 ;
    /// </summary>
    class CalculateTotalNumberUtil
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal CalcTotalNum(PatientYiZhuRec yzModel, string typeName, List<object> geiYaoPinLvDatas = null)
        {
            try
            {
                // Callers without the frequencies at hand get the inpatient ones from the cache.
                geiYaoPinLvDatas ??= RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadGiveRateData(true);
                if (yzModel.YzNo == 0)
                {
                    return 1;
                }

                string code = yzModel.YzTypeCode;
                if (string.IsNullOrWhiteSpace(code))
                {
                    return 1;
                }

                if (yzModel.Virtue == 1)
                {
                    typeName = "贴敷" + typeName;
                }
                else
                {
                    typeName = "住院嘱托单-" + typeName;

                }

                // Only orders whose prefixed type name passes this check are calculated; all
                // others fall through to the default of 1.
                if (CisUtils.IsJsZl(typeName))
                {
                    var pl = yzModel.FrequenceCode;
                    bool plIsNull = false;
                    if (string.IsNullOrWhiteSpace(pl))
                    {
                        plIsNull = true;
                    }

                    decimal singleNum = yzModel.SingleNum.Value;
                    if (singleNum == 0)
                    {
                        return 1;
                    }

                    // Negative or zero factors become 1, so the divisions below never divide by
                    // zero.
                    decimal zyFactor = (decimal)Math.Max(yzModel.ZyFactor, 0);
                    if (zyFactor == 0)
                    {
                        zyFactor = 1;
                    }

                    bool isOut = "1".Equals(yzModel.ZySplit);
                    if (!string.Equals(code, SysConstant.ZhongYaoCode))
                    {

                        decimal pcs = 1;
                        if (!plIsNull)
                        {
                            // The first give-rate row with a matching frequency code is used; its
                            // Rate is truncated to an int and passed as times per one day, so
                            // GetPlCs returns it unchanged, and a truncated 0 becomes 1.
                            GiveRateRow plCs = geiYaoPinLvDatas.Select(GiveRateRow.Of).FirstOrDefault(a => string.Equals(a.GyFreq, pl));
                            if (plCs != null)
                            {
                                int plTimes = (int)plCs.Rate;
                                int plSpace = 1;
                                string spaceUnit = "d";
                                pcs = GetPlCs(plTimes, plSpace, spaceUnit);
                                if (pcs == 0)
                                {
                                    pcs = 1;
                                }
                            }
                        }

                        decimal total2;
                        // Example with single dose 2.5, 3 per day and factor 2: when split the
                        // whole day is rounded up, ceil(7.5 / 2) = 4; otherwise each dose is
                        // rounded first, ceil(1.25) = 2, giving 6.
                        if (isOut)
                        {
                            total2 = Math.Ceiling(singleNum * pcs / zyFactor);
                            yzModel.LongSingleQuantity = total2.ToString();
                        }
                        else
                        {
                            decimal singleQuantity = Math.Ceiling(singleNum / zyFactor);
                            yzModel.LongSingleQuantity = singleQuantity.ToString();
                            total2 = pcs * singleQuantity;
                        }
                        total2 = total2 < 1 ? 1 : total2;
                        return total2;
                    }

                }
            }
            catch (Exception)
            {
            }

            return 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetHsXs(PatientYiZhuRec yzModel)
        {
            // The result is the number before '*' in the third '|' segment of TotalUnitInfo, used
            // only when TotalUnit differs from the unit after '*' in the first segment; every
            // other case, including a failed parse, gives 1, and fewer than three segments or a
            // first segment without '*' throw.
            decimal rs = 1;
            if (yzModel == null)
            {
                return rs;
            }

            string totalUnitInfo = yzModel.TotalUnitInfo;
            if (!string.IsNullOrEmpty(totalUnitInfo))
            {
                string[] ss = totalUnitInfo.Split('|');
                if (!string.Equals(yzModel.TotalUnit, ss[0].Split('*')[1]))
                {
                    if (!decimal.TryParse(ss[2].Split('*')[0], out rs))
                    {
                        rs = 1;
                    }
                }
                else
                {
                    rs = 1;
                }
            }
            return rs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal GetPlCs(int plTimes, int plSpace, string spaceUnit)
        {
            // Integer arithmetic throughout: hours give 24 / space * times (space 8, times 1 gives
            // 3), days give times / space (3 over 2 gives 1), weeks give times / (space * 7) (3
            // per week gives 0); an unknown unit returns 1.
            if (plSpace == 0)
            {
                plSpace = 1;
            }

            if ("h".Equals(spaceUnit))
            {
                return 24 / plSpace * plTimes;
            }
            else if ("d".Equals(spaceUnit))
            {
                return plTimes / plSpace;
            }
            else if ("w".Equals(spaceUnit))
            {
                return plTimes / (plSpace * 7);
            }
            return 1;
        }
    }
}
