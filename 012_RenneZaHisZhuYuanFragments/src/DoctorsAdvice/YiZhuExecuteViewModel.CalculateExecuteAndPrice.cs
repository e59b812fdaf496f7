/*
 * Expands each order into dated execution slots for the window ending at endTime, then prices
 * those executions and writes the slots, count, unit price and total back onto the order. Orders
 * with Virtue 1 are walked one day at a time. The walk uses the rule string of the order's
 * matching frequency row in gyPinLvDatas and drops slots before the send date, past the pre-stop
 * time or inside the stop spans that CalculateStopSpan builds from the operation log. All other
 * orders get a single slot at their send date. Pricing multiplies each cost row by the execution
 * count, or rounds up a split quantity for first-day-all orders.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuExecuteViewModel : ListViewModel<ExpandoObject>
    {

        /// <summary>
        /// Changes the items of yiZhuInfoDatas in place and returns nothing. Rows of gyPinLvDatas
        /// are read dynamically through cGiveCode, PjLabelCode, DmName, Invalid and Span, and
        /// endTime bounds how far ahead slots are generated.
        /// </summary>
        internal static void CalculateExecuteAndPrice(List<PatientYiZhuRec> yiZhuInfoDatas, List<ZyYzOperateRec> optLogDatas, List<dynamic> gyPinLvDatas, DateTime endTime)
        {
            // These are shared across orders but reset for each one: executeCount at the top of
            // each iteration, and price and money in both branches of the pricing step, so no
            // total carries over to the next order.
            int executeCount = 0;
            decimal price = 0;
            decimal money = 0;
            foreach (var yzItem in yiZhuInfoDatas)
            {
                List<dynamic> yzExecuteDatas = new List<dynamic>();
                executeCount = 0;
                // Every continue in this branch also skips the write-back at the end of the loop,
                // so a skipped order keeps its existing YzExecuteDatas, ExecuteCount, Price and
                // Money.
                if (yzItem.Virtue == 1)
                {
                    if (yzItem.Status < 3 || yzItem.Status > 6)
                    {
                        //不是未执行～欠费的不生成执行表
                        continue;
                    }
                    string unit = yzItem.IntervalUnit;
                    int intervalNum = yzItem.IntervalNum??0;
                    int intervalCount = yzItem.IntervalPerformTimes??0;
                    if (intervalNum == 0 || intervalCount == 0 || string.IsNullOrWhiteSpace(unit))
                    { //异常，不生成执行表
                        continue;
                    }
                    // Picks the frequency row whose cGiveCode equals the order's FrequenceCode; if
                    // codes repeat, the first match wins.
                    dynamic itemPinLv = gyPinLvDatas.FirstOrDefault(item => ((object)item).Value("cGiveCode") == yzItem.FrequenceCode);
                    if(itemPinLv==null)
                    {//异常，不生成执行表
                        WdWinUtils.Alert(string.Format("医嘱({0})表示的频率({1})不存在，暂无法生成执行表", yzItem.YzThing, yzItem.FrequenceCode), "提示");
                        continue;
                    }
                    string ruleStr =Convert.ToString(itemPinLv.PjLabelCode);
                    if (string.IsNullOrWhiteSpace(ruleStr))
                    {//异常，不生成执行表
                        WdWinUtils.Alert(string.Format("医嘱({0})表示的频率({1})的生成规则不正确，暂无法生成执行表", yzItem.YzThing, itemPinLv.DmName), "提示");
                        continue;
                    }
                    // A rule of "#" means run now: the slot time comes from the current clock, and
                    // the walk starts on endTime's day, so normally only that one day is expanded.
                    bool isImmediate = "#".Equals(ruleStr); //是否立即执行
                    bool isFirstAll = false; //是否第一天所有时间都能执行
                    DateTime next = endTime;
                    // runEndTime can only move earlier. For Status 4 or 5 it is clamped to
                    // InvalidDate, which must then have a value or .Value throws.
                    DateTime runEndTime = endTime; //医嘱的终止时间，要取前一个和后三天的最大值
                    if (isImmediate) { 
                        next = endTime; 
                    } 
                    else if (yzItem.Status==3)//医嘱 待执行状态
                    {
                        if (yzItem.IsFirstAll) {
                            isFirstAll = true;
                        }
                        // A Status 3 order starts from its send date; the other statuses resume
                        // from NextPerformTime when it is set, else from SendDate.
                        next = yzItem.SendDate;
                    }
                    else
                    {
                        if (yzItem.Status==4 || yzItem.Status==5)
                        {
                            DateTime stopDate = yzItem.InvalidDate.Value;
                            if (runEndTime.CompareTo(stopDate) > 0)  {
                                runEndTime = stopDate;
                            }
                        }
                        if (!yzItem.NextPerformTime.HasValue)
                        {
                            next = yzItem.SendDate;
                        }
                        else
                        {
                            next = yzItem.NextPerformTime.Value;
                        }
                    }
                    if (next.CompareTo(runEndTime) > 0)
                    {
                        continue;
                    }
                    // Computed once for the whole range. A slot is skipped when BeginDate <=
                    // runDate < EndDate, so the resume moment itself can run.
                    List<YzSupendDate> stopDates = CalculateStopSpan(optLogDatas, yzItem, next, runEndTime);
                    // Each pass covers one calendar day: next is truncated to midnight, the rule's
                    // slots for that day are tested, and then next jumps span days ahead.
                    while (next.CompareTo(runEndTime) <= 0)
                    {
                        next = DateTimeUtil.DateTimeToStart(next);
                        // arrRule holds the comma-separated clock times. arrTime is used only when
                        // Invalid is true; its part 0 lists the allowed weekdays joined by '&' and
                        // its part 1 holds the one clock time.
                        string[] arrRule = ruleStr.Split(new char[] { ',' });
                        string[] arrTime = ruleStr.Split(new char[] { '|' });
                        dynamic arrInvalid = itemPinLv.Invalid;
                        string strNextDate = DateTimeUtil.DateFormatString(next, DateTimeUtil.DateFormatShort);
                        // Minute offset for first-day slots that get moved past the send date. It
                        // starts at 25 each day and grows by one per moved slot, so moved slots
                        // stay distinct.
                        int minute = 25;
                        foreach (string strRule in arrRule)
                        {
                            dynamic exeItem = new ExpandoObject();
                            string ymd = strRule + " ";
                            if (isImmediate) {
                                ymd = DateTime.Now.ToString("HH:mm ");
                            } else {
                                if (Convert.ToBoolean(arrInvalid)) {
                                    ymd = arrTime[1] + " ";
                                }
                            }
                            // Joins the day taken from next with the slot's time string and parses
                            // it in the long format; in weekday mode every rule entry uses the
                            // same time from arrTime[1].
                            exeItem.runDate = DateTimeUtil.StringToFormatDate(strNextDate + " " + ymd, DateTimeUtil.DateFormatLong);

                            if (Convert.ToBoolean(arrInvalid))
                            {
                                string week = DateTimeUtil.DateWeekOfDay(exeItem.runDate);
                                // Weekday mode drops slots whose weekday is not in arrTime[0]; the
                                // test is a substring check on the whole list.
                                if (!arrTime[0].Contains(week))
                                {
                                    continue;
                                }
                            }
                            if (yzItem.PreStopTime.HasValue)
                            {//意向暂停时间
                                DateTime preStopTime = yzItem.PreStopTime.Value;
                                if (exeItem.runDate.CompareTo(preStopTime) > 0)
                                {
                                    // Once the pre-stop time is passed no later slot can count, so
                                    // next is pushed beyond runEndTime. After the span is added
                                    // below, the while loop ends, but NextPerformTimeAfterRun is
                                    // still set from it.
                                    next = runEndTime.AddHours(1);
                                    break;
                                }
                            }
                            // Without first-day-all, a slot earlier than the send date is dropped;
                            // with it, earlier slots on the first day still count.
                            if (!isFirstAll && yzItem.SendDate.CompareTo(exeItem.runDate) > 0)
                            {
                                //还没到起嘱时间,而且不是（长期且【医嘱 执行状态为-待执行】的且第一天能执行所有）的
                                continue;
                            }
                            List<YzSupendDate> sds = stopDates.FindAll(item => {
                                return exeItem.runDate.CompareTo(item.BeginDate) >= 0 && exeItem.runDate.CompareTo(item.EndDate) < 0;
                            });
                            if (sds != null && sds.Count() > 0)
                            {//此时间处于停止时间内不能执行
                                continue;
                            }
                            // Every slot that passes all filters counts once toward executeCount,
                            // which drives the charge below.
                            executeCount++;
                            if (isFirstAll) {
                                if (yzItem.SendDate.CompareTo(exeItem.runDate) < 0) {
                                    //超过第一天了，以后的时间都要小秒分
                                    isFirstAll = false;
                                }
                            }
                            // Example: with SendDate 10:00, rule "08:00,12:00,16:00" and
                            // first-day-all, 08:00 is recorded as 10:25. Then 12:00 is later than
                            // SendDate, so isFirstAll turns off and 12:00 and 16:00 are kept as
                            // is, giving three executions. A slot exactly at SendDate also takes
                            // this branch.
                            if (isFirstAll || yzItem.SendDate.CompareTo(exeItem.runDate) >= 0)
                            {//第一天起嘱时间在之前，并且该时间为第一天的，那么只能执行起嘱之后的时间
                                dynamic exeTime = new ExpandoObject();
                                // If adding the offset would cross midnight, the slot is clamped
                                // to the end of the send date's day instead; SendDate 23:50 gives
                                // DayToEnd rather than 00:15 the next day.
                                if (!yzItem.SendDate.ToString("yyyyMMdd").Equals(yzItem.SendDate.AddMinutes(minute).ToString("yyyyMMdd")))
                                {
                                    exeTime.runDate = DateTimeUtil.DayToEnd(yzItem.SendDate);
                                }
                                else
                                {
                                    exeTime.runDate = yzItem.SendDate.AddMinutes(minute);
                                }
                                ++minute;
                                yzExecuteDatas.Add(exeTime);
                            }
                            else
                            {
                                dynamic exeTime = new ExpandoObject();
                                exeTime.runDate = exeItem.runDate;
                                yzExecuteDatas.Add(exeTime);
                            }
                        }
                        // First-day-all applies only to the first day walked.
                        isFirstAll = false;
                        int span = 1;
                        string specific_date = "";//具体日期
                        // specific_date is the clock time that the next perform time is built
                        // from: the first rule time normally, or arrTime[1] in weekday mode.
                        if (isImmediate)
                        {//#不处理
                            specific_date = strNextDate;
                        }
                        else if (Convert.ToBoolean(arrInvalid))
                        {//是否按照星期
                            specific_date = arrTime[1];
                        }
                        else
                        {
                            specific_date = arrRule[0];
                        }
                        dynamic itemSpan = itemPinLv.Span;
                        // A Span on the frequency row sets the day step directly; otherwise
                        // weekday mode computes it, and any other rule steps one day.
                        if (Convert.ToString(itemSpan)!=null && Convert.ToString(itemSpan).Length > 0)//是否有切换周期
                        {
                            span = Convert.ToInt32(itemSpan);
                        }
                        else if (Convert.ToBoolean(arrInvalid))//是否按星期设置执行时间
                        {
                            int indexOfCurrentDayOfWeek = 0;
                            // Example: with listed days D1&D2&D3 and next falling on D3, the index
                            // wraps to 0 and span becomes the 1 to 7 days until the next D1. If
                            // next's weekday is not listed, the step goes to the nearest listed
                            // day ahead.
                            string[] days = arrTime[0].Split(new char[] { '&' });
                            string currentDayOfWeek = DateTimeUtil.DateWeekOfDay(next);
                            if (arrTime[0].Contains(currentDayOfWeek))
                            {
                                for (int i = 0; i < days.Length; i++)
                                {
                                    if (currentDayOfWeek.Equals(days[i]))
                                    {
                                        indexOfCurrentDayOfWeek = i;
                                        break;
                                    }
                                }
                                int nextIndexOfDayOfWeek;
                                if (indexOfCurrentDayOfWeek + 1 < days.Length)
                                {
                                    nextIndexOfDayOfWeek = indexOfCurrentDayOfWeek + 1;
                                }
                                else
                                {
                                    nextIndexOfDayOfWeek = 0;
                                }
                                string nextDayOfWeek = days[nextIndexOfDayOfWeek];
                                for (int i = 1; i < 8; i++)
                                {
                                    DateTime current = next.AddDays(i);
                                    if (nextDayOfWeek.Equals(DateTimeUtil.DateWeekOfDay(current)))
                                    {
                                        span = i;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 1; i < 8; i++)
                                {
                                    DateTime current = next.AddDays(i);
                                    if (arrTime[0].Contains(DateTimeUtil.DateWeekOfDay(current)))
                                    {
                                        span = i;
                                        break;
                                    }
                                }
                            }
                        }
                        next = next.AddDays(span);
                        // This is recomputed on every pass, so after the loop
                        // NextPerformTimeAfterRun holds the day the walk stopped at, combined with
                        // specific_date.
                        DateTime nextPerformTime = DateTimeUtil.StringToFormatDate(DateTimeUtil.DateFormatString(next, DateTimeUtil.DateFormatShort) + " " + specific_date + " ", DateTimeUtil.DateFormatLong);
                        yzItem.NextPerformTimeAfterRun = nextPerformTime;
                    }
                }
                else
                {//临时医嘱的只能执行一次
                    // Orders that are not Virtue 1 get exactly one slot at SendDate, whatever
                    // their Status or endTime.
                    dynamic exeItem = new ExpandoObject();
                    exeItem.runDate = yzItem.SendDate;
                    yzExecuteDatas.Add(exeItem);
                    executeCount = 1;
                }
                // Charges accrue only when IsZt is false and PriceTang is 0; otherwise both
                // amounts are zero.
                if (!yzItem.IsZt && yzItem.PriceTang == 0)
                {//执行后收费并且不为单贴
                    money = 0;
                    price = 0;
                    if (yzItem.YzFareDatas?.Count>0)
                    {//只有执行后收费，价格才准确
                        foreach (ZyYzCostRec cost in yzItem.YzFareDatas)
                        {
                            decimal quantity = cost.Quantity;
                            decimal costPrice = cost.RetailPrice;
                            // price is overwritten for each cost row, so it ends as quantity times
                            // retail price of the last row.
                            price = quantity * costPrice;
                            // Uses the order's IsFirstAll, not the local flag, so this rounding
                            // path applies whenever the order is marked first-day-all. TryParse
                            // leaves 0 on failure, and total is 1, so the result is whole units:
                            // SingleNum 0.5 over 3 executions with retain 0 gives ceiling(1.5) = 2
                            // units times the retail price.
                            if (yzItem.IsFirstAll) {
                                decimal total = 1; //固定1，计算每单位能拆分的最小数量
                                decimal singleCount = 1, retain = 0;
                                decimal.TryParse(cost.SingleNum?.ToString() ?? "0", out singleCount);
                                decimal.TryParse(cost.SurplusNum?.ToString() ?? "0", out retain);
                                decimal.TryParse(cost.DictMeterFactor?.ToString() ?? "0", out retain);
                                money += Math.Ceiling((singleCount * executeCount - retain) / total) * costPrice;
                            }
                            else { 
                                // Example: quantity 2 at 3.5 over 3 executions adds 21.
                                money += quantity * costPrice * executeCount;
                            }
                        }
                    }
                }
                else
                {
                    money = 0;
                    price = 0;
                }
                // Results are written onto the order for the caller; each YzExecuteDatas entry is
                // an ExpandoObject with a single runDate member.
                yzItem.YzExecuteDatas = yzExecuteDatas;
                yzItem.ExecuteCount = executeCount;
                yzItem.Price = price;
                yzItem.Money = money;
            }
        }
    }
}
