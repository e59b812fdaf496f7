/*
 * Works out a hospitalized patient's other fees month by month, from the admission date up to a
 * chosen calculation date, compares that with what has already been recorded, and posts the
 * settlement. InitDatas must run first. It loads the fee history into HaveChangedMoney, creates
 * the save command, sets isInited, and then assigns CalcDate, whose setter runs CalcMothFare.
 * CalcMothFare builds one row per month in YearMonthDatas and splits the difference from
 * HaveChangedMoney into ChargeMoney or BackMoney. SaveFareCalc sends their sum and marks
 * PatientInfo as calculated.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Command;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using System.Dynamic;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public class YzOtherFareCalcViewModel : FragmentViewModel
    {
        #region 属性

        private Fragment _fragment;

        public Fragment Fragment
        {
            get { return _fragment; }
            internal set { _fragment = value; }
        }

        
        public ZyFareOtherCalc PatientInfo
        {
            get => (ZyFareOtherCalc) GetValue(nameof(PatientInfo));
            set => SetValue(value, nameof(PatientInfo));
        }

        public decimal HaveChangedMoney
        {
            get => GetDecimal(nameof(HaveChangedMoney));
            set => SetValue(value, nameof(HaveChangedMoney));
        }

        public decimal BackMoney
        {
            get => GetDecimal(nameof(BackMoney));
            set => SetValue(value, nameof(BackMoney));
        }

        public decimal ChargeMoney
        {
            get => GetDecimal(nameof(ChargeMoney));
            set => SetValue(value, nameof(ChargeMoney));
        }

        public decimal PatientTotalMoney
        {
            get => GetDecimal(nameof(PatientTotalMoney));
            set => SetValue(value, nameof(PatientTotalMoney));
        }

        public List<ZyFareOther> PatientOtherFareDatas
        {
            get => (List<ZyFareOther>) GetValue(nameof(PatientOtherFareDatas));
            set => SetValue(value, nameof(PatientOtherFareDatas));
        }

        /// <summary>
        /// Each row is an ExpandoObject carrying monthSelValue, calcDays, dayMoney and totalDay,
        /// one per month from admission to the calculation month.
        /// </summary>
        public List<dynamic> YearMonthDatas
        {
            get => (List<dynamic>) GetValue(nameof(YearMonthDatas));
            set => SetValue(value, nameof(YearMonthDatas));
        }

        /// <summary>
        /// 计算月份
        /// </summary>
        public DateTime CalcDate
        {
            get => GetDateTime(nameof(CalcDate));
            set
            {
                SetValue(value, nameof(CalcDate));
                // Every assignment recomputes the monthly breakdown, but CalcMothFare returns at
                // once until isInited is true.
                CalcMothFare();
            }
                
        }

        public ICommand CommandSaveFareCalc
        {
            get => (ICommand) GetValue(nameof(CommandSaveFareCalc));
            set => SetValue(value, nameof(CommandSaveFareCalc));
        }

        #endregion

        #region 函数方法

        private bool isInited;
        public async void InitDatas()
        {
            try
            {
                Loading?.Show();
                // If loading fails, the exception is rethrown and lands in the catch below, so the
                // command, isInited and CalcDate are never set.
                await LoadPatientFareDatas();
                CommandSaveFareCalc = new ActionCommand(SaveFareCalc);
                // The flag must be set before CalcDate is assigned, or the setter's recalculation
                // would return without doing anything.
                isInited = true;
                // Starts the screen on the patient's stored calculation date, which also triggers
                // the first CalcMothFare run.
                CalcDate = (DateTime)PatientInfo.CalcDate;
            }
            catch (Exception)
            {
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载其他费用历史记录
        /// </summary>
        /// <returns></returns>
        private async Task LoadPatientFareDatas()
        {
            try
            {
                var datas = await ServiceRequestV2.Get(SysConstant.PatientLivingFareDatas).Arg("patientCode", PatientInfo.PatientCode).RequestList<ZyFareOther>("载入费用历史记录");
                PatientOtherFareDatas = datas;
                // Adds the history's DayTotal values, rounded to 2 places, to the amount already
                // calculated for the patient. For example, totals of 100.004 and 50 round to
                // 150.00, and with CalcMoney 300 this gives 450.00.
                HaveChangedMoney = Math.Round(datas.Select(p => p.DayTotal).Sum(), 2) + PatientInfo.CalcMoney; //已计算过的费用
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "错误");
                // Rethrows after the alert so that InitDatas stops at this step.
                throw;
            }
        }

        /// <summary>
        /// 计算月份的保留费用
        /// </summary>
        private void CalcMothFare()
        {
            try
            {
                if (!isInited)
                    return;
                var data = new List<dynamic>();
                var patientInfo = PatientInfo;
                var monthMoney = patientInfo.MonthMoney;
                var dayMonty = patientInfo.DayMoney;
                var isDayMoney = dayMonty > 0;
                // A patient with both a day rate and a month amount is refused, and the earlier
                // totals and rows are left unchanged.
                if (isDayMoney && patientInfo.MonthMoney > 0)
                {
                    WdWinUtils.Alert("历史发生费用超过3000元，请整月收取，不允许再按天累加收取", "提示");
                    return;
                }
                var calcDate = CalcDate;
                decimal allTotalDayMoney = 0;
                dynamic aMonthObj = new ExpandoObject();
                var inhosDate = patientInfo.InHospitalDate;
                // The first month runs from the admission day to the month's end, inclusive:
                // admitted on the 20th of a 31-day month gives 12 days.
                var inHosMonthsDay = DateTimeUtil.GetMonthsLastDay(inhosDate);
                var inhosDays = inHosMonthsDay.Day;
                // The day rate is DayMoney when it is positive, otherwise MonthMoney divided by
                // the days in that month, to 2 places, so 3100 over 31 days gives 100.
                var aDayMoney = (isDayMoney?dayMonty:NumberUtil.GetAmount(monthMoney / inhosDays, 2));
                var inhosTemp = inhosDays - inhosDate.Day + 1;
                aMonthObj.monthSelValue = inhosDate.ToString(DateTimeUtil.DateFormatShort);
                aMonthObj.calcDays = inhosTemp;
                aMonthObj.dayMoney = aDayMoney;
                // When the calculation date falls in the admission month, only the days from
                // admission through the calculation date count: admitted on the 5th and calculated
                // on the 14th gives 10. The flat month amount applies only when this covers the
                // whole month and billing is monthly.
                if (inhosDate.Year == calcDate.Year && inhosDate.Month == calcDate.Month)
                {
                    inhosTemp = calcDate.Day - inhosDate.Day + 1;
                    aMonthObj.calcDays = inhosTemp;
                    aMonthObj.totalDay = (inhosTemp == inhosDays && !isDayMoney) ? monthMoney : NumberUtil.GetTotalAmount(aDayMoney, inhosTemp, 2);
                    allTotalDayMoney += aMonthObj.totalDay;
                    data.Add(aMonthObj);
                    // A positive difference is an extra charge. A zero or negative difference goes
                    // into BackMoney as a signed value, and the other field is set to zero.
                    var nowMoney = allTotalDayMoney - HaveChangedMoney; //当前要收的费用
                    if (nowMoney > 0)
                    {
                        ChargeMoney = nowMoney;
                        BackMoney = 0;
                    }
                    else
                    {
                        BackMoney = nowMoney;
                        ChargeMoney = 0;
                    }
                    PatientTotalMoney = allTotalDayMoney;
                    YearMonthDatas = data;
                    return;
                }
                data.Add(aMonthObj);
                aMonthObj.totalDay = (inhosTemp == inhosDays && !isDayMoney) ? monthMoney : NumberUtil.GetTotalAmount(aDayMoney, inhosTemp, 2);
                allTotalDayMoney += aMonthObj.totalDay;

                // Walks each whole month strictly between the admission month and the calculation
                // month, stopping as soon as the year and month match CalcDate.
                for (var i = 1; ; i++)
                {
                    // Offsets are always taken from the admission date rather than chained from
                    // the previous month.
                    var temp = inhosDate.AddMonths(i);
                    if (temp.Year == calcDate.Year && temp.Month == calcDate.Month)
                        break;
                    inHosMonthsDay = DateTimeUtil.GetMonthsLastDay(temp);
                    inhosDays = inHosMonthsDay.Day;
                    aDayMoney = (isDayMoney?dayMonty:NumberUtil.GetAmount(monthMoney / inhosDays, 2));
                    dynamic aMonthObjL = new ExpandoObject();
                    aMonthObjL.monthSelValue = inHosMonthsDay.ToString(DateTimeUtil.DateFormatShort);
                    aMonthObjL.calcDays = inhosDays;
                    aMonthObjL.dayMoney = aDayMoney;
                    // Whole months use the flat MonthMoney under monthly billing, and the day rate
                    // over every day of the month under daily billing.
                    aMonthObjL.totalDay = !isDayMoney ? monthMoney : NumberUtil.GetTotalAmount(aDayMoney, inhosDays, 2);
                    allTotalDayMoney += aMonthObjL.totalDay;
                    data.Add(aMonthObjL);
                }
                dynamic aMonthObjLL = new ExpandoObject();
                // The calculation month counts days 1 through CalcDate's day. Example with
                // MonthMoney 3100, admitted Jan 20 and calculated Mar 10: Jan counts 12 days at
                // 100, Feb takes the flat 3100, and Mar counts 10 days at 100.
                inHosMonthsDay = DateTimeUtil.GetMonthsLastDay(calcDate);
                inhosDays = inHosMonthsDay.Day;
                aDayMoney = (isDayMoney?dayMonty:NumberUtil.GetAmount(monthMoney / inhosDays, 2));
                inhosTemp = calcDate.Day;
                aMonthObjLL.monthSelValue = inHosMonthsDay.ToString(DateTimeUtil.DateFormatShort);
                aMonthObjLL.calcDays = inhosTemp;
                aMonthObjLL.dayMoney = aDayMoney;
                aMonthObjLL.totalDay = (inhosTemp == inhosDays && !isDayMoney) ? monthMoney : NumberUtil.GetTotalAmount(aDayMoney, inhosTemp, 2);
                allTotalDayMoney += aMonthObjLL.totalDay;
                data.Add(aMonthObjLL);
                // Same split as in the same-month branch: the amount still owed versus the amount
                // to refund.
                var to = allTotalDayMoney - HaveChangedMoney;
                if (to > 0)
                {
                    ChargeMoney = to;
                    BackMoney = 0;
                }
                else
                {
                    BackMoney = to;
                    ChargeMoney = 0;
                }
                PatientTotalMoney = allTotalDayMoney;
                YearMonthDatas = data;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "错误");
            }
        }

        /// <summary>
        /// 保存病人费用计算
        /// </summary>
        /// <param name="obj"></param>
        internal async void SaveFareCalc(Object obj)
        {
            var patientInfo = PatientInfo;
            // A patient already marked as calculated cannot be calculated again.
            if (patientInfo.IsCalcate == 1)
            {
                WdWinUtils.Alert("该患者的费用已计算，不允许重复计算", "提示");
                return;
            }
            //病人总收费
            var totalMoney = BackMoney + ChargeMoney;
            // Because one of the two is always zero after CalcMothFare, totalMoney is the signed
            // difference, and a negative value means a refund. A difference of exactly zero saves
            // without asking.
            if (BackMoney < 0)
            {
                if (!WdWinUtils.WinConfirm($"本次收费计算将退费{Math.Abs(BackMoney)}元，现在确定计算吗？", "提示"))
                    return;
            }
            else if (ChargeMoney > 0 && !WdWinUtils.WinConfirm($"本次收费计算将补收费{ChargeMoney}元，现在确定计算吗？", "提示"))
                return;
            try
            {
                var rs = await ServiceRequestV2.Post(SysConstant.PatientCalc).AddDataValues(new Dictionary<string, object>()
                {
                    {"patientCode", patientInfo.PatientCode},
                    {"totalMoney", totalMoney},
                    {"calcDate", DateTimeUtil.DateTimeToLongTimeStamp(CalcDate)}
                }).RequestAsync();
                // The local record is updated only after the request succeeds, which blocks a
                // second save on this screen and keeps the stored date and amount in step with the
                // server.
                patientInfo.IsCalcate=1;
                patientInfo.CalcDate = CalcDate;
                patientInfo.CalcMoney = totalMoney;
                
                WdWinUtils.Alert("计算成功", "提示");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "错误");
            }
        }
        #endregion
    }
}
