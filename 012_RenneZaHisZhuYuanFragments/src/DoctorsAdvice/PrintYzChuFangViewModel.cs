/*
 * Lets the user pick which prescription rows of an inpatient to print, then prints each checked
 * row as a report. InitData must run first: it checks every row, creates both commands and sets
 * the initial pager-size index. The print command loads each checked row's data with the patient's
 * register id and inpatient code, chooses a report code from the row's type and SizeOfPager,
 * prints or previews it, and marks the row printed. When the loop ends, the user is asked whether
 * to close, and FragmentCloseAction runs if they agree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 打印处方
    /// </summary>
    public class PrintYzChuFangViewModel : ModalViewModel
    {
        /// <summary>
        /// Invoked with null only when the user confirms closing after printing; if it is unset,
        /// nothing happens.
        /// </summary>
        internal Action<object> FragmentCloseAction;
        /// <summary>
        /// Supplies RegisterId and ZyCode to every data load, so it must be set before the print
        /// command runs.
        /// </summary>
        internal ZhuYuanRegisterInfo PatientInfo;

        /// <summary>
        /// Rows are read through dynamic, so each must expose IsChecked, cf_type and IsPrint, or a
        /// runtime binder error occurs.
        /// </summary>
        public List<object> PrintChuFangDatas
        {
            get => GetValue<List<object>>();
            set => SetValue(value);
        }

        /// <summary>
        /// 是否预览
        /// </summary>
        public bool IsPreview
        {
            get => GetBool();
            set => SetValue(value);
        }

        /// <summary>
        /// 该界面还没有分页查询，暂时加个选择条数的功能（all 、20条、50条、100条）
        /// </summary>
        public string SizeOfPager
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// SizeOfPager的初始下标
        /// </summary>
        public int SizeInitIndex
        {
            get => GetInt();
            set => SetValue(value);
        }

        /// <summary>
        /// 打印数据
        /// </summary>
        public ICommand CommandPrint
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        /// <summary>
        /// 选中行
        /// </summary>
        public ICommand CommandSelectedRows
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitData()
        {
            // A null or empty list returns here, before the commands are created, so CommandPrint
            // and CommandSelectedRows stay unset.
            if ((PrintChuFangDatas?.Count ?? 0) == 0)
            {
                return;
            }

            foreach (dynamic obj in PrintChuFangDatas)
            {
                obj.IsChecked = true;
            }

            CommandPrint = new ActionCommand(PrintChuFang, 500);
            CommandSelectedRows = new ActionCommand(OnSelectedRows);
            // Only the index is set here; the chosen text arrives later through SizeOfPager.
            SizeInitIndex = 1;
        }

        private async void PrintChuFang(object obj)
        {
            // An "all" parameter checks every row before filtering, which overrides any manual
            // unchecking.
            var isCheckedAll = "all".Equals(obj?.ToString());
            if (isCheckedAll)
            {
                foreach (dynamic print_chu_fang_data in PrintChuFangDatas)
                {
                    print_chu_fang_data.IsChecked = true;
                }
            }

            var checkData = PrintChuFangDatas.FindAll(p => ((dynamic)p).IsChecked == true);
            if (checkData == null || checkData.Count == 0)
            {
                WdWinUtils.Alert("你没有选择科室，请重新选择打印数据？", "提示");
                return;
            }

            // Only the exact text "all" selects the big-page report variant; "20" or null gives
            // false.
            var bigPage = "all".Equals(SizeOfPager);
            foreach (dynamic item in checkData)
            {
                try
                {
                    Dictionary<string, object> param =
                        await HisUtils.LoadZyChuFangData(PatientInfo.RegisterId, PatientInfo.ZyCode, 1, item);
                    // A cf_type of 1 selects the "cf" report, and any other value such as 2
                    // selects "all".
                    var cfType = item.cf_type == 1 ? "cf" : "all";
                    var reportCode =
                        HisUtils.ChuFangReportCode(PatientCostQueryFgm.MODULE_ID, cfType, bigPage);
                    //打印
                    await ReportHelper.PrintAsync(reportCode, param, IsPreview);
                    // Set only after PrintAsync returns, so a failed data load or print leaves the
                    // row unmarked; the catch then warns and moves on to the next row.
                    item.IsPrint = 1;
                }
                catch (Exception e)
                {
                    // The dialog opened from order execution has no messager; the warning then
                    // shows as an alert instead of failing on the missing messager.
                    WdMessageBox.Alert(Messager, $"打印处方出现错误。{e.Message}");
                }
            }

            // Asked even when some rows failed, because each failure was caught inside the loop.
            if (WdWinUtils.WinConfirm("打印处方完成！是否关闭预览窗口？", "提示"))
                //预览窗口打印完则关闭
                FragmentCloseAction?.Invoke(null);
        }

        private void OnSelectedRows(object obj)
        {
            // "all" checks every row; any other parameter, including null, unchecks every row.
            var isCheckRowOrHead = "all".Equals(obj?.ToString());
            foreach (dynamic item in PrintChuFangDatas)
            {
                item.IsChecked = isCheckRowOrHead;
            }
        }
    }
}
