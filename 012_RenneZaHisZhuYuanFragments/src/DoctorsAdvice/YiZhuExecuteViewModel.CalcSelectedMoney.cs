/*
 * Totals the estimated cost of the listed orders whose IsPs flag is false and shows it in
 * PatientFareInfo. Each order's cost lines are summed as quantity times price. Orders with Virtue
 * 1 are also multiplied by a count that comes from their matching frequency in GyPinLvDatas.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common.Utils;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuExecuteViewModel: ListViewModel<ExpandoObject>
    {
        public YiZhuExecuteViewModel()
        {
            log = LogManager.GetLogger(typeof(YiZhuExecuteViewModel));
        }

        private void CalcSelectedMoney()
        {
            decimal money = 0;
            foreach (var yzRow in YiZhuInfoDatas.ToList().FindAll(a=>a.IsPs == false) ?? new List<PatientYiZhuRec>())
            {
                decimal times = 1;
                if (yzRow.Virtue == 1)
                {
                    //药品
                    if (string.IsNullOrWhiteSpace(yzRow.FrequenceCode))
                    {
                        // Such orders add nothing to the total, not even their cost lines.
                        continue;
                    }
                    var freq = GyPinLvDatas.Select(GiveRateRow.Of).FirstOrDefault(v => v.GyFreq == yzRow.FrequenceCode);
                    if (freq != null)
                    {
                        // Any fractional part of Rate is dropped by this cast.
                        var cs = (int)freq.Rate;
                        var interval = 1;
                        var measure = "d";
                        times = CalculateTotalNumberUtil.GetPlCs(cs, interval, measure);
                        // A result below 1 is raised to 1 so the order still counts once; without
                        // a matching frequency, times also stays 1.
                        if (times < 1) times = 1;
                    }
                }

                decimal itemMoney = 0;
                foreach (ZyYzCostRecExt x in yzRow.YzFareDatas ?? Enumerable.Empty<ZyYzCostRecExt>())
                {
                    // For example, quantity 2 at price 3.5 with times 3 adds 21.
                    itemMoney += x.Quantity * x.Price * times;
                }
                money += itemMoney;
            }
            PatientFareInfo = $"费用：{money}";
        }
    }
}
