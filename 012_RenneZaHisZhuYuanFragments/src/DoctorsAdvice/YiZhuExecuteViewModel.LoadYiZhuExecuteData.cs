/*
 * Builds the list of doctor's orders that can be executed, with their execution counts and fees.
 * Previous results are cleared first. YzDatas is then filtered to approved orders (Virtue 1,
 * status Y) that have no NextPerformTime and whose frequency code matches a GyPinLvDatas row with
 * BypassMode false. A second pass applies per-row checks and sets some rows to a one-time
 * frequency. The remaining rows become YiZhuInfoDatas, and their YzNo values are used to load
 * operation logs. CalculateExecuteAndPrice uses those logs, GyPinLvDatas and EndTime to fill the
 * execution data, after which counts and fee totals are summed and FilterPiShi runs.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuExecuteViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 加载医嘱执行数据
        /// </summary>
        /// <returns></returns>
        public async Task LoadYiZhuExecuteData()
        {
            // All four collections are cleared before loading, so if no order qualifies or loading
            // throws, they stay null instead of showing the previous patient's data.
            this.YzExecuteDatas = null;
            this.YiZhuFareDatas = null;
            this.YiZhuInfoDatas = null;
            this.YiZhuInfoModelDatas = null;//已执行治疗项目
            // The flag is read once so that every filter and rewrite below uses the same value.
            bool ztAddFare = IsZtAddFrae;//是否生成子嘱收费记录

            Loading?.Show("正在获取医嘱");//正在获取医嘱
            try
            {
                //筛选出需要医嘱执行单的医嘱
                var yiZhuRows = YzDatas.FindAll(yzRow =>
                     (!IsAuditExecute || yzRow.ItemType != 5 || yzRow.YjType != 1) //不显示“药品+试敏”组合医嘱
                     && ((yzRow.Status != YzStatusEnum.P && yzRow.Status != YzStatusEnum.D) || !this.IsStopNotExecuteYz) //已停止未执行的医嘱不显示     
                     && yzRow.Virtue == 1//可执行医嘱
                     && yzRow.Status == YzStatusEnum.Y//审核通过             
                     && (!yzRow.IsZt || (yzRow.IsZt && ztAddFare && yzRow.YzFareDatas?.Count > 0)) //组合医嘱 并存在需要收费的子嘱时，则生生成执行记录
                     && !yzRow.IsFirstAll//不是术前所有项目
                     && yzRow.NextPerformTime == null //非临时医嘱
                     && GyPinLvDatas.Select(GiveRateRow.Of).FirstOrDefault(o => o.GyFreq == yzRow.FrequenceCode)?.BypassMode == false //非限制品种
                     );

                // Collects the rows that pass the per-row checks below, in the same order as
                // yiZhuRows.
                List<PatientYiZhuRec> tmpData = new List<PatientYiZhuRec>();

                //医嘱效期判断
                foreach (PatientYiZhuRec yiZhuRow in yiZhuRows)
                {
                    if (IsAuditExecute && yiZhuRow.ItemType == 5 && yiZhuRow.YjType == 1)//不显示“药品+试敏”组合医嘱
                        continue;

                    if ((yiZhuRow.Status == YzStatusEnum.P || yiZhuRow.Status == YzStatusEnum.D) && this.IsStopNotExecuteYz)//已停止未执行的医嘱不显示
                        continue;

                    if (yiZhuRow.Virtue == 1 && yiZhuRow.Status == YzStatusEnum.Y//审核通过的可执行医嘱
                        && (!yiZhuRow.IsZt || (yiZhuRow.IsZt && ztAddFare && yiZhuRow.YzFareDatas?.Count > 0))
                        && !yiZhuRow.IsFirstAll//非术前所有药品
                        && yiZhuRow.NextPerformTime == null)//非临时医嘱
                    {
                        // Looks up the row's frequency again because the pass below needs
                        // IsFixedTime and FirstOddityOpr from it.
                        dynamic pinLv = GyPinLvDatas.Select(GiveRateRow.Of).FirstOrDefault(o => o.GyFreq == yiZhuRow.FrequenceCode);

                        //生成子嘱收费记录的医嘱未找到频率时，按一次执行的频率处理
                        if (pinLv == null && yiZhuRow.IsZt && ztAddFare && yiZhuRow.YzFareDatas?.Count > 0)
                        {
                            // Falls back to the "YL" frequency, which the later rewrite also
                            // assigns to combined orders.
                            pinLv = GyPinLvDatas.Select(GiveRateRow.Of).FirstOrDefault(o => o.GyFreq == "YL");
                            if (pinLv == null)
                            {
                                WdWinUtils.Alert("医嘱（" + yiZhuRow.YzThing + "）未找到一次执行的频率，不能生成执行记录！", "温馨提示");
                                continue;
                            }
                        }

                        if (pinLv == null)
                        {
                            WdWinUtils.Alert(string.Format("医嘱（{0}）的频率（{1}）未维护，不能执行！", yiZhuRow.YzThing, yiZhuRow.FrequenceCode), "温馨提示");
                            continue;
                        }

                        // For fixed-time frequencies, only the last time in FirstOddityOpr is
                        // compared with the send time. For example, with "08:00,16:00" and a send
                        // time of 17:30, the check builds 16:00:00 on the same day, which is
                        // earlier, so the row is skipped.
                        if (pinLv.IsFixedTime == 1)
                        {
                            var tmpStr = Convert.ToString(pinLv.FirstOddityOpr);
                            var tmpArr = tmpStr.Split(',');
                            var tmpa = yiZhuRow.SendDate.ToString("yyyy-MM-dd") + " " + tmpArr[tmpArr.Length - 1] + ":00";
                            var tmpdate = DateTimeUtil.GetDateTime(tmpa, DateTimeUtil.DateFormatLong);
                            //开始执行时间大于第一次执行的时间，则不添加执行时间
                            if (tmpdate < yiZhuRow.SendDate)
                            {
                                continue;
                            }
                        }
                    }

                    // This also accepts status C. A combined order with fare sub-items is shown
                    // like a one-time order: one execution every hour, with frequency "YL".
                    if (yiZhuRow.Virtue == 1 && (yiZhuRow.Status == YzStatusEnum.Y || yiZhuRow.Status == YzStatusEnum.C) && yiZhuRow.IsZt & ztAddFare && yiZhuRow.YzFareDatas?.Count > 0)
                    {
                        //生成子嘱的长嘱按照临时嘱的方式进行展示
                        yiZhuRow.IntervalUnit = "HOUR";
                        yiZhuRow.IntervalNum = 1; //默认间隔1小时
                        yiZhuRow.IntervalPerformTimes = 1; //默认执行一次
                        yiZhuRow.FrequenceCode = "YL"; ;//频率变为一次
                    }
                   
                    tmpData.Add(yiZhuRow);
                }
                
                if (tmpData?.Count > 0)
                {
                    // From here on, the code works on YiZhuInfoDatas, not tmpData.
                    this.YiZhuInfoDatas = new ObservableCollection<PatientYiZhuRec>(tmpData);
                    //0-在执行的长嘱是否包含了一次执行和临时医嘱，执行全部
                    //1-查询当前还有未执行的项
                    List<long>  yzNos = new List<long>();
                    // Gathers the order numbers for the log query and marks each row as a
                    // long-order execution, unless an executable row has a missing or zero
                    // interval or perform count.
                    foreach (var yzInfo in this.YiZhuInfoDatas)
                    {
                        yzNos.Add(yzInfo.YzNo);
                        yzInfo.IsLongYzExecute = true;
                        if (yzInfo.Virtue == 1)
                        {
                            if ((yzInfo.IntervalNum ?? 0) == 0)
                            {
                                yzInfo.IsLongYzExecute = false;
                                continue;
                            }
                            else if((yzInfo.IntervalPerformTimes ?? 0) == 0)
                            {
                                yzInfo.IsLongYzExecute = false;
                                continue;
                            }
                        }
                    }

                    // The operation logs must be loaded before CalculateExecuteAndPrice, because
                    // it uses them together with the frequencies and EndTime.
                    this.OptLogDatas = await LoadYzOptLogData(yzNos, this.PatientKey);
                    CalculateExecuteAndPrice(this.YiZhuInfoDatas.ToList(), this.OptLogDatas, GyPinLvDatas, this.EndTime);
                    // Selects the first row by default; the list is known to be non-empty at this
                    // point.
                    this.YiZhuInfoRow = this.YiZhuInfoDatas[0];

                    //begin计算f费用
                    int YzFareRowCount = 0;
                    decimal YzFareSum = 0;

                    foreach (var mod in this.YiZhuInfoDatas)
                    {
                        // Only rows with at least one execution count toward the fee row count and
                        // the summed Money.
                        if (mod.ExecuteCount > 0)
                        {
                            YzFareRowCount += 1;
                            var yzmoney = mod.Money;
                            YzFareSum += yzmoney;
                        }
                    }
                    // Both totals are stored as strings for display.
                    this.YzFareRowCount = YzFareRowCount.ToString();
                    this.YzFareSum = YzFareSum.ToString();
                    //end计算费用

                    this.FilterPiShi();
                }

            }
            catch (Exception ex)
            {
                // Any failure in filtering, log loading or calculation ends up here. The message
                // goes to the console, and the user sees a generic load-failed error.
                Console.WriteLine(ex.Message);
                this.ShowErrorMsg("加载数据失败", IconType.Error);
            }
            finally
            {
                // Runs on both success and failure, so the loading indicator shown above is always
                // hidden.
                Loading?.Hide();
            }
        }
    }
}
