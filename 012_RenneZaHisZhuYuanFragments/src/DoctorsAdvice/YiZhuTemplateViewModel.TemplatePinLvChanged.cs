/*
 * Keeps an edited order row in step with its chosen frequency. It looks up the row's FrequenceCode
 * in GyPinLv and copies that entry's name, interval, unit, times per interval and start-time text
 * onto the row. For some rows it then recalculates the total and the fare quantities. For a row
 * with FyzNo 0 it copies the same values, plus the drug way, onto the rows QuerySubYiZhuInfo
 * returns for its YzNo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.His.Models.View;
using System.Windows;
using RenneZa.Common;
using Prism.Commands;
using RenneZa.Controls;
using RenneZa.His.Common;
using System.Dynamic;
using RenneZa.His.ZhuYuan;
using System.Windows.Controls;
using System.Data.SqlClient;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.Emr.Main;
using RenneZa.Common.Fragments;

using static RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice.YiZhuEditViewModel;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuTemplateViewModel : ListViewModel<ExpandoObject>
    {
        #region 频率关联间隔
        /// <summary>
        /// 频率变化了，就更改相应的频次信息
        /// </summary>
        /// <param name="obj"></param>
        private void TemplatePinLvChanged(object obj)
        {
            if (YiZhuEditRow == null)
                return;

            // Matches on each entry's cGiveCode value; FirstOrDefault yields null when no entry
            // has the row's code.
            dynamic pinLvWu = GyPinLv.FirstOrDefault(w => YiZhuEditRow.FrequenceCode == w.Value("cGiveCode"));

            // An unknown code leaves the row and its sub rows unchanged.
            if (pinLvWu == null)
            {
                return;
            }
            YiZhuEditRow.FrequenceName = pinLvWu.Name.ToString();
            YiZhuEditRow.IntervalNum = (int)pinLvWu.Interval;
            YiZhuEditRow.IntervalUnit = pinLvWu.IntervalTimeUnit.ToString();
            YiZhuEditRow.IntervalPerformTimes = (int)pinLvWu.IntervalPerformFrequency;
            YiZhuEditRow.PerformDate = pinLvWu.StartTimeDesc.ToString();

            string type = RowTypeName(YiZhuEditRow);
            // The total is recalculated only for medicine or treatment rows, or when both
            // once-count and total-count are editable.
            if (YiZhuUtils.YzTypeMedicine.Equals(type) || YiZhuUtils.YzTypeTreat.Equals(type) || (YiZhuEditRow.IsOnceCountEdit && YiZhuEditRow.IsTotailCountEdit))
            {
                YiZhuEditRow.TotalNum = CalculateTotalNumberUtil.CalcTotalNum(YiZhuEditRow, type);
                // Fare quantity is TotalNum unless it is null or zero; with TotalNum 0 and
                // SingleNum 2, quantity 2 is passed.
                SetQuantity(YiZhuEditRow.YzFareDatas, (YiZhuEditRow.TotalNum ?? 0) == 0 ? YiZhuEditRow.SingleNum : YiZhuEditRow.TotalNum, YiZhuEditRow.SingleNum);
            }
            if (YiZhuEditRow.FyzNo == 0)
            {
                //设置明细的频率
                foreach (var row in QuerySubYiZhuInfo(YiZhuEditRow.YzNo) ?? new List<PatientYiZhuRec>())
                {
                    ///给执行的给途径赋值
                    row.DrugWayCode = YiZhuEditRow.DrugWayCode;
                    // Sub rows get the frequency fields but no total or fare recalculation.
                    row.FrequenceName = pinLvWu.Name.ToString();
                    row.IntervalNum = (int)pinLvWu.Interval;
                    row.IntervalUnit = pinLvWu.IntervalTimeUnit.ToString();
                    row.IntervalPerformTimes = (int)pinLvWu.IntervalPerformFrequency;
                    row.PerformDate = pinLvWu.StartTimeDesc.ToString();
                }

            }
        }
        #endregion

    }
}
