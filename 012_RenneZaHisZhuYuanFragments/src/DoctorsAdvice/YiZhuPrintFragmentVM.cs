/*
 * Drives a print-preview screen that shows one of several order reports for one patient, and
 * reloads it whenever the mode flag, a selected index, BabyNum, DeptId or the paper size changes.
 * Init must run first: it checks PatientInfo, creates the YzPrintUtil and awaits its data load for
 * ZY_NO and BabyNum. Only after that does it set _IsInited, so any reload a setter triggers
 * earlier does nothing. LoadData picks a report from IsChangQi and the matching selected index,
 * then hands it to PrintUtil.PrintYiZhu with a numeric kind. Before most reports,
 * SelectChangQiYzRow copies the order chosen in a display report into PrintUtil's current-row
 * state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class YiZhuPrintFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Setters here that reload do nothing yet because _IsInited is false. The window runs from
        /// now to 23:59:59 today: at 09:30, Begin is 09:30 and End is 23:59:59 of the same day.
        /// </summary>
        public YiZhuPrintFragmentVM()
        {
            IsChangQi = true;
            IsLinShi = false;
            IsShowNext = false;
            BabyNum = 0;
            var datetime = DateTime.Now;
            Begin = DateTime.Now;
            End = new DateTime(datetime.Year, datetime.Month, datetime.Day, 23, 59, 59);
            ChangQiDisplayReport = ReportHelper.New();
            ChangQiPrintReport = ReportHelper.New();
            ChangQiByStopPrintReport = ReportHelper.New();
            LinShiDisplayReport = ReportHelper.New();
            LinShiPrintReport = ReportHelper.New();


            var str = HisModule.HisParam(YiZhuZhiXingDanFgm.MODULE_ID, HisSysParam.SYS_PA_100068);
            // True only when the parameter is exactly "0"; LoadData turns this into PrintUtil.IsA4
            // = false.
            PrintPaperSize16K = "0".Equals(str);
            _IsPrintCh = "0".Equals(SysConstant.LongPrintType);
            SearchByStopCommand = new ActionCommand(OnSearchByStopCommand, 500);
        }

        public string PatientInfoString
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// Created in Init and null until then, which is why the members that use it return while
        /// _IsInited is false.
        /// </summary>
        internal YzPrintUtil PrintUtil { get; private set; }
        public bool IsChangQi
        {
            get => GetBool();
            set
            {
                // Switching mode resets that mode's index to 0, and the index setter reloads the
                // report.
                SetValue(value);
                if (value)
                {
                    ChangQiSelectedIndex = 0;
                }
                else
                {
                    LinShiSelectedIndex = 0;
                }
            }
        }
        public bool IsLinShi
        {
            get => GetBool();
            set
            {
                SetValue(value);
            }
        }
        public int BabyNum
        {
            get => GetInt();
            set
            {
                SetValue(value);
                BabyNumChanged(value);
            }
        }

        /// <summary>
        /// Set at the end of Init, after PrintUtil has loaded its data; LoadData and BabyNumChanged
        /// check it.
        /// </summary>
        private bool _IsInited;
        private bool _IsPrintCh;
        /// <summary>
        /// Reloads order data for the same ZY_NO with the new number, then resets the active index
        /// to 0 so its setter calls LoadData. Being async void, it lets the setter return before
        /// the reload finishes.
        /// </summary>
        private async void BabyNumChanged(int babyNum)
        {
            if (!_IsInited) return;
            await PrintUtil.YzPrintInitDatas(this.PatientInfo["ZY_NO"].ToString(), babyNum.ToString());
            if (this.IsLinShi)
            {
                LinShiSelectedIndex = 0;
            }
            else
            {
                ChangQiSelectedIndex = 0;
            }
        }
        public int ChangQiSelectedIndex
        {
            get => GetInt();
            set
            {
                SetValue(value);

                // Index 2 narrows the window: the YEAR_MONTH_DAY of the row selected in
                // ChangQiDisplayReport becomes Begin and End becomes now. An empty or unparsable
                // value keeps the previous window.
                if (value == 2)
                {
                    string displayTime = ChangQiDisplayReport.GetSelRowValue("YEAR_MONTH_DAY");
                    if (!string.IsNullOrEmpty(displayTime) && DateTime.TryParse(displayTime, out var time))
                    {
                        Begin = time;
                        End = DateTime.Now;
                    }
                }
                LoadData();
            }
        }
        public DateTime? Begin
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }
        public DateTime? End
        {
            get => (DateTime?)GetValue();
            set => SetValue(value);
        }
        public bool IsPrintSelected
        {
            get => GetBool();
            set => SetValue(value);
        }
        public bool IsOldTemplate
        {
            get => GetBool();
            set => SetValue(value);
        }
        public ICommand SearchByStopCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        public int LinShiSelectedIndex
        {
            get => GetInt();
            set
            {
                SetValue(value);
                // Every index change rebuilds the report for the new index.
                LoadData();
            }
        }
        public bool PrintPaperSize16K
        {
            get => GetBool();
            set
            {
                SetValue(value);
                // Reloads so PrintUtil.IsA4 follows the new paper choice.
                LoadData();
            }
        }


        public ReportHelper ChangQiDisplayReport { get; set; }

        public ReportHelper ChangQiPrintReport { get; set; }

        public ReportHelper ChangQiByStopPrintReport { get; set; }

        public ReportHelper LinShiDisplayReport { get; set; }

        public ReportHelper LinShiPrintReport { get; set; }

        public ZhuYuanRegisterInfo Patient { get; private set; }

        public Dictionary<string, object> PatientInfo { get; set; }

        public CostDomain Domain { get; set; }

        public string Sex
        {
            get => GetString();
            set => SetValue(value);
        }

        public bool IsShowNext
        {
            get => GetBool();
            set => SetValue(value);
        }

        public ICommand NextCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        public long DeptId
        {
            get => GetLong();
            set
            {
                SetValue(value);
                // A department change resets the active mode's index to 0, and that setter reloads
                // the report.
                if (IsLinShi)
                {
                    LinShiSelectedIndex = 0;
                }
                else
                {
                    this.ChangQiSelectedIndex = 0;
                }
            }
        }
        public string DeptName
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public async void Init()
        {
            // Without PatientInfo nothing is created and _IsInited stays false, so later reloads
            // stay no-ops.
            if (PatientInfo == null)
            {
                ShowErrorMsg("请选择患者", IconType.Warning);
                return;
            }
            this.Domain = new CostDomain();
            Domain.SexMapInit();
            // A sex value with an entry in SexMap is shown by its mapped text; otherwise the raw
            // value's string is used, or null when it is missing.
            this.Sex = PatientInfo["Sex"] != null && Domain.SexMap.ContainsKey(PatientInfo["Sex"]) ? Domain.SexMap[PatientInfo["Sex"]].ToString() : PatientInfo["Sex"]?.ToString();
            PrintUtil = new YzPrintUtil();
            await PrintUtil.YzPrintInitDatas(this.PatientInfo["ZY_NO"].ToString(), this.BabyNum.ToString());
            this.PatientInfoString = $"科室：{this.PatientInfo["DEPT_NAME"].ToString()}  患者：{this.PatientInfo["PATIENT_NAME"].ToString()}  性别：{this.Sex}  年龄：{ this.PatientInfo["AGE"].ToString()}  住院号：{PrintUtil.PatientInfo?.ZyCode}  床号：{this.PatientInfo["BED_NO"]?.ToString()}";
            // The cast unboxes, so the entry must be a boxed long or null, and null gives 0. The
            // DeptId setter's reload is skipped because _IsInited is still false, which leaves the
            // LoadData below as the single load.
            this.DeptId = ((long?)this.PatientInfo["DeptId"]).GetValueOrDefault();
            this.DeptName = this.PatientInfo["DEPT_NAME"]?.ToString();
            _IsInited = true;
            LoadData();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            if (!_IsInited) return;
            PrintUtil.IsA4 = !PrintPaperSize16K;
            if (IsChangQi)
            {
                // ChangQi index 0 renders kind 1 into ChangQiDisplayReport, 1 renders kind 3 into
                // ChangQiPrintReport, and 2 renders kind 8 into ChangQiByStopPrintReport. In the
                // other mode, 0 renders kind 2 into LinShiDisplayReport and 1 renders kind 3 into
                // LinShiPrintReport. Any other index loads nothing.
                if (ChangQiSelectedIndex == 0)
                {
                    ShowChangQiReport();
                }
                else if (ChangQiSelectedIndex == 1)
                {
                    ShowChangQiCaldaBexReport();
                }
                else if (ChangQiSelectedIndex == 2)
                {
                    ShowChangQiByStopReport();
                }
            }
            else
            {
                if (LinShiSelectedIndex == 0)
                {
                    ShowLinShiReport();
                }
                else if (LinShiSelectedIndex == 1)
                {
                    ShowLinShiCaldaBexReport();
                }
            }
        }

        private void ShowLinShiReport()
        {
            // Load failures are caught and shown with the exception text instead of reaching the
            // setter that triggered the reload.
            try
            {
                PrintUtil.PrintYiZhu(2, new List<ZhuYuanRegisterInfo>() { Patient }, LinShiDisplayReport, DeptId, DeptName);
            }
            catch (Exception ex)
            {

                ShowErrorMsg($"报表加载失败，错误信息：{ex.Message}");
            }
        }
        private void ShowLinShiCaldaBexReport()
        {
            try
            {
                // Makes the order selected in LinShiDisplayReport PrintUtil's current row. When
                // there are no orders, nothing is rendered.
                string YZNO = LinShiDisplayReport.GetSelRowValue("YZ_NO");
                if (!SelectChangQiYzRow(YZNO)) return;
                PrintUtil.PrintYiZhu(3, new List<ZhuYuanRegisterInfo>() { Patient }, LinShiPrintReport, DeptId, DeptName);
            }
            catch (Exception ex)
            {

                ShowErrorMsg($"报表加载失败，错误信息：{ex.Message}");
            }
        }
        private void ShowChangQiReport()
        {
            try
            {
                // YiZhuRowData is filled by SelectChangQiYzRow. When no row has been chosen yet,
                // the first order is picked.
                if (PrintUtil.YiZhuRowData == null && !SelectChangQiYzRow(null))
                {
                    return;
                }
                // A row kept from an earlier selection is reused here rather than reset to the
                // first order.
                PrintUtil.PrintYiZhu(1, new List<ZhuYuanRegisterInfo>() { Patient }, ChangQiDisplayReport, DeptId, DeptName);
            }
            catch (Exception ex)
            {

                ShowErrorMsg($"报表加载失败，错误信息：{ex.Message}");
            }
        }
        private void ShowChangQiCaldaBexReport()
        {
            try
            {
                // Uses the order selected in ChangQiDisplayReport as the current row before
                // rendering.
                string YZNO = ChangQiDisplayReport.GetSelRowValue("YZ_NO");
                if (!SelectChangQiYzRow(YZNO)) return;
                PrintUtil.PrintYiZhu(3, new List<ZhuYuanRegisterInfo>() { Patient }, ChangQiPrintReport, DeptId, DeptName);
            }
            catch (Exception ex)
            {

                ShowErrorMsg($"报表加载失败，错误信息：{ex.Message}");
            }
        }
        private void ShowChangQiByStopReport()
        {
            try
            {
                string YZNO = ChangQiDisplayReport.GetSelRowValue("YZ_NO");
                if (!SelectChangQiYzRow(YZNO)) return;
                // Begin and End may have been narrowed by the index-2 setter before this runs.
                PrintUtil.PrintYiZhu(8, new List<ZhuYuanRegisterInfo>() { Patient }, ChangQiByStopPrintReport, DeptId, DeptName);
            }
            catch (Exception ex)
            {

                ShowErrorMsg($"报表加载失败，错误信息：{ex.Message}");
            }
        }
        /// <summary>
        /// Returns false with a message when PrintUtil has no orders. A null or empty yzno picks
        /// list[0]. Otherwise long.Parse converts it, and a non-numeric value throws, which the
        /// calling Show method catches. When no YzNo matches, Find returns null, so YiZhuIndex
        /// becomes -1 and YiZhuRowData null. For example, with yzno "" the index becomes 0.
        /// </summary>
        private bool SelectChangQiYzRow(string yzno)
        {
            if (PrintUtil.YiZhuDatas == null || PrintUtil.YiZhuDatas.Count == 0)
            {
                ShowErrorMsg("请选择医嘱");
                return false;
            }
            var yznoLong = string.IsNullOrEmpty(yzno) ? default(long?) : long.Parse(yzno);
            var list = PrintUtil.YiZhuDatas;
            var yz = list[0];
            if (yznoLong.HasValue) yz = list.Find(a => a.YzNo == yznoLong);
            PrintUtil.YiZhuIndex = list.IndexOf(yz);
            PrintUtil.YiZhuRowData = yz;
            return true;
        }
        /// <summary>
        /// Rebuilds the by-stop report from the current selection whatever the active index is.
        /// </summary>
        private void OnSearchByStopCommand(object obj)
        {
            ShowChangQiByStopReport();
        }
    }
}
