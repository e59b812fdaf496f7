/*
 * Runs the selected inpatient orders up to and including EndTime. It first passes a chain of
 * guards: a discharge flag, a user confirmation, a non-empty and selected list, and a per-order
 * check against PiShiYzDatas. It then records fees, posts the order numbers to the service, and
 * marks the local rows as executed. Printing is optional, after which cached fee and drug data are
 * reset and the list is reloaded. GetYiZhuOperateRec separately fetches operation records for a
 * list of order numbers.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Common.Util;
using Newtonsoft.Json;
using RenneZa.His.Common.Util;
using RenneZa.His.Common.Helper;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuExecuteViewModel : ListViewModel<ExpandoObject>
    {
        #region 医嘱执行
        /// <summary>
        /// Being async void, the outer try/catch is what keeps exceptions from escaping. Its
        /// finally hides Loading on every exit, including the early returns before Loading was
        /// shown.
        /// </summary>
        private async void ExecuteYizhuDo()
        {
            try
            {
                if ("1".Equals(SysConstant.IsAnywayOutHospital))
                {
                    WdWinUtils.Alert("【" + PatientInfo.Name + "床号：" + PatientInfo.BedNo + "】患者已经出院就不能继续进行操作哦！", "确认");
                    return;
                }
                // EndTime is the inclusive cutoff shown here and later sent as expireTime.
                bool confirm = WdWinUtils.WinConfirm($"确定要执行 {EndTime:MM月dd日HH时mm分}(含) 以前医嘱吗?", "确认");
                if (!confirm)
                {
                    return;
                }
                if ((YiZhuInfoDatas?.Count ?? 0) == 0)
                {
                    WdWinUtils.Alert("没有需要执行的项目", "确认");
                    return;
                }
                // Whatever the helper returns is treated as the selection; an empty or null result
                // stops with a prompt to choose orders.
                var selectedDatas = ZhuYuanUtils.SelectedYzDatas(YiZhuInfoDatas.ToList());
                if ((selectedDatas?.Count ?? 0) == 0)
                {
                    WdWinUtils.Alert("请选择医嘱", "确认");
                    return;
                }
                bool selectedYaopin = false;
                var selectedYizhuNos = new List<long>();
                // A false check on any one order aborts the whole run before fees or the service
                // call, so nothing is executed partially.
                foreach (PatientYiZhuRec rec in selectedDatas)
                {
                    var checkResult = CheckPiShiResult(rec, PiShiYzDatas, PatientInfo.Name, PatientInfo.BedNo);
                    if (!checkResult)
                    {
                        return;
                    }
                    selectedYizhuNos.Add(rec.YzNo);
                    // One selected order with DrugWayCode "6" is enough to set the flag that later
                    // gates the execution-sheet prompt.
                    if ("6".Equals(rec.DrugWayCode))
                    {
                        selectedYaopin = true;
                    }
                }
                log.Info($"医嘱执行没有配置费用->" + JsonConvert.SerializeObject(selectedYizhuNos));
                var okFare = await FareRecordProcess(PatientInfo, YzFareSum, ModuleId);
                if (!okFare)
                {
                    var confirmCost = WdWinUtils.AlertConfirm("收费失败，确认要继续执行吗？", "确认");
                    if (confirmCost)
                    {
                        return;
                    }
                }
                #region 医嘱执行
                // The default "66" stands unless AutoFlag is non-empty, in which case AutoFlag is
                // sent as-is.
                string runType = "66";//获取操作方式66手动，127全自动
                if (!string.IsNullOrEmpty(AutoFlag))
                {
                    runType = AutoFlag;//更新为具体的操作方式
                }
                try
                {
                    Loading?.Show("医嘱执行中");
                    // The service receives the register id, EndTime as a long timestamp, the run
                    // type, the department and the collected order numbers, and returns the
                    // prescriptions used for printing below.
                    List<ZyPrescription> outputDataPrescriptions = await ServiceRequestV2.Post("iZhuYuanYzn/DoctAdvOper/yzExecution")
                        .Json()
                        .Add("patientKey", PatientInfo.RegisterId)
                        .Add("expireTime", DateTimeUtil.DateTimeToLongTimeStamp(EndTime))
                        .Add("runType", runType)
                        .Add("departmentId", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DepartmentId)
                        .Add("yzNoList", selectedYizhuNos)
                        .RequestList<ZyPrescription>(ServiceName.Current);

                    // These local updates run only if the Post returned without throwing, so a
                    // failed request leaves every row's status and next perform time unchanged.
                    foreach (PatientYiZhuRec yzRec in selectedDatas)
                    {
                        yzRec.Status = 6;
                        yzRec.NextPerformTime = yzRec.NextPerformTimeAfterRun;
                    }
                    #region 点击执行打印执行的医嘱(三院打印处方不在这里添加 必须先点击执行才能获取处方号进行打印帅选)
                    if (HisModule.HaveHisParam(ModuleId,
                        HisSysParam.SYS_PA_100180, "0", "66", false))
                    {
                        if ((outputDataPrescriptions?.Count ?? 0) > 0)
                        {
                            // Copying into a list of objects lets the loop set Name and
                            // EnterDiagName through dynamic binding, which succeeds only if the
                            // prescription type has settable members with those names.
                            List<object> printPres = new List<object>(outputDataPrescriptions);
                            foreach (dynamic printPre in printPres)
                            {
                                // 列表处方没有姓名字段 存在姓名中
                                printPre.Name = this.PatientInfo.Name;
                                // 住院处方加诊断字段
                                printPre.EnterDiagName = this.PatientInfo.EnterDiagName;
                            }
                            
                            // ShowDialog is modal, so the success message and reload wait until
                            // the print dialog closes.
                            FragmentDialog fragmentDialog = new FragmentDialog(new PrintYzChuFangFragment(printPres, PatientInfo));
                            fragmentDialog.ShowDialog();
                        }
                    }
                    #endregion 点击执行打印执行的医嘱(三院打印处方不在这里添加 必须先点击执行才能获取处方号进行打印帅选)

                    #region 打印医嘱执行单

                    // The conditions short-circuit, so the choice dialog appears only when the
                    // parameter check passes and a selected order set the flag; declining skips
                    // the sheet.
                    if (HisModule.HaveHisParam(ModuleId,
                        HisSysParam.SYS_PA_100181, "0", "66", false)
                        && selectedYaopin
                        && WdWinUtils.WinConfirm("药品不支持<打印治疗单医技>的执行项目。☑:打印医嘱执行单 ☐:打印医技执行单","医嘱打印类型"))
                    {
                        var parameters = new Dictionary<string, object>();
                        parameters.Add("registerID", PatientInfo.RegisterId);
                        parameters.Add("patientId", PatientInfo.RegisterId);
                        // The sheet covers the current day from its start to its end, not the
                        // EndTime cutoff.
                        parameters.Add("beginDate", DateTimeUtil.DayStartDateTime());
                        parameters.Add("endDate", DateTimeUtil.DayEndDateTime());
                        await ReportHelper.PrintAsync(
                            HisModule.HisReport(YiZhuZhiXingDanFgm.MODULE_ID, YiZhuZhiXingDanFgm.FIXED_REPORT_CODE, ""),
                            parameters);
                    }
                    #endregion 打印医嘱执行单
                    // Clearing the cached fee info and drug summary before reloading makes them
                    // reflect the executed state.
                    PatientFareInfo = null;
                    YaoPinHuiZongDatas = null;
                    WdWinUtils.Alert("医嘱执行成功", "确认");
                    OnExecuteYzSuccess?.Invoke(true);
                    LoadYiZhuExecuteData();
                }
                catch (Exception ex)
                {
                    // Request or printing errors are shown here, leaving the outer catch for
                    // failures in the earlier steps.
                    WdWinUtils.Alert(ex.Message, "确认");
                }
                #endregion 医嘱执行
            }
            catch (Exception e)
            {

            }
            finally
            {
                Loading?.Hide();
            }

        }

        /// <summary>
        /// Posts the order numbers and register id and returns the operation records as a list.
        /// </summary>
        public async Task<List<ZyYzOperateRec>> GetYiZhuOperateRec(List<long> yzCodes, string patientKey)
        {
            return await ServiceRequestV2.Post("iZhuYuanYz/YZDocApp/queryYZOptRecList")
                .Json()
                .Add("yzNoList", yzCodes, false)
                .Add("registerId", patientKey, false)
                .RequestList<ZyYzOperateRec>(ServiceName.Current);
        }
        #endregion 医嘱执行


    }
}
