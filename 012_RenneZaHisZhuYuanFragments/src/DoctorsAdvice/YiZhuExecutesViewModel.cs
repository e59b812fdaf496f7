/*
 * Loads the hospital's current inpatients and executes the doctors' orders for the selected ones
 * as one batch, charging fees first. InitDatas must run before anything else. It reads system
 * parameters and cached lookup tables, sets isInited and only then assigns EndTime, whose setter
 * calls LoadPatients to fill PatientInfoDatas. ExecuteYiZhu takes the selected patients one at a
 * time. For each it filters the due orders, checks them, prices them through
 * YiZhuExecuteViewModel's static helpers, records the fare and then posts the execution. It writes
 * each patient's outcome code to ExecuteType.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Markup;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using static RenneZa.His.Common.His;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// View model behind the batch order-execution screen; its state lives in the base class's
    /// GetValue/SetValue store.
    /// </summary>
    public class YiZhuExecutesViewModel : ListViewModel<ExpandoObject>
    {
        #region --属性--

        /// <summary>
        /// Replaced as a whole by LoadPatients; the commands only change IsSelected and ExecuteType
        /// on its items.
        /// </summary>
        public List<ZhuYuanRegisterInfo> PatientInfoDatas
        {
            get => GetValue<List<ZhuYuanRegisterInfo>>();
            set => SetValue(value);
        }

        /// <summary>
        /// Billing cut-off day; every assignment reloads the patient list, but LoadPatients returns
        /// at once until InitDatas has set isInited.
        /// </summary>
        public DateTime EndTime
        {
            get => GetDateTime();
            set
            {
                SetValue(value);
                LoadPatients();
            }
        }

        /// <summary>
        /// Set in InitDatas to the current time, or to the current time plus the configured number
        /// of days.
        /// </summary>
        public DateTime EndShowTime
        {
            get => GetDateTime();
            set => SetValue(value);
        }

        /// <summary>
        /// Set in InitDatas to 23:59:59 of today.
        /// </summary>
        public DateTime StartShowTime
        {
            get => GetDateTime();
            set => SetValue(value);
        }

        public bool IsAllowInAdvanceExecute
        {
            get => GetBool();
            set => SetValue(value);
        }

        /// <summary>
        /// Read from SYS_PA_100023 with an empty default; when non-empty it replaces "2" as the
        /// exeOptCode sent to the server.
        /// </summary>
        public string AutoFlag { get; set; }

        /// <summary>
        /// Maps each department's Code, as a string, to its DepName.
        /// </summary>
        public Dictionary<dynamic, dynamic> DepartmentMap
        {
            get => GetValue<Dictionary<dynamic, dynamic>>();
            set => SetValue(value);
        }

        /// <summary>
        /// Stays false if InitDatas throws, so later EndTime changes make no service calls.
        /// </summary>
        private bool isInited;

        /// <summary>
        /// 是否排除停止医嘱 (PA_000265)
        /// </summary>
        public bool IsStopNotExecuteYz { get; set; }

        /// <summary>
        /// 是否帐套执行附材费用(PA_000338)
        /// </summary>
        public bool IsZtAddFrae { get; set; }

        public ICommand CommandSelectedRows
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        public ICommand CommandYzExecutes
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        /// <summary>
        /// Rate rows loaded once in InitDatas; used to look up an order's frequency and passed into
        /// price calculation.
        /// </summary>
        public List<dynamic> GyPinLvDatas { get; private set; }

        #endregion --属性--

        #region --方法--

        private void InitCommand()
        {
            this.CommandSelectedRows = new ActionCommand(OnSelectedRows);
            // Besides the handler, this command is built with an extra argument of 500.
            this.CommandYzExecutes = new ActionCommand(ExecuteYiZhu,500);
        }

        /// <summary>
        /// Must be called before the screen is used, because the commands are only created here.
        /// </summary>
        internal void InitDatas()
        {
            try
            {
                Loading?.Show();
                InitCommand();
                this.AutoFlag = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100023, "");
                this.DepartmentMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department)
                    .ToDictionary(k => k.Code.ToString(), v => v.DepName);

                this.GyPinLvDatas = HisLocalCacheUtil.LoadGiveRateData(true);
                // End of today, e.g. 23:59:59 on the current date; used both as StartShowTime and
                // as the first EndTime.
                var endTime = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                StartShowTime = endTime;
                // The parameter defaults to "2"; text that fails to parse leaves days at 0. For
                // example, "3" sets IsAllowInAdvanceExecute and puts EndShowTime three days from
                // now, while "0" keeps EndShowTime at now and leaves the flag false.
                int.TryParse(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100212, "2"), out var days);
                if (days == 0)
                {
                    EndShowTime = DateTime.Now;
                }
                else
                {
                    IsAllowInAdvanceExecute = true;
                    EndShowTime = DateTime.Now.AddDays(days);
                }

                IsStopNotExecuteYz = HisModule.HaveHisParam( ModuleId, HisSysParam.SYS_PA_100265, "1", "1")!;
                //是否帐套执行附材费用 
                //PA_100338 1，代表是帐套执行附材费用 ；其余的代表  是直接执行附材费用
                IsZtAddFrae = HisModule.HaveHisParam( ModuleId, HisSysParam.SYS_PA_100338, "1", "2")!;

                // The loader is hidden and isInited set before EndTime is assigned, so the
                // setter's LoadPatients runs and manages its own loader.
                Loading?.Hide();
                isInited = true;

                this.EndTime = endTime;
            }
            catch (Exception )
            {
                Loading?.Hide();
                // On failure isInited stays false, so no patient load happens until InitDatas
                // succeeds.
                ShowErrorMsg("加载基础数据出错，请点击右上角刷新按钮重新加载基础数据",IconType.Warning);
            }
        }


        #region --加载患者列表--

        /// <summary>
        /// async void: callers cannot await it, so every exception is caught here and shown as a
        /// message.
        /// </summary>
        private async void LoadPatients()
        {
            if (!isInited)
            {
                return;
            }

            try
            {
                Loading?.Show();
                var now = DateTime.Now;

                // The query window runs from twelve months ago to tomorrow; endLong is the
                // timestamp of the end of EndTime's day.
                var startDateTime = DateTimeUtil.DateFormatString(now.AddMonths(-12), DateTimeUtil.DateFormatLong);
                var endDateTime = DateTimeUtil.DateFormatString(now.AddDays(1), DateTimeUtil.DateFormatLong);
                var endLong = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DayToEnd(this.EndTime));

                var pageSize = 100;
                var pageIndex = 0;
                var patientList = new List<ZhuYuanRegisterInfo>();
                // Fetches pages of 100 until the accumulated count reaches Total. For example,
                // Total 250 loads pages 0, 1 and 2 (100, 200, 250 rows) and stops; Total 80 stops
                // after page 0.
                while (true)
                {
                    var vm = await ZhuYuanUtils.LoadPatientDatas(1, 2, startDateTime, endDateTime, "1", endLong,
                        "", pageSize, pageIndex);

                    patientList.AddRange(vm.DataList);
                    if (vm.Total > patientList.Count)
                    {
                        pageIndex = pageIndex + 1;
                    }
                    else
                    {
                        pageIndex = -1;
                    }

                    if (pageIndex <= 0)
                    {
                        break;
                    }
                }

                // Every loaded patient starts selected and with ExecuteType 0; an empty result
                // only shows a message and keeps the previous list.
                if (patientList.Count > 0)
                {
                    foreach (var p in patientList)
                    {
                        p.ExecuteType = 0;
                        p.IsSelected = true;
                    }

                    this.PatientInfoDatas = patientList;
                }
                else
                {
                    ShowErrorMsg("暂无病人！",IconType.Warning);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载病人列表出错！" + ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        #endregion

        #region --命令--

        /// <summary>
        /// A parameter of "1" selects every patient; any other value, including null, clears all
        /// selections.
        /// </summary>
        private void OnSelectedRows(object obj)
        {
            if (this.PatientInfoDatas == null)
            {
                return;
            }

            var select = string.Equals("1", obj?.ToString());
            foreach (var v in this.PatientInfoDatas)
            {
                v.IsSelected = select;
            }
        }

        /// <summary>
        /// Runs patients in sequence. A failure for one patient is alerted and the loop moves on to
        /// the next.
        /// </summary>
        private async void ExecuteYiZhu(object obj)
        {
            // Resets the outcome of every patient, not only the selected ones, so stale codes from
            // an earlier run disappear.
            if (this.PatientInfoDatas != null)
            {
                foreach (var p in this.PatientInfoDatas)
                {
                    p.ExecuteType = 0;
                }
            }

            var selectedPatients = this.PatientInfoDatas?.FindAll(a=> a.IsSelected);
            if (selectedPatients==null || selectedPatients.Count==0)
            {
                ShowErrorMsg("请选择需要执行医嘱的病人",IconType.Warning);
                return;
            }

            Loading?.Show("正在保存执行的医嘱");

            foreach (var tmp in selectedPatients)
            {
                // 计费日期
                var endTime = DateTimeUtil.DateTimeToEnd(this.EndTime);
                var registerId = tmp.RegisterId;
                var patNo = tmp.Name;
                var bedNo = tmp.BedNo;
                
                
                try
                {
                    var ztAddFare = this.IsZtAddFrae;
                    var patientYzList = await ZhuYuanUtils.LoadPatientYiZhuRecs(Loading, tmp.RegisterId, 2, true);

                    // Orders with IsPs set whose Status text is not contained in the literal; this
                    // set is handed to CheckPiShiResult for each candidate.
                    var yzArr = patientYzList.FindAll(a => a.IsPs && !"PS_EXCLUDED_STATUS".Contains(a.Status.ToString()));
                    // Keeps orders sent by the current department and due by endTime, judged by
                    // NextPerformTime or else SendDate. Virtue 2, 3 or 4 needs Status 3. Virtue 1
                    // accepts Status 3, or Status 6, or Status 4/5 with IsPerformStatus false,
                    // positive intervals and a next time before InvalidDate. Status 6 and 4/5 also
                    // need the IsZt condition: not IsZt, or IsZt with ztAddFare and at least one
                    // fare row.
                    var needExcuteYzAs = patientYzList.FindAll(a =>
                    {
                        var bo = his.DepartmentIdInt == a.SendDeptId &&
                                 (a.NextPerformTime.HasValue ? a.NextPerformTime.Value <= endTime : a.SendDate <= endTime) &&
                                 ((a.Virtue == 2 || a.Virtue == 3 || a.Virtue == 4) && a.Status == 3 ||
                                  a.Virtue == 1 && (a.Status == 3 ||
                                                    a.Status == 6 && (!a.IsZt || (a.IsZt & ztAddFare) && a.YzFareDatas?.Count > 0) ||
                                                    (a.Status == 4 || a.Status == 5)
                                                    && !a.IsPerformStatus && (!a.IsZt || a.IsZt & ztAddFare && a.YzFareDatas?.Count > 0) &&
                                                    a.IntervalPerformTimes > 0 && a.IntervalNum > 0 &&
                                                    (a.NextPerformTime.HasValue
                                                        ? a.NextPerformTime < a.InvalidDate
                                                        : a.SendDate <= a.InvalidDate)));

                        return bo;
                    });

                    var executeYzList = new List<PatientYiZhuRec>();
                    // Nothing due marks the patient with ExecuteType 1 and moves to the next
                    // patient.
                    if (!(needExcuteYzAs?.Count > 0))
                    {
                        tmp.ExecuteType = 1;
                        continue;
                    }

                    var yzNos = new List<long>();
                    foreach (var yiZhuRow in needExcuteYzAs)
                    {
                        // Orders with Status 4 or 5 are dropped here when PA_000265 is on.
                        if ((yiZhuRow.Status == 4 || yiZhuRow.Status == 5) &&
                            this.IsStopNotExecuteYz) // 是否排除停止医嘱 (PA_000265)
                        {
                            continue;
                        }

                        // A Virtue 1, Status 3 order that is not IsFirstAll and has no
                        // NextPerformTime needs a matching rate row; an IsZt order may fall back
                        // to the fixed-code row. With no row the order is skipped. When the row's
                        // IsDgDrugPl is 1, orders sent after the row's PerformTime are also
                        // skipped.
                        if (yiZhuRow.Virtue == 1 && yiZhuRow.Status == 3 && !yiZhuRow.IsFirstAll &&
                            yiZhuRow.NextPerformTime == null)
                        {
                            //按医嘱的频率从给药频率数据字典中查找
                            var rate = GyPinLvDatas.Select(GiveRateRow.Of).FirstOrDefault(a => a.GyFreq == yiZhuRow.FrequenceCode);
                            if (rate == null && yiZhuRow.IsZt && ztAddFare && yiZhuRow.YzFareDatas?.Count > 0)
                            {
                                //医嘱为帐套项目，而且系统启用帐套执行附材费用

                                rate = GyPinLvDatas.Select(GiveRateRow.Of).FirstOrDefault(a => "ZT_FREQUENCY_CODE".Equals(a.GyFreq));
                            }

                            if (rate == null)
                            {
                                continue;
                            }

                            if (rate.IsDgDrugPl == 1)
                            {
                                var lastTime = DateTimeUtil.StringToFormatDate(Convert.ToString(rate.PerformTime),
                                    DateTimeUtil.DateFormatLong);
                                if (lastTime < yiZhuRow.SendDate)
                                {
                                    continue;
                                }
                            }
                        }

                        if (yiZhuRow.Virtue == 1)
                        {
                            // Virtue 1 orders with a missing or zero interval are kept only when
                            // IsZt is set.
                            if (yiZhuRow.IntervalNum.GetValueOrDefault()==0
                                || yiZhuRow.IntervalPerformTimes.GetValueOrDefault()==0)
                            {
                                //排除非帐套项目且间隔数为0
                                if (!yiZhuRow.IsZt)
                                {
                                    continue;
                                }
                            }
                        }

                        if (!YiZhuExecuteViewModel.CheckPiShiResult(yiZhuRow, yzArr, patNo, bedNo))
                        {
                            // Only this order is skipped; if later steps succeed, ExecuteType 2 is
                            // overwritten with 99.
                            tmp.ExecuteType = 2;
                            continue;
                        }

                        executeYzList.Add(yiZhuRow);
                        yzNos.Add(yiZhuRow.YzNo);
                    }

                    if (yzNos.Count == 0)
                    {
                        // The patient keeps ExecuteType 0 in this case.
                        WdWinUtils.Alert($"病人【{patNo}：{bedNo}】暂无非停状态下的已审核医嘱！");
                        continue;
                    }

                    // Operation logs for the kept orders feed CalculateExecuteAndPrice;
                    // ExecuteCount and Money are read from each order afterwards.
                    var yzOperatorList =
                        await YiZhuExecuteViewModel.LoadYzOptLogData(yzNos, registerId);

                    YiZhuExecuteViewModel.CalculateExecuteAndPrice(executeYzList, yzOperatorList, GyPinLvDatas,
                        endTime);

                    // Only orders with a positive ExecuteCount are summed. For example, counts 2,
                    // 0 and 1 with Money 10, 5 and 3 give billCount 3 and billMoney 13. yzNos
                    // still lists the zero-count order.
                    decimal billMoney = 0;
                    var billCount = 0;
                    foreach (var yiZhuRow in executeYzList)
                    {
                        var countBill = yiZhuRow.ExecuteCount;
                        if (countBill > 0)
                        {
                            var money = yiZhuRow.Money;
                            billMoney += money;
                            billCount += countBill;
                        }
                    }

                    if (billCount == 0)
                    {
                        WdWinUtils.Alert($"病人【{patNo}：{bedNo}】暂无非停状态下的已审核医嘱！");
                        continue;
                    }

                    // The patient's total is recorded as a string; a false result marks
                    // ExecuteType 3 and skips execution.
                    var successFlag = await YiZhuExecuteViewModel.FareRecordProcess(tmp, billMoney.ToString(), this.ModuleId);
                    if (!successFlag)
                    {
                        tmp.ExecuteType = 3;
                        continue;
                    }
                    
                    var optCode = "2";
                    if (!string.IsNullOrEmpty(AutoFlag))
                    {
                        optCode = AutoFlag;
                    }

                    //医嘱有记费记录时才需要走执行          
                    try
                    {
                        Loading?.Show("正在执行医嘱");
                        // Sends every number in yzNos with the end-of-day charge timestamp and the
                        // current department.
                        await (Renneza.Service.Client.ServiceRequestV2.Post("yzExecuteController!executeBatchHis3")
                               .Json()
                               .Add("registerId", registerId, false)
                               .Add("chargeDate", DateTimeUtil.DateTimeToLongTimeStamp(endTime), false)
                               .Add("exeOptCode", optCode, false)
                               .Add("departmentId", his.DepartmentId, false)
                               .Add("yzNos", yzNos, false))
                            .RequestList();

                        tmp.ExecuteType = 99;
                    }
                    catch (Exception ex)
                    {
                        // A failed execution request marks ExecuteType 4; errors caught by the
                        // outer catch below alert without changing ExecuteType.
                        tmp.ExecuteType = 4;
                        WdWinUtils.Alert($"病人【{patNo}：{bedNo}】执行医嘱时失败！" + ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert($"病人【{patNo}：{bedNo}】执行医嘱时失败！" + ex.Message);
                }
            }

            // The loader is hidden once, after all patients; each pass inside the loop only
            // changes its text.
            Loading?.Hide();
        }

        #endregion

        #endregion
    }
}
