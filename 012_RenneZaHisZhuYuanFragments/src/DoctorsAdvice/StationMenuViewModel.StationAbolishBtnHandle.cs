/*
 * Runs station menu operations on a patient's orders. StationAbolishBtnHandle checks the
 * selection, asks for the confirmation that fits the operation type, and then either sends the
 * operation at once through YzOperateRequest or, for suspend and suspend-back, opens a date picker
 * whose callback sends it later with a timestamp. YzOperateRequest submits a log of the selected
 * rows; when a message comes back, it shows the message and reloads the orders.
 * CheckYzStatusHandler reloads order statuses, collects matching parent orders with their
 * sub-orders, and opens a readjust fragment for them. All three read the shared YiZhuDatas list
 * and PatientInfo.RegisterId.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.YiBao;
using RenneZa.Lis.Agreement;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls.Component;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {

        /// <summary>
        /// 对选中的医嘱执行指定操作
        /// </summary>
        private async Task StationAbolishBtnHandle(YiZhuOptType optType, string nurseId, string nurseName, bool haveChecked = true)
        {
            // Stops silently when IsOutHospital returns false, before any selection check or
            // prompt.
            if (!IsOutHospital()) return;
            // The captured reference is what the picker callbacks send from later, even if
            // YiZhuDatas is replaced in the meantime.
            var yzDatas = YiZhuDatas;
            var selectedRows = ZhuYuanUtils.SelectedYzDatas(yzDatas);
            if (selectedRows == null || selectedRows.Count == 0)
            {
                WdWinUtils.Alert(NoSelectRowDataMsg);
                return;
            }
            // Status checks run here only when the caller has not already done them, and a false
            // result aborts.
            if (!haveChecked)
            {
                if (!await CheckSelectedYzStatus(selectedRows, optType)) return;
            }
            if (optType == YiZhuOptType.DoctorDelete)
            {
                var ps = new StringBuilder();
                ps.AppendLine("您确定要删除下列医嘱吗？");
                var showMaxLen = 5;
                var addCount = 0;
                var deleteRows = new List<long>();
                // Only rows with FyzNo 0 are listed, numbered by their position in YiZhuDatas plus
                // one, and at most five of them. For example, with seven such rows, five are
                // listed, the sixth appends "......" and raises addCount to 6, and the seventh
                // adds nothing.
                foreach (var row in selectedRows)
                {
                    if (addCount < showMaxLen)
                    {
                        if (row.FyzNo == 0)
                        {
                            var show = YiZhuDatas.IndexOf(row) + 1;
                            ps.Append(show).Append(".").AppendLine(row.YzThing);
                            addCount++;
                        }
                    }
                    else if (addCount == showMaxLen)
                    {
                        ps.Append("......");
                        addCount++;
                    }
                    deleteRows.Add(row.YzNo);
                }

                // The operation goes on only when WinConfirm returns true.
                if (!WdWinUtils.WinConfirm(ps.ToString())) return;
            }
            else if (optType == YiZhuOptType.DoctorAbolish)
            {
                if (!WdWinUtils.WinConfirm("您确定要作废选中的医嘱?")) return;
            }
            else if (optType == YiZhuOptType.NurseAbolish)
            {
                // Each AlertConfirm branch returns when that call yields true.
                if (WdWinUtils.AlertConfirm("您确定作废选中的护士临时医嘱?")) return;
            }
            else if (optType == YiZhuOptType.NurseStop)
            {
                if (WdWinUtils.AlertConfirm("您确定停止选中的护士长期医嘱?")) return;
            }
            else if (optType == YiZhuOptType.DoctorSuspend)
            {
                if (WdWinUtils.AlertConfirm("您确定挂起选中的医嘱?")) return;
                // The picker's Task converts the chosen date to a long timestamp and sends it as
                // stopDate. The picker is pushed onto the parent fragment's stack, and nothing is
                // sent before a date is chosen.
                var picker = new DatePickerPanel("请选择挂起截止日期", "截至到该日期后医嘱自动回退至“确认”状态：", null)
                {
                    IsShowLongTime = true,
                    Task = async date =>
                    {
                        await YzOperateRequest(yzDatas, optType, nurseId, nurseName, RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(date));
                    },
                };
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(picker));
                return;
            }
            else if (optType == YiZhuOptType.DoctorAuth)
            {
                if (WdWinUtils.AlertConfirm("您确定让护士可以看到选中的医嘱?")) return;
            }
            else if (optType == YiZhuOptType.DoctorCancle)
            {
                if (WdWinUtils.AlertConfirm("您确定取消选中的医嘱的作废?")) return;
            }
            else if (optType == YiZhuOptType.NurseCancle)
            {
                if (WdWinUtils.AlertConfirm("您确定取消选中的医嘱的作废?")) return;
            }
            else if (optType == YiZhuOptType.DoctorStopBack)
            {
                if (WdWinUtils.AlertConfirm("您确定要取消选中医嘱的停止?")) return;
            }
            else if (optType == YiZhuOptType.NurseStopBack)
            {
                if (WdWinUtils.AlertConfirm("您确定要取消选中医嘱的停止?")) return;
            }
            else if (!haveChecked && optType == YiZhuOptType.NurseSend)
            {
                // This prompt appears only when haveChecked is false; with haveChecked true,
                // NurseSend goes straight to the request with no prompt.
                if (WdWinUtils.AlertConfirm("您没有在执行单上对医嘱进行核对，确定要发送吗?")) return;
            }
            else if (optType == YiZhuOptType.DoctorSuspendBack)
            {
                if (WdWinUtils.AlertConfirm("您确定要把选中的挂起医嘱回退到“确认”状态?")) return;
                var picker = new DatePickerPanel("请选择挂起截止日期", "截至到该日期前医嘱自动回退至“确认”状态：", null)
                {
                    IsShowLongTime = true,
                    Task = async date =>
                    {
                        await YzOperateRequest(yzDatas, optType, nurseId, nurseName, RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(date));
                    },
                };
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(picker));
                return;
            }
            // Suspend and suspend-back are left out because their picker callbacks send them with
            // a date; every other type is sent here with stopDate 0.
            if (optType != YiZhuOptType.DoctorSuspend && optType != YiZhuOptType.DoctorSuspendBack)

            await YzOperateRequest(yzDatas, optType, nurseId, nurseName);
        }


        private async Task YzOperateRequest(List<PatientYiZhuRec> yzDatas, YiZhuOptType optType, string nurseId, string nurseName, long stopDate = 0)
        {
            // A non-empty returned message is the only thing that triggers the alert and reload
            // below.
            var msg = await ZhuYuanUtils.OperationYiZhu(ZhuYuanUtils.YzSelectedOptLog(yzDatas, false), optType, PatientInfo.RegisterId, nurseId, nurseName, stopDate);
            if (!string.IsNullOrEmpty(msg))
            {
                WdWinUtils.Alert(msg);
                var reloadType = "0";
                // Readjust, check and check-send reload with type "1"; every other operation
                // reloads with "0".
                if (optType == YiZhuOptType.DoctorReadjust || optType == YiZhuOptType.NurseCheck || optType == YiZhuOptType.NurseCheckSend)
                {
                    reloadType = "1";
                }
                ReloadPatientYzInfo(needReload: true, reloadType);
            }
        }


        /// <summary>
        /// Because the method is async void, callers cannot await it. The try block shows any
        /// exception's message, and WaitMessage is cleared on every path.
        /// </summary>
        async void CheckYzStatusHandler(int status)
        {
            try
            {
                WaitMessage = "正在加载医嘱状态，请稍候...";
                await PatientYzStatusLoad();
                if (!IsOutHospital()) return;
                var patYiZhuDatas = ZhuYuanUtils.SelectedYzParentDatas(YiZhuDatas);
                // Each status code sits between SplitText delimiters so the Contains check matches
                // whole codes. For example, status 1 is searched as delimiter, 1, delimiter, and
                // so it does not match inside 11 or 12.
                var showType = String.Concat(SysConstant.SplitText, "00", SysConstant.SplitText, "0", SysConstant.SplitText, "1", SysConstant.SplitText, "11", SysConstant.SplitText, "12", SysConstant.SplitText, "3", SysConstant.SplitText, "2", SysConstant.SplitText);
                var optYzNos = new List<long>();
                foreach (var patYiZhu in patYiZhuDatas)
                {
                    // A parent is taken only when its Virtue is 1 and its status is listed; it is
                    // followed by the YzNo of each of its sub-orders.
                    if (patYiZhu.Virtue == 1 && showType.Contains(string.Format("{0}{1}{0}", SysConstant.SplitText, patYiZhu.Status)))
                    {
                        optYzNos.Add(patYiZhu.YzNo);

                        foreach (var patSubYiZhu in ZhuYuanUtils.YiZhuSubDatas(YiZhuDatas, patYiZhu.YzNo))
                        {
                            optYzNos.Add(patSubYiZhu.YzNo);
                        }
                    }
                }
                // Confirmation is asked only when orders were collected; with none, the readjust
                // fragment still opens with an empty list.
                if (optYzNos.Count > 0 && !WdWinUtils.WinConfirm("您确定要重读病人医嘱吗？")) return;
                var control = new ReadjustYzFragment(PatientInfo.RegisterId, optYzNos);
                control.Model.Title = "重读医嘱";
                control.Model.ActionSubmited = ReadjustAction;
                // Pushed onto this fragment's own stack, not the parent's. ReadjustAction runs
                // when the fragment submits.
                Fragment.FragmentStackPush(new FragmentHolder(control));
            }
            catch (Exception ex)
            {
                WaitMessage = "";
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                WaitMessage = "";
            }
        }
    }
}
