/*
 * Applies a newly chosen frequency code to the edited row: the matching GeiYaoPinLvDatas entry
 * supplies the name and daily count, totals are recalculated for qualifying rows, and sub-rows and
 * DoctorZt may receive the same frequency. Nothing changes when the row, code or matching entry is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Enums;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.Lis.Agreement;
using RenneZa.ThirdParty.Api;
using RenneZa.Api.V2;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 医嘱频率变更
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool YzPinLvChanged(object obj)
        {
            if (YiZhuEditRow == null || string.IsNullOrEmpty(YiZhuEditRow.FrequenceCode))
            {
                return false;
            }

            // FirstOrDefault takes the first entry whose cGiveCode matches, so later duplicates
            // are ignored.
            dynamic pinLvItem = GeiYaoPinLvDatas.FirstOrDefault(m => m.Value("cGiveCode") == YiZhuEditRow.FrequenceCode);
            if (pinLvItem == null)
            {
                return false;
            }

            // The frequency rows hold no interval or times of day, so those stay as the row has them.
            //频率名称
            YiZhuEditRow.FrequenceName = pinLvItem.cGiveName;
            //单日执行次数
            YiZhuEditRow.IntervalPerformTimes = (int)GiveRateRow.Of(pinLvItem).Rate;
            #region 总量计算

            var yzType=RowTypeName(YiZhuEditRow);
            // Only wuhao or danyao rows, or rows with both count-edit flags set, get a new total;
            // others keep theirs.
            if ("wuhao".Equals(yzType) || "danyao".Equals(yzType) || (YiZhuEditRow.IsOnceCountEdit && YiZhuEditRow.IsTotailCountEdit == true))
            {
                YiZhuEditRow.TotalNum = CalculateTotalNumberUtil.CalcTotalNum(YiZhuEditRow,yzType,GeiYaoPinLvDatas);
                // Falls back to SingleNum when TotalNum is null or zero, then to 0; e.g. TotalNum
                // 0 and SingleNum 2 give 2.
                var quantity = (YiZhuEditRow.TotalNum.HasValue && YiZhuEditRow.TotalNum != 0 ? YiZhuEditRow.TotalNum : YiZhuEditRow.SingleNum) ?? 0;
                SetQuantity(YiZhuEditRow, quantity, false);
            }

            #endregion

            #region 同步关联医嘱频率
            // A null sub-row result is treated as an empty list.
            if (YiZhuEditRow.FyzNo == 0)
            {
                //同步自动生成关联医嘱
                var subrows = QuerySubYiZhuInfo(YiZhuEditRow.YzNo) ?? new List<PatientYiZhuRec>();
                foreach (var row in subrows)
                {
                    //医嘱频率编码
                    row.FrequenceCode = YiZhuEditRow.FrequenceCode.ToString();
                    //频率名称
                    row.FrequenceName = pinLvItem.cGiveName;
                    //单日执行次数
                    row.IntervalPerformTimes = (int)GiveRateRow.Of(pinLvItem).Rate;
                    // Each sub-row is tested on its own type and flags, so it may be recalculated
                    // when the edited row is not.
                    var fyzType = RowTypeName(row);
                    if ("wuhao".Equals(fyzType) || "danyao".Equals(fyzType) || (row.IsOnceCountEdit && row.IsTotailCountEdit == true))
                    {
                        row.TotalNum = CalculateTotalNumberUtil.CalcTotalNum(row, fyzType, GeiYaoPinLvDatas);
                        var quantity = (row.TotalNum.HasValue && row.TotalNum != 0 ? row.TotalNum : row.SingleNum) ?? 0;
                        SetQuantity(row, quantity, false);
                    }
                }
            }
            #endregion

            // DoctorZt is filled only while still blank, so an existing value is never
            // overwritten.
            if (IsSyncPinLvValue && YiZhuType != 1
                && !"BT040001".Equals(YiZhuEditRow.DrugWayCode)
                && YiZhuEditRow.FyzNo == 0
                && string.IsNullOrWhiteSpace(YiZhuEditRow.DoctorZt))
            {
                YiZhuEditRow.DoctorZt = pinLvItem.cGiveCode;
            }
            // True once an entry matched, even if no total or DoctorZt changed.
            return true;
        }

    }
}
