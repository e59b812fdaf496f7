/*
 * Works out how much of an outpatient order row is dispensed and billed. ChangeMTotalAndFare
 * recalculates the row through ChangeFare. For a row that IsFYz flags, it then recalculates each
 * row whose FyzCode points at it, after copying LiaoCheng across. ChangeFare sets TotalNum from
 * GetMTotalNum, then MinPackageNum from that total, then rewrites the matching cached cost lines.
 * GetMTotalNum picks a formula by order type and returns 1 for a blank code or type, a zero course
 * or dose, rows CisUtils.IsJsZl rejects, or a frequency code not found in the cache.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Runtime.CompilerServices;

using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.Admin;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.Enums;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.Api;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Common;
using HC.View;
using RenneZa.DocView;
using RenneZa.Emr;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 医嘱录入窗口
    /// </summary>
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 统一规则
        /// 西药和成药类:住院单位用量=（每次剂量/（库存单位和住院单位的转换比例*频率倍数））*处方医嘱数量，向上取整（不足整数部分的按1算）
        /// 中药类：住院单位用量=（每次剂量/频率倍数）*处方医嘱数量
        /// 诊疗：数量=处方数量
        /// 检查申请单：检查单次用量*处方数量
        /// 总量计算  根据药品的转换系数转近为基本单位的数量计算
        /// </summary>
        /// <param name="yzModel"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal GetMTotalNum(MzYzRecViewModel yzModel)
        {
            //总量单位转换系数
            var hsxs = GetHsXs(yzModel);
            var yzCode = yzModel.YzCode;
            //医嘱编码为空时返回
            if (string.IsNullOrWhiteSpace(yzCode))
            {
                return 1;
            }
            var yzTypeCode = yzModel.YzTypeCode;
            //医嘱类型为空时
            if (string.IsNullOrWhiteSpace(yzTypeCode))
            {
                return 1;
            }
            //诊疗
            var isZl = CisUtils.IsJsZl(RowTypeName(yzModel));

            // Only rows that CisUtils.IsJsZl accepts are computed; every other row falls through
            // to the final return of 1.
            if (isZl)
            {
                string frequenceCode = yzModel.FrequenceCode;
                int liaoCheng = yzModel.LiaoCheng;

                // Rows whose FyzCode is not "Z" take their frequency and course from the row
                // GetParentYz returns, so editing that row changes these rows' totals.
                if (!"Z".Equals(yzModel.FyzCode))
                {
                    //医技类诊疗时父医嘱不为项目时数量计算
                    MzYzRecViewModel parentYz = GetParentYz(yzCode);
                    frequenceCode = parentYz.FrequenceCode;
                    liaoCheng = parentYz.LiaoCheng;
                }

                // Without a course count there is nothing to multiply, so the minimum quantity of
                // 1 is used.
                if (liaoCheng == 0)
                {
                    return 1;
                }
                var singleNum = NumberUtil.ToDecimal(yzModel.SingleNum, 0);

                if (singleNum == 0)
                {
                    return 1;
                }

                var mfactor = yzModel.MeterFactor;
                var mzMfactor = yzModel.MzMeterFactor;
                var dispart = yzModel.IsDispart.HasValue && yzModel.IsDispart.Value;

                // A zero conversion factor is replaced by 1 so that the divisions below cannot
                // divide by zero.
                if (mfactor == 0)
                {
                    mfactor = 1;
                }
                if (mzMfactor == 0)
                {
                    mzMfactor = 1;
                }

                // Non-herbal rows that have a frequency are handled here. Herbal rows and rows
                // without a frequency go to the else branch. An unknown frequency code skips both
                // and ends at return 1.
                if (!string.IsNullOrWhiteSpace(frequenceCode) && !string.Equals(yzTypeCode, SysConstant.ZhongYaoCode))
                {
                    // The cache's frequency rows (cGiveCode, cGiveName, dRate) give the times a day, as 012 reads them.
                    var frequenceObj = CommDataCache.FrequenceList.Find(t => Convert.ToString(t.cGiveCode) == frequenceCode);
                    if (frequenceObj != null)
                    {
                        var plCs = NumberUtil.ToDecimal(frequenceObj.dRate, 0);
                        // zl is the number of administrations, the course times the daily rate:
                        // for example, 3 days at rate 2 gives 6.
                        var zl = (decimal)liaoCheng * plCs;
                        //西药、成药、草药
                        decimal defaultNum = 0;

                        // With dispart set, the whole dose is rounded once: dose 2, zl 6 and
                        // mzMfactor 5 give ceil(12/5) = 3. Otherwise each dose is rounded up to
                        // whole units first: ceil(2/5) = 1, times 6 gives 6.
                        if (dispart)
                        {
                            defaultNum = Math.Ceiling((singleNum * zl) / mzMfactor);
                        }
                        else
                        {
                            var mod = Math.Ceiling(singleNum/mzMfactor);
                            defaultNum = zl * mod;
                        }
                        // The count is converted to the total unit with the GetHsXs factor,
                        // rounded up and floored at 1: 6 with a factor of 10 gives 1.
                        defaultNum = Math.Ceiling(defaultNum / hsxs);
                        defaultNum = defaultNum < 1 ? 1 : defaultNum;
                        return Math.Ceiling(defaultNum);
                    }
                }
                else
                {
                    // Herbal rows ignore frequency. The per-dose count is multiplied by the course
                    // and finally by FuShu, which is taken as 1 when zero. The GetHsXs factor is
                    // not applied on this path.
                    if (string.Equals(yzTypeCode, SysConstant.ZhongYaoCode))
                    {
                        decimal defaultNum = 0;
                        decimal fushu = yzModel.FuShu;
                        if (fushu == 0)
                        {
                            fushu = 1;
                        }
                        if (mfactor == 0)
                        {
                            mfactor = 1;
                        }
                        if (dispart)
                        {
                            defaultNum = Math.Ceiling((singleNum * liaoCheng) * mzMfactor);
                        }
                        else
                        {
                            // For example, dose 3, mzMfactor 1, mfactor 2 and course 7 give
                            // ceil(1.5) = 2, times 7 = 14; FuShu 2 then gives 28.
                            defaultNum = liaoCheng * Math.Ceiling((singleNum * mzMfactor) / mfactor);
                        }

                        if (defaultNum < 1)
                        {
                            defaultNum = 1;
                        }
                        defaultNum = defaultNum * fushu;
                        return Math.Ceiling(defaultNum);
                    }
                    else
                    {
                        // Rows without a frequency that are neither herbal nor surgery use the
                        // herbal formulas, except that the dispart path also divides by mfactor.
                        // Surgery rows return SingleNum × LiaoCheng × FuShu straight from the
                        // model, with no zero defaults and no rounding.
                        if (!string.Equals(yzModel.YzTypeCode, SysConstant.ShouShuCode))
                        {
                            //检查检验数量为单次用量*处方医嘱数量
                            decimal defaultNum = 0;
                            decimal fushu = yzModel.FuShu;
                            if (fushu == 0)
                            {
                                fushu = 1;
                            }
                            if (mfactor == 0)
                            {
                                mfactor = 1;
                            }
                            if (dispart)
                            {
                                defaultNum = Math.Ceiling((singleNum * liaoCheng * mzMfactor) / mfactor);
                            }
                            else
                            {
                                defaultNum = liaoCheng*Math.Ceiling((singleNum*mzMfactor)/mfactor);
                                
                            }

                            if (defaultNum < 1)
                            {
                                defaultNum = 1;
                            }
                            defaultNum = defaultNum * fushu;
                            return Math.Ceiling(defaultNum);
                        }
                        else
                        {
                            //手术

                            return (yzModel.SingleNum * yzModel.LiaoCheng * yzModel.FuShu);
                        }
                    }
                }
            }
            return 1;
        }
        /// <summary>
        /// 获取频率次数
        /// </summary>
        /// <param name="spaceUnit"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private decimal GetPlCs(int plTimes, int plSpace, string spaceUnit)
        {
            // Converts plTimes per plSpace units into times per day, treating a plSpace of 0 as 1.
            // The operands are int, so each division truncates: "h" with space 5 and times 2 gives
            // 24/5 = 4, times 2 = 8, and "d" with times 1 and space 3 gives 0. Any other unit
            // gives 1.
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

        /// <summary>
        /// Reads the factor from TotalUnitInfo. The part after '*' in the first '|' segment is
        /// compared with TotalUnit; when they differ, the number before '*' in the third segment is
        /// used, otherwise 1. A null model or empty info also yields 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private decimal GetHsXs(MzYzRecViewModel yzModel)
        {
            decimal hsxs = 1;
            if (yzModel == null)
            {
                return hsxs;
            }
            string totalUnitInfo = yzModel.TotalUnitInfo == null ? "" : yzModel.TotalUnitInfo;
            if (!string.IsNullOrEmpty(totalUnitInfo))
            {
                if (!string.Equals(yzModel.TotalUnit, totalUnitInfo.Split('|')[0].Split('*')[1]))
                {
                    // TryParse writes 0 on failure, so the factor is reset to 1 to keep the
                    // division in GetMTotalNum from dividing by zero.
                    if (!decimal.TryParse((yzModel.TotalUnitInfo == null ? "" : yzModel.TotalUnitInfo).Split('|')[2].Split('*')[0], out hsxs))
                    {
                        hsxs = 1;
                    }
                }
                else
                {
                    hsxs = 1;
                }
            }
            return hsxs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeMTotalAndFare(MzYzRecViewModel yzRecModel)
        {
            if (yzRecModel == null)
            {
                return;
            }

            // The row is recalculated before its linked rows, so those rows see its current
            // LiaoCheng.
            ChangeFare(yzRecModel);

            //选中附医嘱时 修改主医嘱 用法数量 然后修改附医嘱的数量
            if (IsFYz(yzRecModel.YzCode))
            {
                // Linked rows are those whose FyzCode equals this row's YzCode. Each one gets the
                // course copied and its own total and cost lines recomputed.
                var fyzList = YiZhuList.Where(t => string.Equals(t.FyzCode, yzRecModel.YzCode)).ToList();
                if (fyzList == null || fyzList.Count() == 0)
                {
                    return;
                }
                foreach (var item in fyzList)
                {
                    item.LiaoCheng = yzRecModel.LiaoCheng;
                    ChangeFare(item);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        private void ChangeFare(MzYzRecViewModel yzRecModel)
        {
            if (yzRecModel == null)
            {
                return;
            }
            // TotalNum must be set before GetMinPackageNum runs, because that method reads it.
            var mTotalNum = GetMTotalNum(yzRecModel);
            yzRecModel.TotalNum = mTotalNum;
            yzRecModel.MinPackageNum = GetMinPackageNum(yzRecModel);

            if (YzCostCacheList == null || YzCostCacheList.Count == 0)
            {
                return;
            }

            // Rows matched by Id, YzCode or YzRecCode are taken only when their RecStatus (a string)
            // is Normal or not yet set, as on cost lines added here.
            var findYzCostList = YzCostCacheList.Where(t =>
                (string.Equals(t.YzRecId, yzRecModel.Id)
                || string.Equals(t.YzRecId, yzRecModel.YzCode) //医嘱一致
                || string.Equals(t.YzRecId, yzRecModel.YzRecCode))
                && (string.IsNullOrEmpty(t.RecStatus) || string.Equals(t.RecStatus, Convert.ToInt32(EmrStatus.Normal).ToString()))).ToList();

            if (findYzCostList == null || findYzCostList.Count == 0)
            {
                return;
            }

            // Each matched cost line is re-keyed to YzRecCode and VisitId, and its quantity
            // becomes (TotalNum + AddNum) × OriginalNumber, for example (4 + 1) × 2 = 10.
            findYzCostList.ForEach(t =>
            {
                t.YzRecId = yzRecModel.YzRecCode;
                t.VisitId = yzRecModel.VisitId;
                //将数量设置数据
                t.Quantity = (yzRecModel.TotalNum + yzRecModel.AddNum) * t.OriginalNumber;
                //批量添加的医嘱需手动更改组号
                t.ItemGroupNo = yzRecModel.Group;
            });

            //中药

            if (string.Equals(yzRecModel.ItemCode, "ZY003"))
            {
                // For ItemCode "ZY003", lines with a different ItemCode are recomputed as TotalNum
                // × OriginalNumber, dropping AddNum. Lines with the same ItemCode keep the value
                // set above.
                var chineseMedicineCost = findYzCostList.FindAll(t => !string.Equals(yzRecModel.ItemCode, t.ItemCode));

                if (chineseMedicineCost == null || chineseMedicineCost.Count == 0)
                {
                    return;
                }
                //中药费用总数=中药医嘱总量*单味中药医嘱数
                foreach (var item in chineseMedicineCost)
                {
                    item.Quantity = yzRecModel.TotalNum * item.OriginalNumber;
                }

            }

            // Every matched quantity, however it was computed, is rounded up to a whole number at
            // the end.
            findYzCostList.ForEach(t =>
            {
                t.Quantity = Math.Ceiling(t.Quantity);
            });
        }
        /// <summary>
        /// 计算医嘱最小包装总量
        /// </summary>
        /// <param name="yzModel"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]

        private decimal GetMinPackageNum(MzYzRecViewModel yzModel)
        {
            // A zero MeterFactor is written back into the model as 1, so this call changes the row
            // as well as computing from it.
            if (yzModel.MeterFactor == 0)
            {
                yzModel.MeterFactor = 1;
            }
            var minPackageNum = yzModel.TotalNum;

            // Only an IsDispart explicitly set to false divides TotalNum by MeterFactor, for
            // example 7 / 3 rounded up to 3. A null or true value returns TotalNum unchanged.
            if (yzModel.IsDispart != null && yzModel.IsDispart.Value == false)
            {
                //数量模式
                minPackageNum = Math.Ceiling(yzModel.TotalNum / yzModel.MeterFactor);
            }

            return minPackageNum;
        }
    }
}
