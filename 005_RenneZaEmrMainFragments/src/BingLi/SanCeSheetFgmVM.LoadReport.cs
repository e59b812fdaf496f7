using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using Xceed.Wpf.AvalonDock.Layout;
using RenneZa.Common.Fragments;
using System.Printing;
using System.Linq.Expressions;
using Microsoft.Win32;
using System.Windows;
using RenneZa.Common.Util;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class SanCeSheetFgmVM : ModalViewModel
    {
        #region 属性

        public int TabIndex
        {
            get => GetInt();
            set
            {
                SetValue(value);
                if (value == 1)
                {
                    if (DateList?.Count > 0)
                    {
                        // DateList is read newest first: the last entry gives the start of the
                        // range and the first entry gives its end.
                        dynamic tmpBegin = DateTime.Parse(((dynamic)DateList[DateList.Count - 1]).Value);
                        // The range never starts after the admission date, so days before the
                        // first listed visit are still searched.
                        tmpBegin = PatientInDate < tmpBegin ? PatientInDate : tmpBegin;

                        SearchBegin = tmpBegin;
                        // End of the first listed day, 23:59:59, so records from that whole day
                        // fall inside the range.
                        SearchEnd = DateTime.Parse(((dynamic)DateList[0]).Value).Date.AddHours(23d).AddMinutes(59d).AddSeconds(59d);
                    }
                    else
                    {
                        // With no listed visit days, both ends are the current moment.
                        SearchBegin = DateTime.Now;
                        SearchEnd = DateTime.Now;
                    }
                    if (IsCaldaBex)
                    {
                        // Week pages count from SearchBegin. For example, a TestDate 13 days after
                        // SearchBegin gives (13 + 1) / 7 = page 2.
                        PageIndex = ((TestDate.Value - SearchBegin.Value).Days + 1) / 7;
                    }

                    OnSearchCommand(null);
                }

            }
        }
        public bool IsCaldaBex {
            get => hip;
            set => hip = value;
        }

        private bool IsReloadReport
        {
            get => hiq;
            set => hiq = value;
        }
        public List<string> FieldList
        {
            get => GetValue<List<string>>();
            set => SetValue(value);
        }
        public string Last4Fields
        {
            get => GetString();
            set => SetValue(value);
        }

        public PatientModel Patient { get => hir; set => hir = value; }
        public ICommand FieldSettingsCommand { get => GetValue<ICommand>(); set => SetValue(value); }
        public ICommand SaveFieldsCommand { get => GetValue<ICommand>(); set => SetValue(value); }
        public ICommand PrintAllCommand { get => GetValue<ICommand>(); set => SetValue(value); }

        #region 体温体征时间与单词

        public string P0Name { get => GetString(); set => SetValue(value); }
        public string P1Name { get => GetString(); set => SetValue(value); }
        public string P2Name { get => GetString(); set => SetValue(value); }
        public string P3Name { get => GetString(); set => SetValue(value); }
        public string P4Name { get => GetString(); set => SetValue(value); }
        public string P5Name { get => GetString(); set => SetValue(value); }
        public string P6Name { get => GetString(); set => SetValue(value); }
        public string P7Name { get => GetString(); set => SetValue(value); }

        #endregion

        #endregion

        #region 生命周期

#if false // repeats Init with an empty body; built once from the fuller SanCeSheetFgmVM.Init.cs
        /// <summary>
        /// 界面initialized事件
        /// </summary>
        public async void Init()
        {
            #region 获取患者列表

            #endregion

            #region 加载字段列表

            #endregion
        }
#endif

        #endregion

        #region command

        public async void LoadData()
        {
            await Task.Run(() =>
            {
                // InitInfo reloads the date list and selects the current day again; selecting it
                // (SelectedDate, then TestDate) loads that day's readings.
                InitInfo();
            });
        }

#if false // written against a chart engine the program lacks (TableBox, paging inside the report); the page loads through InitInfo and InitDate (.5)
        private async void LoadData(DateTime testDate, long? testTimeId)
        {

            this.TestDate = testDate;


            if (Report == null){
                // A nursing level of 4 selects the A4 template; that choice is also saved to the
                // IsA4Sheet setting.
                ResetPaperSize((int)Patient.NuringLevel.Convert(0) == 4);

                if (Report?.TableBox.EditMode[0] == true) {
                    Report.TableBox.EditMode[0] = false;
                    Report.TableBox.EditMode[1] = true;
                }
            }

            await Task.Run(() =>
            {
                var begin = testDate;
                // On tab 0 the range runs to 1 ms before midnight, one day or (with IsCaldaBex) seven
                // days after begin. Other tabs stop at 23:59:59 on the same day.
                var end = TabIndex == 0
                    ? begin.AddMilliseconds(-1).AddDays(IsCaldaBex ? 7 : 1)
                    : begin.AddHours(23).AddMinutes(59).AddSeconds(59);
                Report?.LoadData(begin, end);
            });

            if (Report != null)
            {
                // Paging touches the view, so it runs on the UI thread after the background load.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Report.OnPageCommand(PageIndex);
                });
            }
        }
#endif

#if false // repeats LoadReport, written against a chart engine the program lacks; built once as InitData (.6)
        private async Task LoadReport(DateTime begin, DateTime end , DateTime? showBegin)
        {
            await Task.Run(() =>
            {
                try
                {
                    // The tab decides both the report module and the sheet title.
                    Report = new ReportHelper(
                   TabIndex == 0 ? ModuleReport.SheetFront : ModuleReport.SheetBack, Patient.VisitId + "",
                   Scale);

                    Report.SheetName = TabIndex == 0 ? "三测单" : "病危病重护理交接单";
                    Report.ReadOnLineData = GetHisHelper(new GetDataHelper(ModuleId, typeof(ChartSheetService)));

                    Report.InitReportTable += Report_InitReportTable2;
                    Report.VisitDates = DateList;
                    Report.PatientInDate = PatientInDate;
                    Report.ModuleId = ModuleId;
                    Report.StateChanged += Report_StateChanged;
                    // Only the tab-0 sheet is fitted to the height.
                    Report.IsFitHeight = TabIndex == 0;
                    Report.SelectPatient = Patient;

                    Report.LoadData(begin, end);
                    // The stored paper size is read here. ResetPaperSize writes the same value
                    // back.
                    var a4 =  HisConfiguration.GetConfig("IsA4Sheet").Equals("1");
                    ResetPaperSize(a4);
                    Report.LoadTemplate();

                    if (Report.TableBox.EditMode[0])
                    {
                        Report.TableBox.EditMode[0] = false;
                        Report.TableBox.EditMode[1] = true;
                    }

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        AfterReportLoad(Report);

                        // Writes the day of the month with a "日" suffix, for example "5日" for the
                        // 5th.
                        ReportManager.InsertCellText(Report, TestDate.Value.Day + "日");
                    });

                    if (Report.TableBox.EditMode[0])
                    {
                        Report.TableBox.EditMode[0] = false;
                        Report.TableBox.EditMode[1] = true;
                    }

                } catch (Exception e)
                {
                    // Failures are only logged, so the awaiting caller carries on with whatever
                    // Report was assigned.
                    Logger.Error("sanCe", e);
                }

            });

        }
#endif

        private void ResetPaperSize(bool isA4)
        {
            if (isA4) {
                Report?.SetTemplateId(HisModule.HisReport(base.ModuleId, "转科评估单_A4", ""));
            } else { 
                Report?.SetTemplateId(HisModule.HisReport(base.ModuleId, "转科评估单", ""));
            }
            try { 
                Report?.LoadTemplate();
            }
            catch (Exception e)
            {
                // A template that fails to load is reported to the user and not thrown, so the
                // paper-size setting below is still saved.
                var msg = "模板加载失败，错误信息：" + e.Message;
                WdWinUtils.Alert(msg, "提示");
            }
            // Saved as "1" or "0"; LoadReport reads this value back to choose the paper size.
            HisConfiguration.SetConfig("IsA4Sheet", isA4 ? "1" : "0");
            if (IsInited)
            {
                OnPageCommand(PageIndex);
            }
        }

        #endregion
    }
}
