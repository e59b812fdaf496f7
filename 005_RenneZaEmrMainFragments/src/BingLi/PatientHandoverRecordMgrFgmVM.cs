/*
 * Drives a screen of shift handover records: a paged list filtered by date range and department,
 * an edit copy of the selected record, the handover patients attached to it, and a print preview.
 * Setting Record flows through ShowInfo into RecordInfo and LoadPatient, and setting Patient flows
 * through ShowPatientInfo into PatientData; both copies are JSON round trips of the list items.
 * The Type shift text picks which summary, sign and patient operation text are shown, and the save
 * commands send only that shift's keys. Init must run first, because it reads the shift times,
 * print configuration and department map before LoadData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using Renneza.Service.Client.Data;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    ///     患者交接记录管理
    /// </summary>
    public class PatientHandoverRecordMgrFgmVM : HuLiBaseFragment
    {
        // Columns of the printed handover table: the three shift texts (DayData, DayInfo, DayCondition) go into
        // the last three; the names, and the id a save answers for a new record, are this build's choice.
        private const string TEMPLATE_AGE = "Data";
        private const string TEMPLATE_NAME = "Info";
        private const string TEMPLATE_BIRTHDAY = "Condition";
        private const string TEMPLATE_COLUMNS = "PatientId,BedNo,Name,Diagnosis,Age,Sex," + TEMPLATE_AGE + "," + TEMPLATE_NAME + "," + TEMPLATE_BIRTHDAY;
        /// <summary>
        /// LoadData compares the id it is given with this value; when no record is selected and
        /// they match, the last record of the loaded page is chosen instead of a search by id.
        /// </summary>
        private const string NEW_ID = "0";

        /// <summary>
        /// Blank summary for one shift. NewRecord seeds all three shift data fields with it, and
        /// the Type setter and PreviewPrinter fall back on it when a record's data for a shift is
        /// empty, so every key it lists still reaches the editor and the report, where an empty
        /// value prints as "0".
        /// </summary>
        private static readonly string _EMPTY_SUMMARY = "{\"hb\":\"\",\"hx\":\"\",\"sg\":\"\",\"tw\":\"\",\"stc\":\"\",\"sex\":\"\",\"other\":\"\",\"homeTF\":\"0\",\"lastAph\":\"0\",\"totalInOut\":\"0\",\"otherInOut\":\"\",\"patientSummary\":\"0\",\"lastDayAph\":\"0\",\"urineCount\":\"0\",\"urineVolume\":\"0\",\"dejectaCount\":\"0\",\"parentHomes\":\"0\",\"vomit\":\"0\",\"otherA\":\"0\",\"otherSummary\":\"\",\"thinkingA1\":\"0\",\"thinkingA2\":\"0\",\"thinkingA3\":\"\",\"thinkingA4\":\"0\",\"thinkingP1\":\"0\",\"thinkingP2\":\"0\",\"thinkingP3\":\"0\",\"thinkingP4\":\"\",\"situation\":\"\",\"command\":\"\",\"rest\":\"\",\"babySleepStatus\":\"\",\"babyOther\":\"\"}";

        /// <summary>
        /// Only while TemplateId equals this id does PrintPaperSize16K overwrite Width and Lines.
        /// </summary>
        public static readonly string DefaultTemplateId = "1";

        /// <summary>
        /// Start and end times, as text, for 早班, 中班 and 夜班 in that order; OnRefreshSummaryCommand
        /// reads the pairs at 0–1, 2–3 and 4–5, and Init replaces the whole array only when the
        /// configured parameter parses.
        /// </summary>
        private string[] Timespans = { "07:00", "13:00", "13:00", "18:00", "18:00", "07:00" };

        public PatientHandoverRecordMgrFgmVM()
        {
            // The default search range is seven calendar days ending today: Begin is today's date
            // minus six days and End is today, both at midnight; LoadData later widens End to the
            // last second of its day.
            Begin = DateTime.Now.Date.AddDays(-6);
            End = DateTime.Now.Date;
            Report = ReportHelper.New();
            CaldaBexReport = ReportHelper.New();
            CaldaBexTitle = "续打";
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500);
            PageCommand = new ActionCommand(OnPageCommand, 500);
            AddCommand = new ActionCommand(OnAddCommand, 500);
            SaveCommand = new ActionCommand(OnSaveCommand, 2000);
            DeleteCommand = new ActionCommand(OnDeleteCommand, 500);
            QianZiCommand = new ActionCommand(OnQianZiCommand, 500);
            EditCommand = new ActionCommand(null, 500);
            CancelCommand = new ActionCommand(null, 500);
            AddPatientCommand = new ActionCommand(OnAddPatientCommand, 500);
            SavePatientCommand = new ActionCommand(OnSavePatientCommand, 500);
            DeletePatientCommand = new ActionCommand(OnDeletePatientCommand, 500);
            InsertHuLiCommand = new ActionCommand(OnInsertHuLiCommand, 500);
            RefreshSummaryCommand = new ActionCommand(OnRefreshSummaryCommand, 500);
        }

        /// <summary>
        /// Report receives the ordinary preview and CaldaBexReport the preview built when
        /// ReportIndex is 1.
        /// </summary>
        public ReportHelper Report { get; set; }

        public ReportHelper CaldaBexReport { get; set; }

        /// <summary>
        /// Read by PreviewPrinter as a one-shot flag: when it and ReportIndex are both 0 no preview
        /// is built. PreviewPrinter resets it to 0 once past that check, so callers set it to a
        /// non-zero value just before assigning ReportIndex = 0 to force an ordinary preview.
        /// </summary>
        public int ReportIndexFrom { get; set; }

        /// <summary>
        /// Every assignment, even of the value already held, calls PreviewPrinter; 1 builds into
        /// CaldaBexReport and any other value into Report.
        /// </summary>
        public int ReportIndex
        {
            get { return GetInt("ReportIndex"); }
            set
            {
                SetValue(value, "ReportIndex");
                PreviewPrinter();
            }
        }

        public HuLiTemplateMgrFragmentVM TemplateVM
        {
            get { return (HuLiTemplateMgrFragmentVM) GetValue("TemplateVM"); }
            set { SetValue(value, "TemplateVM"); }
        }

        public bool PrintPaperSize16K
        {
            get { return GetBool("PrintPaperSize16K"); }
            set
            {
                SetValue(value, "PrintPaperSize16K");
                // Only the default template has its Width and Lines set here: 16K paper gives 15
                // lines and any other size 17, with a width of 18.5 either way.
                if (DefaultTemplateId.Equals(TemplateId))
                {
                    if (value)
                    {
                        Width = 18.5;
                        Lines = 15;
                    }
                    else
                    {
                        Width = 18.5;
                        Lines = 17;
                    }
                }

                // A non-zero ReportIndexFrom lets the following ReportIndex = 0 pass
                // PreviewPrinter's first gate, so changing paper size rebuilds the ordinary
                // preview at once, with a template id that gains "_16K" while this is true. The
                // choice is then kept through SetIs16KConfig, which Init reads back via
                // GetIs16kConfig.
                ReportIndexFrom = 2;
                ReportIndex = 0;
                SetIs16KConfig(value);
            }
        }

        public string PrintDomainString { set; get; }

        public string TemplateId { get; set; } = DefaultTemplateId;

        /// <summary>
        /// Per-field line widths from the print configuration, keyed by column name.
        /// AddPrintTableRecord wraps a field at its entry here, or at Width when it has none. While
        /// the map is empty PreviewPrinter fills both the Info and Condition columns; once it holds
        /// entries, each of those columns is filled only if it has a key.
        /// </summary>
        public Dictionary<string, float> TemplateReportMap { get; private set; } = new Dictionary<string, float>();

        /// <summary>
        /// Fallback wrap width for a printed field with no TemplateReportMap entry.
        /// </summary>
        public double Width { get; set; } = 16d;

        public int Lines { get; set; } = 17;

        /// <summary>
        /// Report's selected row when the last ReportIndex 1 build was made; int.MinValue means
        /// none, and a ReportIndex 1 request for the same row is skipped.
        /// </summary>
        public int PreCaldaBexIndex { get; set; } = int.MinValue;

        public string CaldaBexTitle
        {
            get { return GetString("CaldaBexTitle"); }
            set { SetValue(value, "CaldaBexTitle"); }
        }

        /// <summary>
        ///     选项卡选中索引
        /// </summary>
        public int TabSelectedIndex
        {
            get { return GetInt("TabSelectedIndex"); }
            set
            {
                SetValue(value, "TabSelectedIndex");
                // Switching to tab 1 forces an ordinary preview, using the same ReportIndexFrom
                // step as PrintPaperSize16K.
                if (value == 1)
                {
                    ReportIndexFrom = 1;
                    ReportIndex = 0;
                }
            }
        }

        public bool IsOpenPatient
        {
            get { return GetBool("IsOpenPatient"); }
            set { SetValue(value, "IsOpenPatient"); }
        }

        public Dictionary<object, object> DeptMap
        {
            get { return (Dictionary<object, object>) GetValue("DeptMap"); }
            set { SetValue(value, "DeptMap"); }
        }

        public long DeptId
        {
            get { return GetLong("DeptId"); }
            set { SetValue(value, "DeptId"); }
        }

        /// <summary>
        ///     时间范围-开始时间
        /// </summary>
        public DateTime Begin
        {
            get { return (DateTime) GetValue("Begin"); }
            set { SetValue(value, "Begin"); }
        }

        /// <summary>
        ///     时间范围-结束时间
        /// </summary>
        public DateTime End
        {
            get { return (DateTime) GetValue("End"); }
            set { SetValue(value, "End"); }
        }

        /// <summary>
        ///     记录类型 中班:evening, 夜班:night, 早班:morning
        /// </summary>
        public Dictionary<object, object> TypeMap
        {
            get { return (Dictionary<object, object>) GetValue("TypeMap"); }
            set { SetValue(value, "TypeMap"); }
        }

        /// <summary>
        /// The shift whose data the editor shows, one of the keys of TypeMap. Assigning it, even
        /// its own value, reloads RecordSummary, Sign and the patient's operation text from the
        /// current RecordInfo and Patient, using keys made of the shift text plus a suffix; nothing
        /// is reloaded while the value is empty or RecordInfo is null.
        /// </summary>
        public string Type
        {
            get { return GetString("Type"); }
            set
            {
                SetValue(value, "Type");
                if (!string.IsNullOrEmpty(value) && RecordInfo != null)
                {
                    var map = RecordInfo.KeyValues;
                    // The key is the shift text followed by "Data": for 早班 it is "早班Data". An
                    // empty stored value parses _EMPTY_SUMMARY instead, so the editor still gets
                    // all the blank keys.
                    var summarySource = map[$"{value}Data"]?.ToString();
                    RecordSummary =
                        JsonConvert.DeserializeObject<JObject>(
                            string.IsNullOrEmpty(summarySource) ? _EMPTY_SUMMARY : summarySource);
                    Sign = map[$"{value}Sign"]?.ToString();
                    if (Patient != null && PatientData != null)
                    {
                        // The text comes from the selected Patient in the list, not from
                        // PatientData, so unsaved edits to the operation text are replaced when
                        // the shift changes.
                        PatientData.OpInfo = Patient.KeyValues[$"{value}OpInfo"]?.ToString();
                    }
                }
            }
        }

        public List<ZyHandoverRec> RecList
        {
            get { return (List<ZyHandoverRec>) GetValue("RecList"); }
            set { SetValue(value, "RecList"); }
        }

        /// <summary>
        /// Setting a record, even the one already selected, runs ShowInfo, which makes a fresh edit
        /// copy and reloads its patients.
        /// </summary>
        public ZyHandoverRec Record
        {
            get { return (ZyHandoverRec) GetValue("Record"); }
            set
            {
                SetValue(value, "Record");
                ShowInfo(value);
            }
        }

        /// <summary>
        /// Edit copy of Record made by a JSON round trip, so edits here stay off the list item
        /// until a save and reload; saving, signing and the summary refresh all work on this copy.
        /// </summary>
        public ZyHandoverRec RecordInfo
        {
            get { return (ZyHandoverRec) GetValue("RecordInfo"); }
            set { SetValue(value, "RecordInfo"); }
        }

        /// <summary>
        /// Summary of the current shift as a JSON object; SaveRecordInfo sends its text under the
        /// shift's Data key, and OnRefreshSummaryCommand overwrites three of its entries.
        /// </summary>
        public JObject RecordSummary
        {
            get { return (JObject) GetValue("RecordSummary"); }
            set { SetValue(value, "RecordSummary"); }
        }

        public string Sign
        {
            get { return GetString("Sign"); }
            set { SetValue(value, "Sign"); }
        }

        public ICommand AddPatientCommand
        {
            get { return (ICommand) GetValue("AddPatientCommand"); }
            set { SetValue(value, "AddPatientCommand"); }
        }

        public ICommand DeletePatientCommand
        {
            get { return (ICommand) GetValue("DeletePatientCommand"); }
            set { SetValue(value, "DeletePatientCommand"); }
        }

        public ICommand SavePatientCommand
        {
            get { return (ICommand) GetValue("SavePatientCommand"); }
            set { SetValue(value, "SavePatientCommand"); }
        }

        public ICommand PageCommand
        {
            get { return (ICommand)GetValue("PageCommand"); }
            set { SetValue(value, "PageCommand"); }
        }

        /// <summary>
        ///     引入护理记录单
        /// </summary>
        public ICommand InsertHuLiCommand
        {
            get { return (ICommand) GetValue("InsertHuLiCommand"); }
            set { SetValue(value, "InsertHuLiCommand"); }
        }

        /// <summary>
        ///     刷新概据命令
        /// </summary>
        public ICommand RefreshSummaryCommand
        {
            get { return (ICommand) GetValue("RefreshSummaryCommand"); }
            set { SetValue(value, "RefreshSummaryCommand"); }
        }

        public List<ZyHandoverPatientModel> PatientList
        {
            get { return (List<ZyHandoverPatientModel>)GetValue("PatientList"); }
            set { SetValue(value, "PatientList"); }
        }

        public ZyHandoverPatientModel Patient
        {
            get { return (ZyHandoverPatientModel) GetValue("Patient"); }
            set
            {
                SetValue(value, "Patient");
                ShowPatientInfo(value);
            }
        }

        /// <summary>
        /// Edit copy of Patient, or the blank patient from OnAddPatientCommand with an empty Id;
        /// OnSavePatientCommand sends its values.
        /// </summary>
        public ZyHandoverPatientModel PatientData
        {
            get { return (ZyHandoverPatientModel) GetValue("PatientData"); }
            set { SetValue(value, "PatientData"); }
        }

        /// <summary>
        /// Query text for the patient picker in the form "hospital code@department id@"; it starts
        /// with the user's department and then follows the selected record's DeptId.
        /// </summary>
        public string PatientRequestParams
        {
            get { return GetString("PatientRequestParams"); }
            set { SetValue(value, "PatientRequestParams"); }
        }

        /// <summary>
        /// Picking a patient copies InPatientNo, BedNo and Diagnosis into PatientData and then
        /// starts BuildDiagnosis, which may replace the diagnosis later. Clearing the pick blanks
        /// only the patient id and bed number, leaving the previous diagnosis.
        /// </summary>
        public dynamic SelectedPatient
        {
            get { return GetValue("SelectedPatient"); }
            set
            {
                SetValue(value, "SelectedPatient");
                if (PatientData != null)
                {
                    if (value == null)
                    {
                        PatientData.PatientId = "";
                        PatientData.BedNo = "";
                    }
                    else
                    {
                        PatientData.PatientId = value.InPatientNo;
                        PatientData.BedNo = value.BedNo;
                        PatientData.Diagnosis = value.Diagnosis;
                        BuildDiagnosis(PatientData);
                    }
                }
            }
        }

        /// <summary>
        ///     动态生成诊断内容
        /// </summary>
        private async void BuildDiagnosis(dynamic patient)
        {
            PatientId = long.Parse(patient.PatientId);
            var content = await BuildZhenDuan();
            if (!string.IsNullOrEmpty(content))
            {
                patient.Diagnosis = content?.Replace("\n", " ");
            }
        }

        /// <summary>
        ///     初始化
        /// </summary>
        public async void Init()
        {
            await HisLocalCacheUtil.WaitCacheLoaded();
            // This runs the PrintPaperSize16K setter, which asks for a preview; PreviewPrinter
            // returns at once because no patients are loaded yet.
            PrintPaperSize16K = GetIs16kConfig();

            TypeMap = new Dictionary<object, object>
            {
                {"早班", "morning"},
                {"中班", "evening"},
                {"夜班", "night"}
            };
            // No record is loaded yet, so the setter only stores the value; ShowInfo later
            // reapplies it to each selected record.
            Type = "早班";

            #region 导出打印配置

            // The parameter lists shifts as "label:start~end" joined by '|'. The default yields
            // 07:00, 13:00, 13:00, 18:00, 18:00, 07:00, the same values Timespans starts with.
            string printPagerSize = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100314, "早班:07:00~13:00|中班:13:00~18:00|夜班:18:00~07:00", false);
            try
            {
                string[] timespans = new string[6];
                int timeIndex = 0;
                string[] printTimeInfos = printPagerSize.Split('|');
                // 日期格式
                for (int i = 0; i < 3; i++)
                {
                    // After its label, each shift entry must split on '~' into two parts. Each part must
                    // parse as a time once joined to a fixed date; the parsed value itself is
                    // discarded. Fewer than three entries, or any bad part, goes to the alert, and
                    // Timespans keeps its earlier values because it is only replaced after all
                    // three parse.
                    string[] timeInfos = printTimeInfos[i].Substring(printTimeInfos[i].IndexOf(':') + 1).Split('~');
                    DateTime.Parse("1949-10-01 " + timeInfos[0]);
                    DateTime.Parse("1949-10-01 " + timeInfos[1]);
                    timespans[timeIndex++]= timeInfos[0];
                    timespans[timeIndex++]= timeInfos[1];
                }

                Timespans = timespans;
            }
            catch (Exception)
            {
                WdWinUtils.Alert("交接记录打印-时间格式不正确：" + printPagerSize + "\n正确格式为:早班:07:00~13:00|中班:13:00~18:00|夜班:18:00~07:00", "提示");
            }

            string printConfig = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100337, "", false);
            if (!string.IsNullOrEmpty(printConfig))
            {
                try
                {
                    var strArr = printConfig.Split(';');
                    var templateId = strArr[0];
                    var lines = int.Parse(strArr[1]);
                    var domains = strArr[2].Split('|');

                    var map = new Dictionary<string, float>();
                    foreach (var domain in domains)
                    {
                        var domainArr = domain.Split(':');
                        map[domainArr[0]] = float.Parse(domainArr[1]);
                    }

                    TemplateId = templateId;
                    TemplateReportMap = map;
                    Lines = lines;
                }
                catch (Exception)
                {
                    WdWinUtils.Alert("交接记录打印-页数格式不正确：" + printConfig + "\n正确格式为:模板id(1), 行数(15); 域列表(patientId:22|age:22|name:22|diagnosis:22|birthday:1|patientSummary:1|note:22|op:22|kz:22|taskCompleted:22)", "提示");
                }
            }

            // Choosing a template replaces the current patient's operation text with the template
            // content, and saving a template takes its content from that text; while PatientData
            // is null the first does nothing and the second yields null.
            TemplateVM = new HuLiTemplateMgrFragmentVM
            {
                OnSelectedTemplateContent = (template, content) =>
                {
                    if (PatientData != null)
                    {
                        PatientData.OpInfo = content;
                    }
                },
                OnGetSaveAsContent = () => PatientData?.OpInfo
            };
            TemplateVM.InitMenu("Main::HuLiSystem::DaoBan");

            #endregion

            // Starts with the user's own department; ShowInfo and OnRecordInfoPropertyChanged
            // later switch it to the selected record's department.
            PatientRequestParams = $"{His.Common.His.his.HospitalCode}@{His.Common.His.his.DepartmentId}@";
            var deptList = HisLocalCacheUtil.ListBySqlId("DictDepartment.List", His.Common.His.his.UserId);
            // An entry with code 0 and the name 全部科室 is put first, so records whose missing DeptId
            // LoadData sets to 0 still find a name in DeptMap.
            dynamic codeDept = new ExpandoObject();
            codeDept.Code = 0L;
            codeDept.Name = "全部科室";
            deptList.Insert(0, codeDept);
            DeptMap = deptList.ToDictionary(t => t.Code, t => t.Name);
            DeptId = His.Common.His.his.DepartmentIdInt;

            LoadData();
        }

        /// <summary>
        ///     加载数据
        /// </summary>
        private async void LoadData(int index = 0, string id = null)
        {
            try
            {
                var hospCode = His.Common.His.his.HospitalCode;
                var paged = await ZyHandoverRecApi.List(new Dictionary<string, object>
                {
                    { "HospCode", hospCode },
                    { "StartTime", Begin },
                    { "EndTime", End.Date.AddDays(1).AddSeconds(-1) },
                    { "DeptId", DeptId }
                }, PageSize, index);
                PageIndex = index;
                PageTotal = paged.Total;
                RecList = paged.DataList;

                // Records without a department get 0, the code of the 全部科室 entry, so the
                // department lookups find them.
                RecList.Where(rec => !rec.DeptId.HasValue).ToList().ForEach(rec => rec.DeptId = 0);

                ZyHandoverRec target = null;
                if (RecList?.Count > 0)
                {
                    // A selected Record wins over the id argument, so reloads after save, sign or
                    // delete keep the current selection while its id is still on the page.
                    if (Record != null)
                    {
                        target = RecList.Find(h => h.Id == Record.Id);
                    }
                    else if (NEW_ID.Equals(id))
                    {
                        target = RecList[RecList.Count - 1];
                    }
                    else if (!string.IsNullOrEmpty(id))
                    {
                        target = RecList.Find(h => h.Id == id);
                    }

                    if (target == null)
                    {
                        target = RecList[0];
                    }
                }

                // Assigning Record always runs ShowInfo, so even an unchanged selection gets a
                // fresh edit copy and reloaded patients.
                Record = target;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载记录列表出现异常：" + ex.Message);
            }
        }

        #region ==========================列表==========================

        /// <summary>
        ///     刷新
        /// </summary>
        private void OnRefreshCommand(object obj)
        {
            LoadData();
        }

        private void OnPageCommand(object obj)
        {
            if (obj is int index)
            {
                LoadData(index);
            }
        }

        /// <summary>
        ///     数据选中
        /// </summary>
        private void ShowInfo(ZyHandoverRec info)
        {
            if (info != null)
            {
                RecordInfo = JsonConvert.DeserializeObject<ZyHandoverRec>(JsonConvert.SerializeObject(info));
                if (string.IsNullOrEmpty(Type))
                {
                    Type = "早班";
                }
                else
                {
                    // Assigning Type its own value runs its setter again, loading this shift's
                    // summary, sign and operation text from the new copy.
                    Type = Type;
                }

                PatientRequestParams = $"{His.Common.His.his.HospitalCode}@{RecordInfo.DeptId}@";
                // Each call subscribes on the new copy, so the picker's department follows DeptId
                // edits made to the record being edited.
                RecordInfo.PropertyChanged += OnRecordInfoPropertyChanged;
            }
            else
            {
                RecordInfo = null;
            }
            LoadPatient(RecordInfo?.Id);
        }

        /// <summary>
        ///     科室变更时更新患者查询参数
        /// </summary>
        private void OnRecordInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("DeptId".Equals(e.PropertyName))
            {
                PatientRequestParams = $"{His.Common.His.his.HospitalCode}@{RecordInfo.DeptId}@";
            }
        }

        /// <summary>
        ///     新建
        /// </summary>
        private ZyHandoverRec NewRecord()
        {
            return new ZyHandoverRec
            {
                Id = "",
                HospCode = His.Common.His.his.HospitalCode,
                RecDate = DateTime.Now.Date,
                Total = null,
                Patient = null,
                Baby = null,
                DayData = _EMPTY_SUMMARY,
                NightData = _EMPTY_SUMMARY,
                EarlyDayData = _EMPTY_SUMMARY,
                DaySign = "",
                NightSign = "",
                EarlyDaySign = "",
                DeptId = DeptId
            };
        }

        /// <summary>
        ///     保存前数据整理
        /// </summary>
        private ZyHandoverRec SaveRecordInfo()
        {
            var temp = new ZyHandoverRec
            {
                Id = RecordInfo.Id,
                HospCode = RecordInfo.HospCode,
                RecDate = RecordInfo.RecDate,
                Total = RecordInfo.Total,
                Patient = RecordInfo.Patient,
                Baby = RecordInfo.Baby
            };

            var signKey = $"{Type}Sign";
            temp.KeyValues[signKey] = RecordInfo.KeyValues[signKey];
            temp.KeyValues[$"{Type}Data"] = RecordSummary.ToString();
            temp.DeptId = RecordInfo.DeptId;
            return temp;
        }

        /// <summary>
        ///     新增
        /// </summary>
        private void OnAddCommand(object obj)
        {
            ShowInfo(NewRecord());
        }

        /// <summary>
        ///     保存
        /// </summary>
        private async void OnSaveCommand(object obj)
        {
            if (RecordInfo == null)
            {
                ShowErrorMsg("未选择要保存的数据");
                return;
            }

            var target = SaveRecordInfo();
            try
            {
                var temp = await ZyHandoverRecApi.Save(target);
                this.ShowMessage("保存成功", IconType.Success);
                LoadData(PageIndex, temp);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存出现异常：" + ex.Message);
            }
        }

        /// <summary>
        ///     签字
        /// </summary>
        private async void OnQianZiCommand(object obj)
        {
            if (RecordInfo != null && !string.IsNullOrEmpty(RecordInfo.Id))
            {
                var userName = string.IsNullOrEmpty(Sign) ? His.Common.His.his.UserName : "";
                if (string.IsNullOrEmpty(Sign) ||
                    WdWinUtils.AskYesNo("是否重新签字？", "温馨提示") == MessageBoxResult.Yes)
                {
                    try
                    {
                        await ZyHandoverRecApi.Sign(RecordInfo.Id, $"{Type.ToLower()}Sign", userName);
                        LoadData(PageIndex, RecordInfo.Id);
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg("签字出现异常：" + ex.Message);
                    }
                }
            }
            else
            {
                ShowErrorMsg("未选择要签字的数据");
            }
        }

        /// <summary>
        ///     删除
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (RecordInfo != null)
            {
                if (WdWinUtils.AskYesNo("确定删除该条记录？", "温馨提示") == MessageBoxResult.Yes)
                {
                    try
                    {
                        await ZyHandoverRecAutoApi.Delete(RecordInfo.Id);
                        LoadData(PageIndex);
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg("删除出现异常：" + ex.Message);
                    }
                }
            }
        }
        #endregion

        #region ==========================交接患者==========================

        /// <summary>
        ///     加载交接患者
        /// </summary>
        private async void LoadPatient(string recId, string patientId = null)
        {
            if (string.IsNullOrEmpty(recId))
            {
                PatientList = null;
                Patient = null;
            }
            else
            {
                try
                {
                    PatientList = await ZyHandoverPatientApi.List(recId);
                    if (PatientList?.Count > 0)
                    {
                        ZyHandoverPatientModel target = null;
                        if (!string.IsNullOrEmpty(patientId))
                        {
                            target = PatientList.Find(p => patientId.Equals(p.PatientId));
                        }

                        Patient = target ?? PatientList[0];
                    }
                    else
                    {
                        Patient = null;
                    }
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("加载交接患者列表异常：" + ex.Message);
                }
            }
        }

        /// <summary>
        ///     数据选中
        /// </summary>
        private void ShowPatientInfo(ZyHandoverPatientModel patient)
        {
            if (patient != null)
            {
                PatientData = JsonConvert.DeserializeObject<ZyHandoverPatientModel>(JsonConvert.SerializeObject(patient));
                PatientData.OpInfo = patient.KeyValues[$"{Type}OpInfo"]?.ToString();
            }
            else
            {
                PatientData = null;
            }
        }

        /// <summary>
        ///     新建交接患者
        /// </summary>
        private void OnAddPatientCommand(object obj)
        {
            if (Record == null)
            {
                ShowErrorMsg("请先选择要交接的护理单记录");
            }
            else
            {
                ShowPatientInfo(NewPatientInfo(Record.Id));

                IsOpenPatient = !IsOpenPatient;
            }
        }

        /// <summary>
        ///     新增交接患者
        /// </summary>
        private ZyHandoverPatientModel NewPatientInfo(string recId)
        {
            return new ZyHandoverPatientModel
            {
                Id = "",
                PatientId = "",
                HospCode = His.Common.His.his.HospitalCode,
                BedNo = "",
                Diagnosis = "",
                DayInfo = "",
                NightInfo = "",
                EarlyDayInfo = "",
                DayUserId = "",
                NightUserId = "",
                EarlyDayUserId = "",
                DayDate = null,
                NightDate = null,
                EarlyDayDate = null,
                RecId = recId
            };
        }

        /// <summary>
        /// Builds into Report, or into CaldaBexReport when ReportIndex is 1. Returns early when no
        /// patients are loaded, when neither ReportIndexFrom nor ReportIndex asks for a build, or
        /// when a ReportIndex 1 build is asked for the same Report row as last time. It then loads
        /// the template, wraps each patient's three texts into table rows, and sets header and
        /// summary parameters from Record, the list item rather than the edit copy.
        /// </summary>
        public void PreviewPrinter()
        {
            if (PatientList == null)
            {
                return;
            }

            if (ReportIndexFrom == 0 && ReportIndex == 0)
            {
                return;
            }

            // Cleared here so that a later ReportIndex = 0, without a caller raising the flag
            // again, leaves the preview alone.
            ReportIndexFrom = 0;

            if (PreCaldaBexIndex == Report.SelRowNo() && ReportIndex == 1)
            {
                return;
            }

            ReportHelper helper = Report;
            if (ReportIndex == 1)
            {
                helper = CaldaBexReport;
            }

            String templateId = TemplateId;
            // With 16K paper the template id gains a suffix: "1" becomes "1_16K".
            if (PrintPaperSize16K)
            {
                templateId += "_16K";
            }

            helper.TemplateId = templateId;
            helper.LoadTemplate();
            var dataTable = CreatePrintRecordTable();
            int rowIndex = 0;
            // removeRow is this patient's first row. The Data pass appends one row per wrapped
            // line and returns that count; the Info and Condition passes write into the same rows
            // from removeRow on and return only the rows they had to append. Example: Data wraps
            // to 3 lines, Info to 5 and Condition to 1, so rowIndex grows by 3 + 2 + 0 = 5.
            foreach (var patient in PatientList)
            {
                var removeRow = rowIndex;
                rowIndex += AddPrintTableRecord(dataTable, patient, removeRow, TEMPLATE_AGE);
                if (TemplateReportMap.Count == 0 || TemplateReportMap.ContainsKey(TEMPLATE_NAME))
                {
                    rowIndex += AddPrintTableRecord(dataTable, patient, removeRow, TEMPLATE_NAME);
                }
                if (TemplateReportMap.Count == 0 || TemplateReportMap.ContainsKey(TEMPLATE_BIRTHDAY))
                {
                    rowIndex += AddPrintTableRecord(dataTable, patient, removeRow, TEMPLATE_BIRTHDAY);
                }
            }

            helper.SetReportParam("HospitalName", His.Common.His.his.HospitalName);
            // deptName is the DeptMap name for the record's department, or 全部 when it has none or
            // the code is not in the map.
            helper.SetReportParam("deptName", (Record.DeptId.HasValue && DeptMap.ContainsKey(Record.DeptId.Value)) ? DeptMap[Record.DeptId.Value] : "全部");
            helper.SetReportParam("RecDate", Record.RecDate);
            helper.SetReportParam("RecDate", Record.RecDate);
            helper.SetReportParam("Total", Record.Total);
            helper.SetReportParam("Patient", Record.Patient);
            helper.SetReportParam("Baby", Record.Baby);
            helper.SetReportParam("DaySign", Record.DaySign);
            helper.SetReportParam("NightSign", Record.NightSign);
            helper.SetReportParam("EarlyDaySign", Record.EarlyDaySign);
            // Each shift's summary JSON is spread into parameters prefixed DaySum_, NightSum_ or
            // EarlyDaySum_ plus the summary key, such as DaySum_hb; empty values print as "0", and
            // an empty summary falls back to _EMPTY_SUMMARY.
            var daySummary = JsonConvert.DeserializeObject<Dictionary<string, string>>(string.IsNullOrEmpty(Record.DayData)?_EMPTY_SUMMARY:Record.DayData);
            foreach (var kv in daySummary)
            {
                helper.SetReportParam("DaySum_" + kv.Key, string.IsNullOrEmpty(kv.Value) ? "0" : kv.Value);
            }
            var nightSummary = JsonConvert.DeserializeObject<Dictionary<string, string>>(string.IsNullOrEmpty(Record.NightData) ? _EMPTY_SUMMARY : Record.NightData);
            foreach (var kv in nightSummary)
            {
                helper.SetReportParam("NightSum_" + kv.Key, string.IsNullOrEmpty(kv.Value) ? "0" : kv.Value);
            }
            var earlyDaySummary = JsonConvert.DeserializeObject<Dictionary<string, string>>(string.IsNullOrEmpty(Record.EarlyDayData) ? _EMPTY_SUMMARY : Record.EarlyDayData);
            foreach (var kv in earlyDaySummary)
            {
                helper.SetReportParam("EarlyDaySum_" + kv.Key, string.IsNullOrEmpty(kv.Value) ? "0" : kv.Value);
            }

            helper.FillData(dataTable);
            // Remembered after a continuation build only; an ordinary build clears it, so the next
            // continuation preview is rebuilt.
            PreCaldaBexIndex = ReportIndex == 1 ? Report.SelRowNo() : int.MinValue;
        }

        /// <summary>
        /// One text column per name in TEMPLATE_COLUMNS, in that order; AddPrintTableRecord fills
        /// them by these names.
        /// </summary>
        private DataTable CreatePrintRecordTable()
        {
            var dataTable = new DataTable();
            var fields = TEMPLATE_COLUMNS.Split(',');
            foreach (var field in fields)
            {
                dataTable.Columns.Add(field);
            }

            return dataTable;
        }

        /// <summary>
        /// 添加表格信息
        /// </summary>
        private int AddPrintTableRecord(DataTable data, ZyHandoverPatientModel p, int rowIndex, string field, int startIndex = 0, bool newLine = false)
        {
            int tmpIndex = rowIndex + startIndex;
            DataRow tmp = null;
            bool newRow = data.Rows.Count <= tmpIndex;
            if (TEMPLATE_AGE.Equals(field) || data.Rows.Count <= tmpIndex)
            {
                tmp = data.NewRow();
                tmp["PatientId"] = p.Id;
                if (TEMPLATE_AGE.Equals(field))
                {
                    tmp["BedNo"] = p.BedNo;
                    tmp["Name"] = p.Name;
                    tmp["Diagnosis"] = p.Diagnosis;
                    tmp["Age"] = p.Age;
                    tmp["Sex"] = p.Sex;
                }

                data.Rows.Add(tmp);
            }
            else
            {
                tmp = data.Rows[tmpIndex];
            }

            var kvs = p.KeyValues;
            // Data reads the patient's DayData value, Info its DayInfo and Condition its
            // DayCondition.
            var dataKey = TEMPLATE_AGE.Equals(field) ? "DayData" : (TEMPLATE_NAME.Equals(field) ? "DayInfo" : "DayCondition");
            if (newLine)
            {
                tmp[field] = kvs[dataKey];
                return newRow ? 1 : 0;
            }
            // The text is prepared by HuLiUtil.PreBuildContent and split at line breaks; tabs
            // become four spaces, and each line is cut by HuLiUtil.SplitString at the column's
            // width from TemplateReportMap, or Width when the column has none.
            var contents = HuLiUtil.PreBuildContent(kvs[dataKey]?.ToString()).Split('\n');
            var contentList = new List<string>();
            var lineMaxNum = TemplateReportMap.ContainsKey(field) ? TemplateReportMap[field] : this.Width;
            foreach (var content in contents)
            {
                contentList.AddRange(HuLiUtil.SplitString(content.Replace("\t", "    "), lineMaxNum));
            }
            // No text still returns 1 for Data, because its row was appended above, and 0 for the
            // other columns.
            if (contentList.Count == 0)
            {
                tmp[field] = "";
                return TEMPLATE_AGE.Equals(field) ? 1 : 0;
            }
            tmp[field] = contentList[0];
            var newRowCount = 0;
            // Each further line goes to a recursive continuation call on a blank copy with the
            // same Id and RecId. For Info and Condition it lands at rowIndex + i, reusing a row
            // Data created or appending one; for Data a new row is always appended.
            for (var i = 1; i < contentList.Count; i++)
            {
                var index = rowIndex + i;
               
                var pDto = NewPatientInfo(p.RecId);
                pDto.Name = "";
                pDto.Diagnosis = "";
                pDto.Age = null;
                pDto.Sex = "";
                pDto.Id = p.Id;
                pDto.KeyValues[dataKey] = contentList[i];
                newRowCount += AddPrintTableRecord(data, pDto, TEMPLATE_AGE.Equals(field) ? index : rowIndex,
                    field, startIndex + i, true);
            }

            // Data reports every line as a new row; the other columns report only the rows their
            // continuation calls appended.
            if (TEMPLATE_AGE.Equals(field))
            {
                return contentList.Count;
            }

            return newRowCount;
        }

        /// <summary>
        ///     保存交接患者
        /// </summary>
        private async void OnSavePatientCommand(object obj)
        {
            if (PatientData == null)
            {
                ShowErrorMsg("新建交接患者信息失败，请联系软件提供商");
            }
            else if (string.IsNullOrEmpty(Record.KeyValues[$"{Type}Sign"]?.ToString()))
            {
                ShowErrorMsg("交接护理记录未签名，请先保存护理记录后签名，再保存交接记录。");
            }
            else if (string.IsNullOrEmpty(PatientData.PatientId))
            {
                ShowErrorMsg("请通过选择功能选择患者名");
            }
            else if (string.IsNullOrEmpty(PatientData.BedNo))
            {
                ShowErrorMsg("请通过选择功能选择床号");
            }
            else
            {
                try
                {
                    var target = new ZyHandoverPatient
                    {
                        Id = PatientData.Id,
                        RecId = PatientData.RecId,
                        PatientId = PatientData.PatientId,
                        HospCode = His.Common.His.his.HospitalCode,
                        BedNo = PatientData.BedNo,
                        Diagnosis = PatientData.Diagnosis,
                        KeyValues =
                        {
                            [$"{Type}OpInfo"] = PatientData.OpInfo,
                            [$"{Type}UserId"] = His.Common.His.his.UserId.ToString(),
                            [$"{Type}Date"] = DateTime.Now
                        }
                    };

                    var temp = await ZyHandoverPatientApi.Save(target);
                    ShowErrorMsg("保存成功", IconType.Success);
                    LoadPatient(PatientData.RecId, temp);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("保存交接患者异常：" + ex.Message);
                }
            }
        }

        /// <summary>
        ///     删除交接患者
        /// </summary>
        private async void OnDeletePatientCommand(object obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("未选择交接患者信息");
            }
            else if (WdWinUtils.AskYesNo($"确定删除患者【{Patient.Name}】的交接信息？", "温馨提示") ==
                     MessageBoxResult.Yes)
            {
                try
                {
                    await ZyHandoverPatientAutoApi.Delete(Patient.Id);
                    ShowErrorMsg("删除成功", IconType.Success);
                    LoadPatient(PatientData.RecId);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("删除交接患者异常：" + ex.Message);
                }
            }
        }

        #endregion

        /// <summary>
        /// 护理历史记录引入
        /// </summary>
        /// <param name="obj"></param>
        private void OnInsertHuLiCommand(object obj)
        {
            if (PatientData == null)
            {
                ShowErrorMsg("新建交接患者信息失败，请先刷新列表后重试");
            }else if (string.IsNullOrEmpty(PatientData.PatientId))
            {
                ShowErrorMsg("请先通过选择功能选择患者名");
            }
            else
            {
                PatientBLHuLiRecordListFgm fgm = new PatientBLHuLiRecordListFgm();
                fgm.Model.Init(long.Parse(PatientData.PatientId));
                var dlg = new FragmentDialogWindow(fgm, null);
                if (dlg.ShowDialog().GetValueOrDefault())
                {
                    string content = "";
                    var first = true;

                    // Example with no mode and two items: the first item's vitals line, then item
                    // 1's content and a line break, then item 2's content and a line break; the
                    // last line break is removed, and the vitals run straight into the first
                    // content.
                    fgm.Model.SelectedItems.ForEach((c) =>
                    {
                        var mode = fgm.Model.Mode;
                        if (first)
                        {
                            if (mode == null || "1".Equals(mode))
                            {
                                content += string.Format("T {0}°C，P {1}次/分，R {2}次/分，BP {3}mmHg。",
                                    c.Bt, c.Pulse, c.Br, c.Bp);
                            }
                        }
                        if (mode == null || "0".Equals(mode))
                        {
                            content = content + c.Content + "\n";
                        }

                        first = false;
                    });
                    if (content.EndsWith("\n"))
                    {
                        content = content.Substring(0, content.Length - 1);
                    }

                    PatientData.OpInfo += content;
                }
            }
        }

        /// <summary>
        /// 刷新交班概据
        /// </summary>
        /// <param name="obj"></param>
        private async void OnRefreshSummaryCommand(object obj)
        {
            if (RecordInfo != null && RecordInfo.RecDate != DateTime.MinValue)
            {
                try
                {
                    var startTimeStr = "";
                    var endTimeStr = "";
                    
                    // The shift window is taken from Timespans, and both times are placed on
                    // RecDate; an end before the start moves to the next day. Any other Type
                    // leaves both strings empty.
                    if ("早班".Equals(Type)) {
                        startTimeStr = Timespans[0];
                        endTimeStr = Timespans[1];
                    } else if ("中班".Equals(Type)) {
                        startTimeStr = Timespans[2];
                        endTimeStr = Timespans[3];
                    } else if ("夜班".Equals(Type)) {
                        startTimeStr = Timespans[4];
                        endTimeStr = Timespans[5];
                    }

                    var dateStr = RecordInfo.RecDate.ToString("yyyy-MM-dd");
                    var startTime = DateTime.Parse(dateStr + " " + startTimeStr);
                    var endTime = DateTime.Parse(dateStr + " " + endTimeStr);
                    if (endTime < startTime)
                    {
                        endTime = endTime.AddDays(1);
                    }
                    // The department id is sent as text, or null when the record has none; a
                    // result field that cannot be cast to long throws at the cast and ends in the
                    // error message.
                    dynamic result = await ZyHandoverRecApi.GetSummary(His.Common.His.his.HospitalCode, RecordInfo.DeptId?.ToString(), startTime, endTime);
                    if (result != null)
                    {
                        RecordInfo.Total = (long) result.patientSummary;
                        RecordSummary["patientSummary"] = JToken.FromObject((long) result.patientSummary);
                        RecordSummary["hb"] = JToken.FromObject((long) result.morningRound);
                        RecordSummary["otherSummary"] = JToken.FromObject(result.specimenNum);
                    }
                }
                catch (Exception e)
                {
                    ShowErrorMsg($"刷新概据出现异常：{e.Message}");
                }
            }
        }
    }
}
