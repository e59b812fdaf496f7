/*
 * Backs a newborn measurement sheet for one inpatient: choosing a baby, browsing the days that
 * have records, editing one record per time slot, and printing a weekly report. Init loads the
 * time-slot dictionary and builds BabyInfoMgrVM. From then on the setters chain the loading: a
 * selected baby triggers LoadDate, setting SelectedDate triggers LoadTest, and setting
 * SelectedTest triggers SetTestInfo. SetTestInfo puts an editable copy into TestInfo, which
 * Validate, BuildTestData and the save and delete commands read. Setting TabIndex to 1 fixes the
 * search range and renders a page through OnSearchCommand, OnPageCommand and LoadReport. All
 * bindable state is kept in the base class's named value store through GetValue and SetValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using BribeFen;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Worker;
using BribeFen.Utils;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Validation;
using RenneZa.Emr.Main.Commons;
using RenneZa.Emr.Main.Constant;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.BribeFen.Fragments;
using RenneZa.BribeFen.Utils;
using BabyTestTime = RenneZa.Emr.Models.Db.DictTemperatureTestTime;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Its properties are stored by name through the base GetValue and SetValue, so the string
    /// passed to each accessor must match its property name.
    /// </summary>
    public class BabySanCeSheetFgmVM : ModalViewModel
    {
        #region Base

        /// <summary>
        /// Passed to every sheet API call and to the BabyInfoMgrVM created in Init, so it must be
        /// set before Init runs.
        /// </summary>
        public long PatientId { get; set; }

        /// <summary>
        /// Sets the lower bound for SearchBegin, SearchEnd and OnAddDateCommand, so no search or
        /// added date can fall before admission.
        /// </summary>
        public DateTime PatientInDate { get; set; }

        /// <summary>
        /// When it has a value, Init counts the stay up to this date instead of up to now.
        /// </summary>
        public DateTime? PatientLeaveDate { get; set; }

        public string PatientInfoString
        {
            get { return GetString("PatientInfoString"); }
            set { SetValue(value, "PatientInfoString"); }
        }

        /// <summary>
        /// LoadReport reads its department, name, admission date, bed and inpatient code for the
        /// header, so it must be set before a report is rendered.
        /// </summary>
        public PatientModel Patient { get; set; }
        #endregion

        #region 新生儿 属性

        /// <summary>
        /// 婴儿管理
        /// 包含选中婴儿信息
        /// </summary>
        public BabyInfoMgrVM BabyInfoMgrVM
        {
            // Init creates this only when the time-slot dictionary is not empty; otherwise it
            // stays null.
            get { return (BabyInfoMgrVM)GetValue("BabyInfoMgrVM"); }
            set { SetValue(value, "BabyInfoMgrVM"); }
        }

        /// <summary>
        /// Each entry is a dynamic row whose NurseDate is a yyyy-MM-dd string. TabIndex takes entry
        /// 0 as the end of the range and the last entry as its start.
        /// </summary>
        public List<dynamic> DateList
        {
            get { return (List<dynamic>)GetValue("DateList"); }
            set { SetValue(value, "DateList"); }
        }

        public dynamic SelectedDate
        {
            get { return GetValue("SelectedDate"); }
            set
            {
                SetValue(value, "SelectedDate");
                // Every assignment reloads the day's records, including assignments of null. The
                // current SelectedTest Id is passed so that the same record is chosen again if it
                // still exists. A baby must be selected, because its No is read here.
                LoadTest(BabyInfoMgrVM.SelectedBaby.No, value?.NurseDate, ((BabyTemperatureSheet)SelectedTest)?.Id);
            }
        }

        #region 添加测量日期 IsOpenNewDate / OpenAddDateCommand

        /// <summary>
        /// OpenAddDateCommand sets this to true to open the add-date prompt, and OnAddDateCommand
        /// sets it back to false.
        /// </summary>
        public bool IsOpenNewDate
        {
            get { return GetBool("IsOpenNewDate"); }
            set { SetValue(value, "IsOpenNewDate"); }
        }

        /// <summary>
        /// True once OnAddDateCommand has built a new record for a date that had none. SetTestInfo
        /// sets it to false whenever an existing row is loaded.
        /// </summary>
        public bool IsNewDate
        {
            get { return GetBool("IsNewDate"); }
            set { SetValue(value, "IsNewDate"); }
        }

        public ICommand AddDateCommand
        {
            get { return (ICommand)GetValue("AddDateCommand"); }
            set { SetValue(value, "AddDateCommand"); }
        }

        public ICommand OpenAddDateCommand
        {
            get { return (ICommand)GetValue("OpenAddDateCommand"); }
            set { SetValue(value, "OpenAddDateCommand"); }
        }
        #endregion

        /// <summary>
        /// Rows for SelectedDate, one per slot as returned by ListTest. A row with a null Id has
        /// not been saved yet, and LoadTest marks it for a new measurement.
        /// </summary>
        public List<BabyBtModel> TestList
        {
            get { return (List<BabyBtModel>)GetValue("TestList"); }
            set { SetValue(value, "TestList"); }
        }

        public BabyBtModel SelectedTest
        {
            get { return (BabyBtModel)GetValue("SelectedTest"); }
            set
            {
                SetValue(value, "SelectedTest");
                // Selecting a row refreshes TestInfo with a detached copy, so edits do not touch
                // the row in TestList until it is saved and reloaded.
                SetTestInfo(value);
            }
        }
        /// <summary>
        /// Working copy used by Validate, BuildTestData, OnSaveCommand and OnDeleteCommand. A null
        /// Id or an Id of 0 means a new record.
        /// </summary>
        public BabyBtModel TestInfo
        {
            get { return (BabyBtModel)GetValue("TestInfo"); }
            set { SetValue(value, "TestInfo"); }
        }
        /// <summary>
        /// 测量保存
        /// </summary>
        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue("SaveCommand"); }
            set { SetValue(value, "SaveCommand"); }
        }
        /// <summary>
        /// 测量删除
        /// </summary>
        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue("DeleteCommand"); }
            set { SetValue(value, "DeleteCommand"); }
        }

        /// <summary>
        /// The order of the slots sets the order of the entries within each report day. Each slot
        /// Id is matched against a record's NursingTime in LoadReport.
        /// </summary>
        public ObservableCollection<BabyTestTime> TestTimeList
        {
            get { return (ObservableCollection<BabyTestTime>)GetValue("TestTimeList"); }
            set { SetValue(value, "TestTimeList"); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue("SearchCommand"); }
            set { SetValue(value, "SearchCommand"); }
        }

        public ICommand PageCommand
        {
            get { return (ICommand)GetValue("PageCommand"); }
            set { SetValue(value, "PageCommand"); }
        }

        public ReportHelper Report { get; set; }

        /// <summary>
        /// A null value is not accepted, because value.Value is read first. Only one branch
        /// applies. A time before admission becomes PatientInDate, a future time becomes now, and
        /// otherwise the value is capped at SearchEnd. So a value before admission is raised
        /// without being compared to SearchEnd.
        /// </summary>
        public DateTime? SearchBegin
        {
            get { return (DateTime?)GetValue("SearchBegin"); }
            set
            {
                if (value.Value < PatientInDate)
                    value = PatientInDate;
                else if (value.Value > DateTime.Now)
                    value = DateTime.Now;
                else if (SearchEnd.HasValue)
                {
                    if (value.Value > SearchEnd.Value)
                        value = SearchEnd;
                }
                SetValue(value, "SearchBegin");
            }
        }

        /// <summary>
        /// Mirrors SearchBegin: it is clamped to admission or to now first, and only otherwise is
        /// it kept from falling below SearchBegin.
        /// </summary>
        public DateTime? SearchEnd
        {
            get { return (DateTime?)GetValue("SearchEnd"); }
            set
            {
                if (value.Value < PatientInDate)
                    value = PatientInDate;
                else if (value.Value > DateTime.Now)
                    value = DateTime.Now;
                else if (SearchBegin.HasValue)
                {
                    if (value.Value < SearchBegin.Value)
                        value = SearchBegin;
                }
                SetValue(value, "SearchEnd");
            }
        }

        public string PageInfo
        {
            get { return GetString("PageInfo"); }
            set { SetValue(value, "PageInfo"); }
        }

        /// <summary>
        /// Zero-based week page. Page n covers the seven days that start n*7 days after
        /// SearchBegin.
        /// </summary>
        public int PageIndex
        {
            get { return GetInt("PageIndex"); }
            set { SetValue(value, "PageIndex"); }
        }

        /// <summary>
        /// OnSearchCommand stores the inclusive number of days in the range here. For example, a
        /// range from day 1 to day 10 gives 10.
        /// </summary>
        public int PageTotal
        {
            get { return GetInt("PageTotal"); }
            set { SetValue(value, "PageTotal"); }
        }

        /// <summary>
        /// Cleared each time the add-date prompt opens, so a prompt closed without a choice makes
        /// OnAddDateCommand return at once.
        /// </summary>
        public DateTime? AddDate
        {
            get { return (DateTime?)GetValue("AddDate"); }
            set { SetValue(value, "AddDate"); }
        }

        public bool IsOut
        {
            get; set;
        }

        /// <summary>
        /// Sex id mapped to its display name from the base dictionary. LoadReport indexes it by the
        /// selected baby's Sex, so that id must be a key.
        /// </summary>
        public Dictionary<object, object> SexMap
        {
            get { return (Dictionary<object, object>)GetValue("SexMap"); }
            set { SetValue(value, "SexMap"); }
        }

        /// <summary>
        /// Null while no baby is selected, or when the selected baby has no birth date.
        /// </summary>
        private DateTime? BabyBirthDay
        {
            get { return BabyInfoMgrVM?.SelectedBaby?.BirthDate; }
        }

        public bool IsPaper16K
        {
            get { return GetBool("IsPaper16K"); }
            set
            {
                SetValue(value, "IsPaper16K");
                // Changing the paper size swaps the report template and renders the current page
                // again, which needs SearchBegin to be set already.
                ResetPaperSize(value);
            }
        }

        public int TabIndex
        {
            get { return GetInt("TabIndex"); }
            set
            {
                SetValue(value, "TabIndex");
                // Tab 1 shows the report. Opening it derives a search range from DateList and
                // renders the first page.
                if (value == 1)
                {
                    if (DateList?.Count > 0)
                    {
                        // DateList is read as newest-first, so its last entry gives the earliest
                        // recorded day.
                        DateTime lastDate = DateTime.Parse(DateList[DateList.Count - 1].NurseDate);
                        // This line and the next take max(min(earliest day, admission), birth). If
                        // the earliest record is two days after admission and the baby was born
                        // one day after admission, the range starts on the birth day. This needs a
                        // selected baby with a birth date.
                        lastDate = lastDate > PatientInDate ? PatientInDate : lastDate;
                        lastDate = lastDate > BabyBirthDay ? lastDate : BabyBirthDay.Value;
                        // SearchBegin is assigned before SearchEnd, so its setter compares the new
                        // start against the SearchEnd value that is still stored.
                        SearchBegin = lastDate;
                        // The end is the last second of the newest recorded day. The setter lowers
                        // it to now if that moment has not come yet.
                        SearchEnd = DateTime.Parse(DateList[0].NurseDate).Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                    }
                    else
                    {
                        // With no recorded days, both ends are set to now and a single day is
                        // shown.
                        SearchBegin = DateTime.Now;
                        SearchEnd = DateTime.Now;
                    }
                    OnSearchCommand(null);
                }
            }
        }

        /// <summary>
        /// Set only at the end of a successful Init. If the slot dictionary is empty, a later Init
        /// call does all the loading again.
        /// </summary>
        private bool IsInited { get; set; }

        #endregion

        public BabySanCeSheetFgmVM()
        {
            // Report is created here because Init and ResetPaperSize use it without a null check.
            Report = ReportHelper.New();
            SaveCommand = new ActionCommand(OnSaveCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);
            SearchCommand = new ActionCommand(OnSearchCommand);
            PageCommand = new ActionCommand(OnPageCommand);
            // Adding a date needs a selected baby, because OnAddDateCommand reads its Id and birth
            // date. AddDate is cleared before the prompt opens.
            OpenAddDateCommand = new ActionCommand((o) =>
            {
                if (BabyInfoMgrVM?.SelectedBaby == null)
                {
                    ShowErrorMsg("未选中新生儿，请选择新生儿！", IconType.Error);
                    return;
                }
                AddDate = null;
                IsOpenNewDate = true;
            });
            AddDateCommand = new ActionCommand(OnAddDateCommand);
            FieldSettingsCommand = new ActionCommand(OnFieldSettingsCommand);
            SaveFieldsCommand = new ActionCommand(OnSaveFieldsCommand);
        }

        /// <summary>
        /// async void, so callers cannot await it. Everything after the first await runs once the
        /// slot dictionary has arrived.
        /// </summary>
        public async void Init()
        {
            if (!IsInited)
            {
                int patientInDays;
                if (PatientLeaveDate != null)
                {
                    // The text reports days counted by BuildRuYuanDays, up to discharge if there
                    // is one and otherwise up to now.
                    patientInDays = EmrCommon.BuildRuYuanDays(PatientInDate, (DateTime)PatientLeaveDate);
                    PatientInfoString = $"住院[{patientInDays}]天";
                }
                else
                {
                    patientInDays = EmrCommon.BuildRuYuanDays(PatientInDate, DateTime.Now);
                    PatientInfoString = $"住院[{patientInDays}]天";
                }
                // Starts with the standard template. ResetPaperSize switches between this one and
                // the 16K variant.
                Report.TemplateId = HisModule.HisReport(ModuleId, EmrUi.EmrTwdjPrintBabySanCe);
                Report.LoadTemplate();
                List<BabyTestTime> testTimes = await DictTemperatureTestTimeApi.List(His.Common.His.his.HospitalCode);
                // Without time slots, the baby manager and the column labels are never set up, and
                // IsInited stays false.
                if (testTimes == null || testTimes.Count == 0)
                {
                    ShowErrorMsg("测量时段为空【测量时段词典】", IconType.Error);
                    TestTimeList = null;
                }
                else
                {
                    TestTimeList = new ObservableCollection<BabyTestTime>(testTimes);
                    SexMap = HisLocalCacheUtil.LoadBaseDict("PaPatInfo_Sex").ToDictionary(k => (Object)k.Id, v => (Object)v.Name);
                    BabyInfoMgrVM = new BabyInfoMgrVM(PatientId);
                    BabyInfoMgrVM.SexList = SexMap;
                    // The handler is attached before LoadBabyData runs, so a selection made during
                    // that load reaches OnBabySelected.
                    BabyInfoMgrVM.OnBabySelected += OnBabySelected;
                    BabyInfoMgrVM.LoadBabyData(null);
                    // Default labels for the eight P columns. Init may override them next, and
                    // FieldList and the report rows use them afterwards.
                    P0Name = "生日";
                    P1Name = "入院日期";
                    P2Name = "住院号";
                    P3Name = "床位号";
                    P4Name = "住院证号";
                    P5Name = "出生身长cm";
                    P6Name = "出生体重g";
                    P7Name = "出生头围cm";
                    // The parameter is a JSON object keyed "P0" to "P7". Only keys that have a
                    // non-empty value replace a label, and other keys are ignored. For example, a
                    // parameter with only P5 set changes P5Name and keeps the other seven
                    // defaults.
                    string outPatName = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100262);
                    if (!string.IsNullOrEmpty(outPatName))
                    {
                        foreach (KeyValuePair<string, string> keyValuePair in JsonConvert.DeserializeObject<Dictionary<string, string>>(outPatName))
                        {
                            if (!string.IsNullOrEmpty(keyValuePair.Value))
                            { 
                                var value = keyValuePair.Value;
                                switch (keyValuePair.Key)
                                {
                                    case "P0":
                                        P0Name = value; break;
                                    case "P1":
                                        P1Name = value; break;
                                    case "P2":
                                        P2Name = value; break;
                                    case "P3":
                                        P3Name = value; break;
                                    case "P4":
                                        P4Name = value; break;
                                    case "P5":
                                        P5Name = value; break;
                                    case "P6":
                                        P6Name = value; break;
                                    case "P7":
                                        P7Name = value; break;
                                }
                            }
                        }
                    }
                    // Field code mapped to its label, for the field-settings screen. The P entries
                    // take the labels decided just above.
                    FieldList = new Dictionary<string, string>()
                    {
                        {"Temperate", "体温" },
                        {"Weight","体重" },
                        {"MuRu", "母乳" },
                        {"NaiFen", "奶粉" },
                        {"HunHe", "混合奶" },
                        {"SugarWater","糖水" },
                        {"OtherIntake", "其他入量" },
                        { "P0",P0Name },
                        { "P1",P1Name },
                        { "P2",P2Name },
                        { "P3",P3Name },
                        { "P4",P4Name },
                        { "P5",P5Name },
                        { "P6",P6Name },
                        { "P7",P7Name }
                    };
                    // Semicolon-separated field codes that choose which report rows come first.
                    // The built-in list is used when the parameter is empty.
                    Last7Fields = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100263);
                    if (string.IsNullOrEmpty(Last7Fields))
                    {
                        Last7Fields = "Temperate;MuRu;Weight;NaiFen;Br;Urine;Feces";
                    }
                    IsInited = true;
                }
            }
        }

        /// <summary>
        /// Reloads the date list for the newly chosen baby and tries to keep the same date string
        /// selected.
        /// </summary>
        private void OnBabySelected(BabyInfo baby, int babyId)
        {
            LoadDate(babyId, SelectedDate?.NurseDate);
        }

        /// <summary>
        /// async void, with errors shown as a message. WaitMessage is cleared in finally, so the
        /// wait text goes away even when the load fails.
        /// </summary>
        public async void LoadDate(int babyId, string date)
        {
            try
            {
                WaitMessage = "正在加载婴儿测试日期....";
                DateList = await BabyTemperatureSheetApi.ListDate(PatientId, babyId);

                if (!string.IsNullOrEmpty(date))
                {
                    // A date the new list lacks makes Find return null. That assignment still runs
                    // LoadTest and clears TestList, and then the fallback below picks entry 0.
                    SelectedDate = DateList?.Find((d) =>
                    {
                        return date.Equals(d.NurseDate);
                    });
                }
                // Falls back to the newest date, or to null when the list is empty, which clears
                // TestList.
                if (SelectedDate == null)
                {
                    SelectedDate = DateList?.Count > 0 ? DateList[0] : null;
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("读取日期失败【" + ex.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// Not awaited by the SelectedDate setter, so it runs on its own. A failure is shown as a
        /// message and leaves TestList as it was.
        /// </summary>
        private async Task LoadTest(int babyId, string thisDay, long? testId)
        {
            try
            {
                if (string.IsNullOrEmpty(thisDay))
                {
                    TestList = null;
                    return;
                }
                // The day is read from the yyyy-MM-dd string and queried from 00:00:00 to
                // 23:59:59.
                DateTime testBegin = DateTime.Parse(thisDay + " 00:00:00");
                DateTime testEnd = DateTime.Parse(thisDay + " 23:59:59");
                TestList = await BabyTemperatureSheetApi.ListTest(His.Common.His.his.HospitalCode, PatientId, babyId, testBegin, testEnd);
                TestList.ForEach((t) =>
                {
                    // A row without an Id is a slot that has no record yet. It is given the
                    // patient, the baby and the day so that saving it creates the record.
                    if (t.Id == null)
                    {
                        t.Status = "测量";
                        t.PatientId = PatientId;
                        t.No = babyId;
                        t.NursingDate = testBegin;
                    }
                    else
                    {
                        t.Status = "查看";
                    }
                });
                // Selects the row with the same Id as before. If no row matches, SelectedTest
                // keeps its earlier value.
                if (testId != null)
                {
                    BabyBtModel bm = TestList?.Find((test) =>
                    {
                        return test.Id == testId;
                    });
                    if (bm != null)
                    {
                        SelectedTest = bm;
                    }
                }
                // Only an empty selection falls back to the first row, or to null when there are
                // no rows.
                if (SelectedTest == null)
                {
                    SelectedTest = TestList?.Count > 0 ? TestList[0] : null;
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("读取日期失败【" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 切换纸张大小
        /// </summary>
        /// <param name="is16K"></param>
        private void ResetPaperSize(bool is16K)
        {
            // Both templates come from HisReport for this module. If loading fails, an alert is
            // shown and the page is still rendered.
            if (is16K)
            {
                Report?.SetTemplateId(HisModule.HisReport(ModuleId, EmrUi.EmrTwdjPrintBabySanCe16K));
            }
            else
            {
                Report?.SetTemplateId(HisModule.HisReport(ModuleId, EmrUi.EmrTwdjPrintBabySanCe));
            }
            try
            {
                Report?.LoadTemplate();
            }
            catch (Exception e)
            {
                WdWinUtils.Alert("模板加载失败【" + e.Message, "选择纸张");
            }
            // PageIndex is read inside OnPageCommand, so the argument has no effect there.
            OnPageCommand(PageIndex);
        }

        /// <summary>
        /// 添加新的测量日期
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddDateCommand(object obj)
        {
            // The prompt closes first, so it is closed on every path below, including the early
            // returns.
            IsOpenNewDate = false;
            if (AddDate == null)
            {
                return;
            }
            // Compares dates only. When there is no birth date the comparison is false, and this
            // check passes.
            if (AddDate?.Date < BabyBirthDay?.Date)
            {
                ShowErrorMsg($"新生儿测量日期不能小于【{BabyBirthDay}】", IconType.Error);
                return;
            }
            // Formatting the admission date as a short date and parsing it back gives midnight of
            // the admission day, so any time on that day is allowed.
            if (AddDate.Value.Date < DateTime.Parse(PatientInDate.ToShortDateString()))
            {
                ShowErrorMsg($"新生儿测量日期不能小于【{PatientInDate}】", IconType.Error);
                return;
            }
            // yyyy-MM-dd matches the NurseDate strings in DateList, so an existing day is found by
            // plain string equality.
            var date = AddDate?.ToString("yyyy-MM-dd");
            object existingDate = DateList?.Find(d => { return date.Equals(d.NurseDate); });
            if (existingDate != null)
            {
                ShowErrorMsg("已存在测量日期【" + date + "】不能重复添加", IconType.Error);
                // A duplicate date is not added. The existing date is selected instead, which
                // loads its records.
                SelectedDate = existingDate;
                return;
            }

            // Id 0 makes OnSaveCommand insert this record. DateList is not changed here and is
            // refreshed only by the reload after a save.
            BabyBtModel newBt = NewTestInfo();
            newBt.PatientId = PatientId;
            newBt.No = this.BabyInfoMgrVM.SelectedBabyId.Value;
            newBt.NursingDate = AddDate.Value;
            IsNewDate = true;
            TestInfo = newBt;
        }

        private BabyBtModel NewTestInfo()
        {
            BabyBtModel bm = new BabyBtModel();
            bm.Id = 0;
            bm.Status = "测量";
            return bm;
        }

        /// <summary>
        /// Turns stored event text back into EventName, EventHour, EventMinute and EventRemark,
        /// after resetting all four. Null or empty text leaves those reset values.
        /// </summary>
        public static void SetEventData(BabyBtModel testItem, String eventData)
        {
            testItem.EventName = "";
            testItem.EventHour = 0;
            testItem.EventMinute = 0;
            testItem.EventRemark = "";
            if (string.IsNullOrEmpty(eventData))
            {
                return;
            }
            // The prefix is stripped and the rest is split on single spaces. Doubled spaces
            // therefore give empty tokens, which later become one space each in the remark.
            String[] events = eventData.Replace("事件：", "").Split(' ');
            if (events.Length > 0)
            {
                testItem.EventName = events[0];
                if ("其他".Equals(testItem.EventName))
                {
                    // For the "other" event, the second token alone is the remark and no time is
                    // read.
                    testItem.EventRemark = events[1];
                }
                else if (events.Length > 1)
                {
                    // A second token that contains the hour mark after its first character is
                    // split into hour and minute numerals. For example, "X 三时五分 a b" gives hour 3,
                    // minute 5 and remark "ab", since the later tokens are joined without
                    // separators.
                    if (events[1].IndexOf("时") > 0)
                    {
                        String[] timeArray = events[1].Split('时');
                        testItem.EventHour = DxToInt(timeArray[0]);
                        testItem.EventMinute = DxToInt(timeArray[1].Replace("分", ""));
                        if (events.Length > 2)
                        {
                            String remark = string.Empty;
                            for (int i = 2; i < events.Length; i++)
                            {
                                if (string.IsNullOrEmpty(events[i]))
                                {
                                    remark += " ";
                                }
                                else
                                {
                                    remark += events[i];
                                }
                            }
                            testItem.EventRemark = remark;
                        }
                    }
                    else if (events.Length > 1)
                    {
                        // Without a time token, every token after the name is joined into the
                        // remark.
                        String remark = string.Empty;
                        for (int i = 1; i < events.Length; i++)
                        {
                            if (string.IsNullOrEmpty(events[i]))
                            {
                                remark += " ";
                            }
                            else
                            {
                                remark += events[i];
                            }
                        }
                        testItem.EventRemark = remark;
                    }
                }
            }
        }

        void SetTestInfo(BabyBtModel testItem)
        {
            if (testItem == null)
            {
                TestInfo = null;
                return;
            }
            // A serialize and deserialize round trip gives a detached copy, so edits in the form
            // do not change the row held in TestList.
            BabyBtModel newBM = JsonConvert.DeserializeObject<BabyBtModel>(JsonConvert.SerializeObject(testItem));
            newBM.NursingTime = testItem.TestTime;
            // A row with no date, shown by DateTime.MinValue, takes the currently selected day.
            newBM.NursingDate = testItem.NursingDate == DateTime.MinValue ? DateTime.Parse(SelectedDate.NurseDate) : testItem.NursingDate;
            // An empty status defaults to "1", which BuildTestData treats as a taken measurement
            // whose values are kept.
            newBM.TestStatus = string.IsNullOrEmpty(testItem.TestStatus) ? "1" : testItem.TestStatus;
            SetEventData(newBM, testItem.EventContent);
            IsNewDate = false;
            TestInfo = newBM;
        }

        /// <summary>
        /// Needs a non-null TestInfo. The slot time is checked first, then the value rules, then
        /// the base validation, and it stops at the first failure.
        /// </summary>
        public override bool Validate()
        {
            bool isValidity = false;
            if (TestInfo.NursingTime != null)
            {
                isValidity = true;
            }
            if (!isValidity)
            {
                ShowErrorMsg("护理时间为空", IconType.Error);
                AddError("护理时间为空", "护理时间为空，请维护护理时间");
                return false;
            }
            if (!ValidateTestInfo(TestInfo, this))
            {
                AddError("新生儿测量", "验证没通过");
                return false;
            }
            return base.Validate();
        }

        /// <summary>
        /// Static, with a message prefix, so other callers can check records using their own model.
        /// Null temperature and empty breathing are allowed. Temperatures from 32 to 43 inclusive
        /// pass, so 31.9 and 43.1 fail.
        /// </summary>
        public static bool ValidateTestInfo(BabyBtModel testInfo, ModalViewModel model, string prefix = "")
        {
            int low = 32;
            int high = 43;
            if (testInfo.Temperate != null && (testInfo.Temperate < low || testInfo.Temperate > high))
            {
                model.ShowErrorMsg(prefix + "体温最低不能低于32.0,最高不能超过43.0", IconType.Error);
                return false;
            }
            NumberValidate numberValidate = new NumberValidate() { IsAllowFloat = true };
            if (!String.IsNullOrEmpty(testInfo.Br) && !numberValidate.Validate(testInfo.Br, null).IsValid)
            {
                model.ShowErrorMsg(prefix + "呼吸录入数字验证未通过", IconType.Error);
                return false;
            }
            // An "other" event needs remark text, because the remark is the only content stored
            // for it.
            if (!string.IsNullOrEmpty(testInfo.EventName) && "其他".Equals(testInfo.EventName) && string.IsNullOrEmpty(testInfo.EventRemark))
            {
                model.ShowErrorMsg(prefix + "事件为其他时其他内容不能为空", IconType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 构建测量验证数据
        /// </summary>
        /// <param name="testInfo"></param>
        /// <returns></returns>
        public static BabyTemperatureSheet BuildTestData(BabyBtModel testInfo)
        {
            // Status "1" copies every value and builds the event text. Any other status keeps only
            // that status and blanks the measurements: P columns become empty strings and Indays
            // becomes 0.
            BabyTemperatureSheet bt = new BabyTemperatureSheet();
            if ("1".Equals(testInfo.TestStatus))
            {
                String eventData = testInfo.EventName;
                eventData = eventData?.Trim();
                if (!string.IsNullOrEmpty(eventData))
                {
                    // Stool and urine events store the name followed by the time in numerals from
                    // IntToDx. For example, hour 2 and minute 5 give name + "(二时五分".
                    if (eventData.Equals("大便") || eventData.Equals("小便"))
                    {
                        eventData = eventData + "(" + IntToDx(testInfo.EventHour)
                            + "时" + IntToDx(testInfo.EventMinute) + "分";
                    }
                    else if (eventData.Equals("其他") || (EmrSystem.EmrTiWenDanJoinShouSuDate == "off" && eventData.Equals("手术日期")))
                    {
                        // "Other", and the surgery-date event when the join setting is "off",
                        // store the name plus a space and the remark when there is one.
                        eventData = eventData + (string.IsNullOrEmpty(testInfo.EventRemark) ? "" : " " + testInfo.EventRemark);
                    }
                    else
                    {
                        eventData = eventData + "(" + IntToDx(testInfo.EventHour) + "时" + IntToDx(testInfo.EventMinute) + "分";
                        eventData = eventData + (string.IsNullOrEmpty(testInfo.EventRemark) ? "" : " " + testInfo.EventRemark);
                    }
                }
                bt.Temperate = testInfo.Temperate;
                bt.Weight = testInfo.Weight;
                bt.MuRu = testInfo.MuRu;
                bt.NaiFen = testInfo.NaiFen;
                bt.HunHe = testInfo.HunHe;
                bt.SugarWater = testInfo.SugarWater;
                bt.OtherIntake = testInfo.OtherIntake;
                bt.PiFu = testInfo.PiFu;
                bt.Eye = testInfo.Eye;
                bt.Mouth = testInfo.Mouth;
                bt.QiDai = testInfo.QiDai;
                bt.Feces = testInfo.Feces;
                bt.FecesColor = testInfo.FecesColor;
                bt.Urine = testInfo.Urine;
                bt.Vomit = testInfo.Vomit;
                bt.Ivs = testInfo.Ivs;
                bt.Hb = testInfo.Hb;
                bt.FecesStatus = testInfo.FecesStatus;
                bt.Indays = testInfo.Indays;
                bt.Remark = testInfo.Remark;
                bt.OpDate = testInfo.OpDate;
                bt.OpUserId = testInfo.OpUserId;
                bt.OpUserName = testInfo.OpUserName;
                bt.HospCode = testInfo.HospCode;
                bt.EventContent = eventData;
                // A measured record is stored with an empty status, and that empty value then
                // appears in the report's status row.
                bt.TestStatus = "";
                bt.Br = testInfo.Br;
                bt.Pulse = testInfo.Pulse;
                bt.P0 = testInfo.P0;
                bt.P1 = testInfo.P1;
                bt.P2 = testInfo.P2;
                bt.P3 = testInfo.P3;
                bt.P4 = testInfo.P4;
                bt.P5 = testInfo.P5;
                bt.P6 = testInfo.P6;
                bt.P7 = testInfo.P7;
            }
            else
            {
                bt.TestStatus = testInfo.TestStatus;
                bt.Temperate = null;
                bt.Weight = null;
                bt.MuRu = null;
                bt.NaiFen = null;
                bt.HunHe = null;
                bt.SugarWater = null;
                bt.OtherIntake = null;
                bt.PiFu = null;
                bt.Eye = null;
                bt.Mouth = null;
                bt.QiDai = null;
                bt.Feces = null;
                bt.FecesColor = null;
                bt.Urine = null;
                bt.Vomit = null;
                bt.Ivs = null;
                bt.Hb = null;
                bt.FecesStatus = null;
                bt.Indays = 0;
                bt.Remark = null;
                bt.EventContent = null;
                bt.Br = null;
                bt.Pulse = null;
                bt.P0 = "";
                bt.P1 = "";
                bt.P2 = "";
                bt.P3 = "";
                bt.P4 = "";
                bt.P5 = "";
                bt.P6 = "";
                bt.P7 = "";
            }
            // Applied in both branches. The operator fields copied above are overwritten with the
            // current user, hospital and time.
            bt.Id = testInfo.Id;
            bt.PatientId = testInfo.PatientId;
            bt.No = testInfo.No;
            bt.NursingTime = testInfo.NursingTime;
            bt.NursingDate = testInfo.NursingDate;
            bt.OpDate = DateTime.Now;
            bt.OpUserId = His.Common.His.his.UserId;
            bt.OpUserName = His.Common.His.his.UserName;
            bt.HospCode = His.Common.His.his.HospitalCode;
            return bt;
        }

        /// <summary>
        /// 新增测量数据
        /// </summary>
        private async void AddTestDate()
        {
            BabyTemperatureSheet testDbData = BuildTestData(TestInfo);
            testDbData.Indays = EmrCommon.BuildRuYuanDays(this.BabyInfoMgrVM.SelectedBaby.BirthDate.Value, TestInfo.NursingDate.Value);
            testDbData.Id = 0;
            try
            {
                await BabyTemperatureSheetApi.Save(testDbData);
                ShowErrorMsg("测量保存成功", IconType.Success);
            }
            catch (Exception e)
            {
                ShowErrorMsg("测量保存失败【" + e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// 更新测量数据
        /// </summary>
        private async void UpdateTestDate()
        {
            BabyTemperatureSheet testDbData = BuildTestData(TestInfo);
            try
            {
                await BabyTemperatureSheetApi.Save(testDbData);
                ShowErrorMsg("测量保存成功", IconType.Success);
            }
            catch (Exception e)
            {
                ShowErrorMsg("测量保存失败【" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        ///  测量删除
        /// </summary>
        /// <param name="obj"></param>
        private async void OnDeleteCommand(object obj)
        {
            if (TestInfo == null || TestInfo.Id == null)
            {
                ShowErrorMsg("未选中测量删除失败！", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("删除后无法恢复，是否要删除！", "删除") != MessageBoxResult.Yes)
            {
                return;
            }
            await BabyTemperatureSheetAutoApi.Delete(TestInfo.Id);
            ShowErrorMsg("测量删除成功", IconType.Success);
            BabyInfoMgrVM.LoadBabyData(BabyInfoMgrVM.SelectedBabyId);
        }

        private void OnSaveCommand(object obj)
        {
            if (!Validate())
            {
                return;
            }
            // Both null and 0 mean the record has not been stored yet. Rows from LoadTest have a
            // null Id and records from OnAddDateCommand have 0.
            if (TestInfo.Id == null || TestInfo.Id == 0)
            {
                AddTestDate();
            }
            else
            {
                UpdateTestDate();
            }
            // Reloading the baby data runs the baby-to-date-to-record chain again. The selected
            // date and record are kept when they still exist.
            BabyInfoMgrVM.LoadBabyData(BabyInfoMgrVM.SelectedBabyId);
        }

        private void OnSearchCommand(object obj)
        {
            if (SearchBegin == null || SearchEnd == null)
            {
                ShowErrorMsg("检索日期不能为空", IconType.Error);
                return;
            }
            // Counts calendar days inclusively. For example, a range from day 3 to day 9 gives 7.
            int days = (SearchEnd.Value.Date - SearchBegin.Value.Date).Days + 1;
            PageTotal = days;
            PageIndex = 0;
            PageInfo = $"检索[{SearchBegin}~{SearchEnd}]";
            OnPageCommand(PageIndex);
        }

        /// <summary>
        /// Needs SearchBegin and SearchEnd. A negative PageIndex is reset to 0 before the page is
        /// computed.
        /// </summary>
        private void OnPageCommand(object obj)
        {
            if (PageIndex<0)
            {
                PageIndex = 0;
            }
            // Each page starts seven days after the previous one. In a 10-day range, page 1 starts
            // at day 8 and its end is capped at SearchEnd, so it shows 3 days.
            var b = SearchBegin.Value.AddDays(PageIndex * 7);
            var e = b.AddDays(6);
            e = e > SearchEnd ? SearchEnd.Value : e;
            LoadReport(b,e);
        }

        private async void LoadReport(DateTime begin, DateTime end)
        {
            // Formatting and parsing drops the time of day, so both ends become midnight.
            begin = DateTime.Parse(begin.ToString("yyyy-MM-dd"));
            end = DateTime.Parse(end.ToString("yyyy-MM-dd"));
            // Needs a selected baby with a birth date, because the day-of-life row counts from it.
            DateTime dBirth = (DateTime)BabyBirthDay;
            Dictionary<string, object> paramMap = new Dictionary<string, object>();
            paramMap[Constant.QueryParam.ParamName.Emr_Templet_Time] = "off";
            List<BabyBtModel> result = await BabyTemperatureSheetApi.ListBabyTest(
                His.Common.His.his.HospitalCode, PatientId, BabyInfoMgrVM.SelectedBabyId.Value,
                DateTime.Parse(begin.ToString("yyyy-MM-dd") + " 00:00:00"), DateTime.Parse(end.ToString("yyyy-MM-dd") + " 23:59:59"));

            // The sex name chooses the suffix added to the patient name in the header.
            object sex = SexMap[BabyInfoMgrVM.SelectedBaby.Sex];
            String prefix = Constant.EmrSex.Sex_Woman_Value.Equals(sex) ? "   女" : "   男";

            paramMap["HOSPITAL_NAME"] = His.Common.His.his.HospitalName;
            paramMap["P8KEY"] = Patient.DeptName;
            paramMap["P9KEY"] = Patient.Name + prefix;
            paramMap["P10KEY"] = Patient.RuYuanDate;
            paramMap["P11KEY"] = Patient.BedNo;
            paramMap["P12KEY"] = Patient.ZyCode;
            BabyInfo mgr = BabyInfoMgrVM.SelectedBaby;
            paramMap["Emr_P0"] = SexMap[mgr.Sex];
            paramMap["Emr_P1"] = mgr.BirthDate;
            paramMap["Emr_P2"] = mgr.No;
            paramMap["Emr_P3"] = dBirth;
            // The slot times are joined with "\r" and the leading separator is removed. For
            // example, two slots A and B give "A\rB".
            List<BabyTestTime> babyTestTime = TestTimeList.ToList();
            string shiDuanData = "";
            babyTestTime.ForEach(sd =>
            {
                shiDuanData += "\r" + sd.Time;
            });
            if (!string.IsNullOrEmpty(shiDuanData))
            {
                shiDuanData = shiDuanData.Substring(1, shiDuanData.Length - 1);
            }
            paramMap["ShiDuanData"] = shiDuanData;
            // Each row string gets "\r" plus a value for every slot of every shown day, and the
            // first character is cut off at the end.
            string temperatureString = "";
            string weightString = "";
            string eventString = "";
            string huxiString = "";
            string noTestString = "";
            string maiboString = "";
            string dates = "";
            string days = "";
            // The eight fixed observation rows. The configurable rows are merged into them below.
            List<ReportFiled> reportFields = new List<ReportFiled>()
            {
                new ReportFiled("PiFu", "皮肤", "", ""),
                new ReportFiled("Eye", "眼", "", ""),
                new ReportFiled("Mouth", "口腔", "", ""),
                new ReportFiled("QiDai", "脐带", "", ""),
                new ReportFiled("Feces", "大便", "", ""),
                new ReportFiled("FecesColor", "大便颜色", "", ""),
                new ReportFiled("Urine", "小便", "", ""),
                new ReportFiled("Vomit", "呕吐", "", ""),
            };
            List<ReportFiled> newFields = new List<ReportFiled>()
            {
                new ReportFiled("Temperate", "体温（℃）", "", ""),
                new ReportFiled("Weight", "体重（g）", "", ""),
                new ReportFiled("MuRu", "母乳（ml）", "", ""),
                new ReportFiled("NaiFen", "+奶粉（ml）", "", ""),
                new ReportFiled("HunHe", "+混合奶（ml）", "", ""),
                new ReportFiled("SugarWater", "+糖水（ml）", "", ""),
                new ReportFiled("OtherIntake", "+其他入量（ml）", "", ""),
                new ReportFiled("P0", P0Name,"",""),
                new ReportFiled("P1", P1Name,"",""),
                new ReportFiled("P2", P2Name,"",""),
                new ReportFiled("P3", P3Name,"",""),
                new ReportFiled("P4", P4Name,"",""),
                new ReportFiled("P5", P5Name,"",""),
                new ReportFiled("P6", P6Name,"",""),
                new ReportFiled("P7", P7Name,"",""),
            };
            // Fields named in Last7Fields come first, in that order, and the rest follow in
            // declaration order. Codes that are not in newFields, such as Br, Urine and Feces in
            // the built-in list, are skipped.
            String[] last = Last7Fields.Split(';');
            List<ReportFiled> last7Fields = new List<ReportFiled>();
            foreach (String field in last)
            {
                ReportFiled report = newFields.Find(f => { return f.Filed.Equals(field); });
                if (report != null)
                {
                    last7Fields.Add(report);
                    newFields.Remove(report);
                }
            }
            last7Fields.AddRange(newFields);
            // While there are fewer than 13 rows, each field is inserted before the last three
            // fixed rows, and after that it is appended. The first five land in order between
            // Feces and FecesColor, the other ten follow Vomit, and there are 23 rows in all.
            foreach( ReportFiled report in last7Fields)
            {
                if (reportFields.Count < 13)
                {
                    reportFields.Insert(reportFields.Count - 3, report);
                }
                else
                {
                    reportFields.Add(report);
                }
            }
            DateTime firstDay = begin;
            DateTime lastDay = end;
            int totalDays = (lastDay - firstDay).Days+1;
            // Keyed by date string plus NursingTime, and later looked up by date plus slot Id, so
            // NursingTime holds the slot Id. When a key repeats, the later record replaces the
            // earlier one.
            var dataMap = new Dictionary<string, BabyBtModel>();
            var daySet = new HashSet<DateTime>();
            result.ForEach(t =>
            {
                string nursintDate = t.NursingDate?.ToString("yyyy-MM-dd");
                dataMap[$"{nursintDate}{t.NursingTime}"] = t;
                DateTime d = DateTime.Parse(nursintDate);
                daySet.Add(d);
            });

            // A record dated 0 to 12 days before the page start is marked SICK. Otherwise, one
            // dated 0 to 12 days before the page end is marked FINISH. Only records with the
            // disease keyword in their event text are kept.
            List<BabyBtModel> risk = result.FindAll(t =>
            {
                DateTime sickDay = (DateTime)t.NursingDate;
                int sn1 = (firstDay - sickDay).Days;
                int sn2 = (lastDay - sickDay).Days;
                bool sj = false;
                if (sn1 >= 0 && sn1 < 13)
                {
                    sj = true;
                    t.Mark = "SICK";
                }
                else if (sn2 >= 0 && sn2 < 13)
                {
                    sj = true;
                    t.Mark = "FINISH";
                }
                return (t.EventContent?.Contains("疾病")?? false) && sj;
            });

            string sickDays = "";
            // For each column the first kept record that yields a number wins. SICK counts days
            // since the record, up to 13. For example, a record two days before the page start
            // shows 3 on the first day and 6 on the fourth. FINISH counts from the record's own
            // day, so a record on the third day shows 1 there and nothing before it.
            for (int i = 0; i < totalDays; i++)
            {
                string dayString = "";
                risk.ForEach(sickDay =>
                {
                    if (!string.IsNullOrEmpty(dayString))
                    {
                        return;
                    }
                    if ("SICK".Equals(sickDay.Mark))
                    {
                        int sn1 = (firstDay - (DateTime)sickDay.NursingDate).Days + i;
                        if (sn1 < 13)
                            dayString = (sn1 + 1) + "";
                    }
                    if (string.IsNullOrEmpty(dayString) && "FINISH".Equals(sickDay.Mark))
                    {
                        int sn2 = (lastDay.AddDays(-totalDays + i + 1) - (DateTime)sickDay.NursingDate).Days;
                        if (sn2 >= 0)
                            dayString = (sn2 + 1) + "";
                    }
                });
                if (!string.IsNullOrEmpty(dayString))
                    sickDays += "\r" + dayString;
                else
                    sickDays += "\r";
            }
            // Yields exactly one entry per day, and a day with no count is left empty.
            sickDays = sickDays.Substring(1, sickDays.Length - 1);

            int month = firstDay.Month;
            for (int i = 0; i < totalDays; i++)
            {
                DateTime everyDay = firstDay.AddDays(i);
                string everyDayString = everyDay.ToString("yyyy-MM-dd");
                // Days after today get no columns, so all row strings stop at today.
                if (everyDay > DateTime.Now)
                {
                    break;
                }

                // A blank is added for every slot that has no record, so each row keeps exactly
                // one entry per slot per day and the columns stay aligned.
                babyTestTime.ForEach(sd =>
                {
                    string key = everyDayString + sd.Id.ToString();
                    if (dataMap.ContainsKey(key))
                    {
                        BabyBtModel item = dataMap[key];
                        temperatureString += String.Format("\r{0}", item.Temperate);
                        weightString += String.Format("\r{0}", item.Weight);
                        eventString += String.Format("\r{0}", item.EventContent?.Replace(" ", ""));
                        huxiString += String.Format("\r{0}", item.Br);
                        noTestString += String.Format("\r{0}", item.TestStatus);
                        maiboString += String.Format("\r{0}", item.Pulse);
                        // The record's values are looked up by field code, and codes it lacks
                        // become blanks.
                        IDictionary<string, object> dData = item.KeyValues;
                        reportFields.ForEach((f) =>
                        {
                            if (dData.ContainsKey(f.Filed))
                            {
                                f.TempData += String.Format("\r{0}", dData[f.Filed]);
                            }
                            else
                            {
                                f.TempData += "\r";
                            }
                        });
                    }
                    else
                    {
                        temperatureString += "\r";
                        weightString += "\r";
                        eventString += "\r";
                        huxiString += "\r";
                        noTestString += "\r";
                        maiboString += "\r";
                        reportFields.ForEach((f) =>
                        {
                            f.TempData += "\r";
                        });
                    }
                });

                // The slot values of the day are moved into Data as one block. With 2 slots and 2
                // days, Data becomes "a1\ra2\rb1\rb2" after the leading "\r" is removed at the
                // end.
                reportFields.ForEach((f) =>
                {
                    f.TempData = f.TempData.Substring(1, f.TempData.Length - 1);
                    f.Data = f.Data + "\r" + f.TempData;
                    f.TempData = "";
                });
                
                // The first column and the first day of each new month show the full date, and
                // other days show only the day number.
                if (i == 0 || month != everyDay.Month)
                {
                    dates += "\r" + everyDay.ToString("yyyy-MM-dd");
                    month = everyDay.Month;
                }
                else
                {
                    dates += String.Format("\r{0}", everyDay.Day);
                }
                
                // Day of life, where the birth day counts as 1.
                days += String.Format("\r{0}", (everyDay.Date - dBirth.Date).Days + 1);
            }
            temperatureString = temperatureString.Substring(1, temperatureString.Length - 1);
            weightString = weightString.Substring(1, weightString.Length - 1);
            eventString = eventString.Substring(1, eventString.Length - 1);
            huxiString = huxiString.Substring(1, huxiString.Length - 1);
            noTestString = noTestString.Substring(1, noTestString.Length - 1);
            maiboString = maiboString.Substring(1, maiboString.Length - 1);
            String footerNameString = "";
            String footerFormatString = "";
            String footerDataString = "";
            reportFields.ForEach((f) =>
            {
                f.Data = f.Data.Substring(1, f.Data.Length - 1);
                footerNameString += "\r" + f.Name;
                footerFormatString += "\r" + f.Format;
                // Each field's data is preceded by a backslash and a form feed. The Substring
                // below removes only the leading backslash.
                footerDataString += "\\\f" + f.Data;
            });
            footerNameString = footerNameString.Substring(1, footerNameString.Length - 1);
            footerFormatString = footerFormatString.Substring(1, footerFormatString.Length - 1);
            footerDataString = footerDataString.Substring(1, footerDataString.Length - 1);
            dates = dates.Substring(1, dates.Length - 1);
            days = days.Substring(1, days.Length - 1);
            paramMap["Emr_P4"] = temperatureString;
            paramMap["Emr_P5"] = weightString;
            paramMap["Emr_P6"] = eventString;
            paramMap["Emr_P7"] = huxiString;
            paramMap["Emr_P8"] = noTestString;
            paramMap["Emr_P9"] = maiboString;
            paramMap["FooterData"] = footerDataString;
            paramMap["FooterFormat"] = footerFormatString;
            paramMap["FooterName"] = footerNameString;
            paramMap["Emr_P10"] = dates;
            paramMap["Emr_P11"] = days;
            paramMap["Emr_P12"] = sickDays;
            // The printed page number is one-based.
            paramMap["PageNumber"] = $"{PageIndex + 1}";
            foreach (KeyValuePair<string,object> kv in paramMap)
            {
                Report.SetReportParam(kv.Key, kv.Value);
            }
            // All content goes through report parameters, so the data table passed in is empty.
            Report.FillData(new DataTable());
        }

        public Dictionary<string, string> FieldList
        {
            get { return (Dictionary<string, string>)GetValue("FieldList"); }
            set { SetValue(value, "FieldList"); }
        }
        public ICommand FieldSettingsCommand
        {
            get { return (ICommand)GetValue("FieldSettingsCommand"); }
            set { SetValue(value, "FieldSettingsCommand"); }
        }

        /// <summary>
        /// 打印字段设置
        /// </summary>
        /// <param name="obj"></param>
        private void OnFieldSettingsCommand(object obj)
        {
            try
            {
                TDataWorkInterface workInterface = TDataWorkProject.FromFile("FIELD_SETTING_PROJECT_FILE", typeof(SanCeSheetFgmVM), "FIELD_SETTING_PROJECT_PATH")
                    .Find(p => p.Code.Equals("FIELD_SETTING_PROJECT"))?.Interfaces.Find(itf => itf.Code.Equals("FIELD_SETTING_INTERFACE"));
                TDataWorker worker = workInterface?.Works.Find(w => "FIELD_SETTING_WORKER".Equals(w.Code));
                if (worker == null)
                {
                    return;
                }
                TDataWorkContext context = NewContext(workInterface as TDataMgrInterface);
                worker.Run(context);
            }
            catch (Exception e)
            {
                ShowErrorMsg("字段设置系统异常【" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Builds a worker context from the system parameters. The optional paramId entry is set
        /// only when paramId is non-empty.
        /// </summary>
        private TDataWorkContext NewContext(TDataMgrInterface workInterface, string paramId = null, object param = null)
        {
            TDataWorkContext context = new TDataWorkContext(SystemParams.GetSystemParams);
            if (!string.IsNullOrEmpty(paramId))
            {
                context[paramId] = param;
            }
            if (workInterface != null)
            {
                TDataWorkInterface itf = workInterface;
                string dictIds = "";
                // Collects the dictionary ids of every work, joined with "\r". The value "-1" is
                // stored when none is found.
                itf.Works.ForEach(w =>
                {
                    string ids = TDbObjectFillWorker.BuildDictIds(w);
                    if (!string.IsNullOrEmpty(ids))
                    {
                        dictIds += "\r" + ids;
                    }
                });
                dictIds = !string.IsNullOrEmpty(dictIds) ? dictIds.Substring(1, dictIds.Length - 1) : "-1";
                context.RuntimeParams[SystemParams.SystemDictIdsName] = dictIds;
                context.Works = itf.Works;
                // When the interface names a manager file, that file is loaded into a
                // WorkDriverManager and stored in the context under the file name.
                if (!string.IsNullOrEmpty(itf.InterfaceMgrFile))
                {
                    WorkDriverManager manager = new WorkDriverManager();
                    string work = ProjectUtil.ReadFile(itf.InterfaceMgrFile, typeof(TDataMgrFgmVM), "INTERFACE_MGR_PATH");
                    manager.LoadWork(work);
                    context[itf.InterfaceMgrFile] = manager;
                }
            }
            return context;
        }

        /// <summary>
        /// 记录最近七次录进字段
        /// </summary>
        public String Last7Fields
        {
            get { return GetString("Last7Fields"); }
            set { SetValue(value, "Last7Fields"); }
        }
        public ICommand SaveFieldsCommand
        {
            get { return (ICommand)GetValue("SaveFieldsCommand"); }
            set { SetValue(value, "SaveFieldsCommand"); }
        }

        /// <summary>
        /// Saves Last7Fields as the system parameter and copies it into the local SysParam table,
        /// so later reads in this session get the new order. Failures are shown as a message.
        /// </summary>
        private async void OnSaveFieldsCommand(object obj)
        {
            try
            {
                GyParameter param = new GyParameter();
                param.Id = HisSysParam.SYS_PA_100263;
                param.HospitalCode = His.Common.His.his.HospitalCode;
                param.SysName = "儿科护理单近七次的录入值";
                param.SysValue = Last7Fields;
                param.SysExplain = "Emr_Templet.Json";
                await GyParameterApi.Save(param);
                His.Common.His.his.SysParam[HisSysParam.SYS_PA_100263.ToString()] = Last7Fields;
            }
            catch (Exception e)
            {
                ShowErrorMsg("保存最近7项数据异常【"+e.Message,IconType.Error);
            }
        }

        /// <summary>
        /// P0Name to P7Name label the eight custom P columns. Init sets them from defaults and from
        /// the parameter, and FieldList and LoadReport use them.
        /// </summary>
        public string P0Name
        {
            get { return GetString("P0Name"); }
            set { SetValue(value, "P0Name"); }
        }

        public string P1Name
        {
            get { return GetString("P1Name"); }
            set { SetValue(value, "P1Name"); }
        }

        public string P2Name
        {
            get { return GetString("P2Name"); }
            set { SetValue(value, "P2Name"); }
        }

        public string P3Name
        {
            get { return GetString("P3Name"); }
            set { SetValue(value, "P3Name"); }
        }

        public string P4Name
        {
            get { return GetString("P4Name"); }
            set { SetValue(value, "P4Name"); }
        }

        public string P5Name
        {
            get { return GetString("P5Name"); }
            set { SetValue(value, "P5Name"); }
        }

        public string P6Name
        {
            get { return GetString("P6Name"); }
            set { SetValue(value, "P6Name"); }
        }

        public string P7Name
        {
            get { return GetString("P7Name"); }
            set { SetValue(value, "P7Name"); }
        }

        /// <summary>
        /// Parses the text as an integer before converting it, so text that is not a number throws.
        /// </summary>
        public static string IntToDx(string i) { return IntToDx(int.Parse(i)); }

        /// <summary>
        /// Numbers below 10 map to one numeral from the table. Larger numbers add, for each digit,
        /// its numeral followed by the place string from n, so 15 gives "一10五1". Numbers with more
        /// than five digits return a fixed message.
        /// </summary>
        public static string IntToDx(int i)
        {
            string[] nums = "零,一,二,三,四,五,六,七,八,九".Split(',');
            string[] n = "1,10,100,1000,10000".Split(',');
            string s;
            if (i < 10)
            { s = nums[i]; }
            else
            {
                string digits = i.ToString();
                if (digits.Length > n.Length)
                { s = "数量太大了"; }
                else
                {
                    System.Text.StringBuilder d = new System.Text.StringBuilder();
                    for (int j = 0; j < digits.Length; j++)
                    {
                        string c = digits.Substring(j, 1);
                        d.Append(nums[int.Parse(c)]);
                        d.Append(n[digits.Length - j - 1]);
                    }
                    s = d.ToString();
                    while (s.LastIndexOf("零") == s.Length - 1)
                    { s = s.Substring(0, s.Length - 1); }
                    if (s.Length > 1 && s.Substring(0, 2).Equals("一十")) s = s.Substring(1);
                }
            }
            return s;
        }

        /// <summary>
        /// Counts upward from 0 until IntToDx gives the same text, so "五" returns 5 after six
        /// calls. It returns 0 if the counter reaches the guard.
        /// </summary>
        public static int DxToInt(string d)
        {
            int i = 0;
            while (!d.Equals(IntToDx(i)))
            {
                i++;
                if (i > int.MaxValue - 1) return 0;
            }
            return i;
        }

        /// <summary>
        /// Copies each key and value of a dictionary-backed dynamic into a new ExpandoObject.
        /// Values are not cloned, so reference-type values are shared with the source.
        /// </summary>
        public static dynamic DynamicClone(dynamic from)
        {
            IDictionary<string, object> e = new ExpandoObject();
            foreach (KeyValuePair<string, object> kv in (IDictionary<string, object>)from)
                e.Add(kv.Key, kv.Value);
            return e;
        }
    }
}
