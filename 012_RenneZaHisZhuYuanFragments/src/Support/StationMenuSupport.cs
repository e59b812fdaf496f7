using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using RenneZa.Emr.Main.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Switch values of the local dictionary as the station menu compares them with the system constants
    /// (SysConstant.IsOpenCisPath): index 0 is the "enabled" code "1", any other index the "disabled" code "0".
    /// </summary>
    internal static class DictTools
    {
        public static string GetIsAbleToString(int index) => index == 0 ? "1" : "0";
    }

    /// <summary>
    /// Date picking of the station menu: 003's DatePickerPanel in a dialog window. The inner task gives the
    /// chosen date, or null when the window is closed without one.
    /// </summary>
    internal static class HisClient
    {
        public static Task<Task<DateTime?>> ShowDateWindow2(Type valueType, bool getYMD = true)
        {
            var result = new TaskCompletionSource<DateTime?>();
            var panel = new DatePickerPanel("时间", "请选择", DateTime.Now)
            {
                IsShowLongTime = !getYMD,
                ActionSubmited = date => result.TrySetResult(date),
            };
            new FragmentDialogWindow(panel).ShowDialog();
            result.TrySetResult(null);
            return Task.FromResult(result.Task);
        }
    }

    /// <summary>
    /// Server commands the station menu posts through ServiceRequestV2.
    /// </summary>
    internal static class RequestCmdV2
    {
        /// <summary>
        /// 智能转科: the patient moved to the chosen department and doctor
        /// </summary>
        public const string IntellIgentVisitDoctor_Zy_V = "/ZyYiZhu/IntelligentVisitDoctor";
    }

    /// <summary>
    /// Ward print jobs the ward view opens for a list of patients.
    /// </summary>
    internal enum BingQuInfoModuleId
    {
        通知归还医嘱打印,
    }

    /// <summary>
    /// Ward view of a print job for several patients: the order-sheet print page opens in a dialog on the first
    /// patient, and its Next button runs the caller's action, which moves to the following patient.
    /// </summary>
    internal class BingQuInfoView
    {
        public Task Open(BingQuInfoModuleId moduleId, List<ZhuYuanRegisterInfo> patients, YiZhuPrintFragment fgm, Action<object> next)
        {
            if (patients == null || patients.Count == 0)
            {
                return Task.CompletedTask;
            }
            var p = patients[0];
            fgm.Model.PatientInfo = new Dictionary<string, object>
            {
                ["Name"] = p.Name,
                ["Sex"] = p.Sex,
                ["AgeYear"] = p.AgeYear,
                ["RegisterId"] = p.RegisterId,
                ["BedNo"] = p.BedNo,
                ["WeihuAgreement"] = HisModule.HisParam(BingLiMgrFragment.MODULE_ID, HisSysParam.SYS_PA_100049),
                ["DeptName"] = p.EnterDeptName,
                ["DeptId"] = string.IsNullOrEmpty(p.EnterDeptId) ? null : (long?)long.Parse(p.EnterDeptId),
            };
            fgm.Model.IsShowNext = patients.Count > 1;
            fgm.Model.NextCommand = new ActionCommand(next, 500L);
            fgm.Model.Init();
            new FragmentDialogWindow(fgm) { ResizeMode = ResizeMode.CanResize }.ShowDialog();
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// State of the running client the station menu keeps: whether a patient's record page is open (-1: none,
    /// reset when another patient is chosen).
    /// </summary>
    internal static class App
    {
        internal static readonly RunningProc runningProc = new RunningProc();

        internal class RunningProc
        {
            public int bingliHasOpen = -1;
        }
    }

    internal static class DoctorsAdviceUtil
    {
        /// <summary>
        /// Tells the user which long-term orders were pre-stopped: one line per row of the PreYiZhu table.
        /// </summary>
        public static void ShowPreStopYzMsg(DataSet data)
        {
            var rows = data.Tables["PreYiZhu"].Rows.Cast<DataRow>()
                .Select(r => string.Join(" ", r.ItemArray.Select(v => Convert.ToString(v))));
            WdWinUtils.Alert("以下长期医嘱已预停：\r\n" + string.Join("\r\n", rows), "提示");
        }
    }
}
