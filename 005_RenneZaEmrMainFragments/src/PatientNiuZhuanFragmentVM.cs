/*
 * Backs a patient list dialog. The user filters patients by department range, case status,
 * document status, doctor, keyword and date span, then runs actions on one patient: resuming,
 * unarchiving, cancelling a transfer, shift handover, unsealing or accepting a transfer in. Init
 * fills the dropdown dictionaries from the local hospital cache, and SearchCommand turns the
 * current filter properties into a post dictionary for PatientInfoApi.List, whose result replaces
 * PatientList. Selecting a patient runs ShowMenu, which sets the IsShow flags that decide which
 * actions apply. OperateCommand takes the action name, calls the matching API and reloads the
 * list; the transfer-in action instead pushes a form onto Fragment, and the form's callback hands
 * the staff choices to Ruke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Constant;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.Emr.Api;

namespace RenneZa.Emr.Main.Fragments
{
    using DateSpanType = RenneZa.Emr.Main.Fragments.HuanZhe.DateSpanType;
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// All bindable state lives in the base class's named value store: each property reads and
    /// writes it under its own name, and only Fragment and ruKePatient are plain fields.
    /// </summary>
    public class PatientNiuZhuanFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Assigning SelectDateSpanType here runs its setter, so BeginTime and EndTime already
        /// cover the current month before Init or any search. The two ForData maps are keyed by
        /// status code and give the display text, the reverse direction of the PatientStatusMap and
        /// DocStatusMap dictionaries that Init builds.
        /// </summary>
        public PatientNiuZhuanFragmentVM() : base()
        {
            SelectDateSpanType = DateSpanType.本月;
            // 赋值

            PatientStatusMapForData = new Dictionary<object, object>() {
                { "not_outinhos", "非" + PatientStatusConstant.InHos},
                { "in_hos", PatientStatusConstant.InHos },
                { "out_hos", PatientStatusConstant.OutHos },
                { "is_death", PatientStatusConstant.IsDeath }
            };

            // The empty key stands for no document filter; LoadData treats an empty DocStatus as a
            // request for all document statuses.
            DocStatusMapForData = new Dictionary<object, object>()
            {
                { "my_doctor", "我是经治" },
                { "my_doctor_people", "经治医师" },
                { "my_superior_doctor", "上级医师" },
                { "my_vice_chief_doctor", "副主任医师" },
                { "my_chief_doctor", "主任医师" },
                { "" , "全部" }
            };

            // OperateCommand carries the action name as its command parameter, which
            // OnOperateCommand matches against its case strings.
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            OperateCommand = new ActionCommand(OnOperateCommand, 500);
        }

        /// <summary>
        /// 病人范围列表
        /// </summary>
        public Dictionary<string, string> PatientRangeList
        {
            // Keys are sent as the Source filter: an empty key for all departments, otherwise the
            // department id as text, including the pseudo ids -1 and -2 that Init adds.
            get
            {
                return GetValue<Dictionary<string, string>>("PatientRangeList");
            }
            set
            {
                SetValue(value, "PatientRangeList");
            }
        }

        /// <summary>
        /// 病人状态下拉框
        /// </summary>
        public Dictionary<string, string> PatientStatusMap
        {
            get
            {
                return GetValue<Dictionary<string, string>>("PatientStatusMap");
            }
            set
            {
                SetValue(value, "PatientStatusMap");
            }
        }

        /// <summary>
        /// 病人状态下拉框
        /// </summary>
        public Dictionary<object, object> PatientStatusMapForData
        {
            get
            {
                return GetValue<Dictionary<object, object>>("PatientStatusMapForData");
            }
            set
            {
                SetValue(value, "PatientStatusMapForData");
            }
        }

        /// <summary>
        /// 文书状态下拉框
        /// </summary>
        public Dictionary<string, string> DocStatusMap
        {
            get
            {
                return GetValue<Dictionary<string, string>>("DocStatusMap");
            }
            set
            {
                SetValue(value, "DocStatusMap");
            }
        }

        public Dictionary<object, object> DocStatusMapForData
        {
            get
            {
                return GetValue<Dictionary<object, object>>("DocStatusMapForData");
            }
            set
            {
                SetValue(value, "DocStatusMapForData");
            }
        }

        public Dictionary<string, string> DoctorList
        {
            get
            {
                return GetValue<Dictionary<string, string>>("DoctorList");
            }
            set
            {
                SetValue(value, "DoctorList");
            }
        }

        /// <summary>
        /// 选择的范围
        /// </summary>
        public string PatientRange
        {
            // Init sets it to the empty key, the 全部科室 entry of PatientRangeList; LoadData passes
            // it unchanged as Source.
            get
            {
                return GetString("PatientRange");
            }
            set
            {
                SetValue(value, "PatientRange");
            }
        }

        /// <summary>
        /// 病人状态
        /// </summary>
        public string PatientStatus
        {
            // LoadData sends this as CaseStatus, while the request's own Status field stays fixed
            // at in_hos.
            get
            {
                return GetString("PatientStatus");
            }
            set
            {
                SetValue(value, "PatientStatus");
            }
        }

        /// <summary>
        /// 文书状态
        /// </summary>
        public string DocStatus
        {
            // Sent by LoadData both as DocStatus and, when empty, as the IsAllDocStatus switch.
            get
            {
                return GetString("DocStatus");
            }
            set
            {
                SetValue(value, "DocStatus");
            }
        }

        /// <summary>
        /// 搜索开始日期
        /// </summary>
        public DateTime? BeginTime
        {
            // Normally written by the SelectDateSpanType setter; LoadData reads it only when the
            // span is not 全部.
            get
            {
                return GetValue<DateTime?>("BeginTime");
            }
            set
            {
                SetValue(value, "BeginTime");
            }
        }

        /// <summary>
        /// 搜索结束日期
        /// </summary>
        public DateTime? EndTime
        {
            get
            {
                return GetValue<DateTime?>("EndTime");
            }
            set
            {
                SetValue(value, "EndTime");
            }
        }

        /// <summary>
        /// 时间范围
        /// </summary>
        public DateSpanType SelectDateSpanType
        {
            get
            {
                return GetValue<DateSpanType>("SelectDateSpanType");
            }
            // The span is stored first and then both bounds are recomputed from the current clock,
            // so assigning the same span again later moves the range to the new current day or
            // month. 全部 and any value not listed clear both bounds.
            set
            {
                SetValue(value, "SelectDateSpanType");
                switch (value)
                {
                    case DateSpanType.今天:
                        // Each bound is built by formatting the current date as text and parsing
                        // it back with a fixed time, which drops the current time of day.
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
                        break;
                    case DateSpanType.昨天:
                        BeginTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00:00");
                        EndTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + " 23:59:59");
                        break;
                    case DateSpanType.本月:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM") + "-01 00:00:00");
                        // Next month's first day at 23:59:59 minus one day is the last day of this
                        // month at 23:59:59. In December, AddMonths(1) formats as January of the
                        // following year, so the result is 31 December 23:59:59.
                        EndTime = DateTime.Parse(DateTime.Now.AddMonths(1).ToString("yyyy-MM") + "-01 23:59:59").AddDays(-1);
                        break;
                    case DateSpanType.上月:
                        BeginTime = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM") + "-01 00:00:00");
                        // The first day of this month at 23:59:59 minus one day is the last day of
                        // the previous month; in January this gives 31 December of the previous
                        // year, matching the begin bound from AddMonths(-1).
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM") + "-01 23:59:59").AddDays(-1);
                        break;
                    case DateSpanType.本年:
                        // The custom format keeps 01 and 12-31 as literal text, so only the year
                        // comes from the clock.
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-01") + "-01 00:00:00");
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-12-31") + " 23:59:59");
                        break;
                    case DateSpanType.上午:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 12:00:00");
                        break;
                    case DateSpanType.下午:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 13:00:00");
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 18:00:00");
                        break;
                    case DateSpanType.晚上:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd") + " 18:01:00");
                        EndTime = DateTime.Parse(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + " 23:59:00");
                        break;
                    case DateSpanType.全部:
                        BeginTime = null;
                        EndTime = null;
                        break;
                    default:
                        BeginTime = null;
                        EndTime = null;
                        break;

                }
            }
        }

        /// <summary>
        /// 是否按入院范围查询
        /// </summary>
        public bool IsSearchByInDate
        {
            // Sent as the text true or false only when a span other than 全部 is chosen; otherwise
            // LoadData sends an empty string.
            get
            {
                return GetBool("IsSearchByInDate");
            }
            set
            {
                SetValue(value, "IsSearchByInDate");
            }
        }


        //选择的医生id 或 null
        public string DoctorId
        {
            // LoadData turns null or empty into an empty string before sending it.
            get
            {
                return GetString("DoctorId");
            }
            set
            {
                SetValue(value, "DoctorId");
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return GetValue<ICommand>("SearchCommand");
            }
            set
            {
                SetValue(value, "SearchCommand");
            }
        }


        public List<PatientModel> PatientList
        {
            get
            {
                return GetValue<List<PatientModel>>("PatientList");
            }
            set
            {
                SetValue(value, "PatientList");
            }
        }

        /// <summary>
        /// Every assignment, null included, refreshes the action flags through ShowMenu, so the
        /// menu follows each change of selection.
        /// </summary>
        public PatientModel SelectedPatient
        {
            get
            {
                return GetValue<PatientModel>("SelectedPatient");
            }
            set
            {
                SetValue(value, "SelectedPatient");
                ShowMenu(value);
            }
        }

        /// <summary>
        /// Sent as the Key filter exactly as held, null included.
        /// </summary>
        public string Key
        {
            get
            {
                return GetString("Key");
            }
            set
            {
                SetValue(value, "Key");
            }
        }

        /// <summary>
        /// Host fragment, settable from the same assembly through Fragment; the transfer-in action
        /// pushes its form onto this fragment's stack, so it must be assigned before that action
        /// runs.
        /// </summary>
        private RenneZa.Common.Fragments.Fragment fragment;

        /// <summary>
        /// Patient for the pending transfer-in; the form's submit callback writes it just before
        /// calling Ruke, which reads it.
        /// </summary>
        private PatientModel ruKePatient;

        /// <summary>
        /// Doctor id text to name; the JiaoBan action looks up the patient's ZyDoctorId here to
        /// name the doctor in its prompt.
        /// </summary>
        public Dictionary<object, object> ChosDoctorMap
        {
            get
            {
                return GetValue<Dictionary<object, object>>("ChosDoctorMap");
            }
            set
            {
                SetValue(value, "ChosDoctorMap");
            }
        }

        /// <summary>
        /// Department id text to name for the real cached departments only, because Init builds it
        /// before inserting its pseudo entries.
        /// </summary>
        public Dictionary<object, object> KeShiMap
        {
            get
            {
                return GetValue<Dictionary<object, object>>("KeShiMap");
            }
            set
            {
                SetValue(value, "KeShiMap");
            }
        }

        /// <summary>
        /// Each IsShow flag is written only by ShowMenu.
        /// </summary>
        public bool IsShowCancelGuiDang
        {
            get
            {
                return GetBool("IsShowCancelGuiDang");
            }
            set
            {
                SetValue(value, "IsShowCancelGuiDang");
            }
        }

        public bool IsShowCancelGuaQi
        {
            get
            {
                return GetBool("IsShowCancelGuaQi");
            }
            set
            {
                SetValue(value, "IsShowCancelGuaQi");
            }
        }

        public bool IsShowCancelZhuanKe
        {
            get
            {
                return GetBool("IsShowCancelZhuanKe");
            }
            set
            {
                SetValue(value, "IsShowCancelZhuanKe");
            }
        }

        public bool IsShowCancelJiaoBan
        {
            get
            {
                return GetBool("IsShowCancelJiaoBan");
            }
            set
            {
                SetValue(value, "IsShowCancelJiaoBan");
            }
        }

        public bool IsShowJieFeng
        {
            get
            {
                return GetBool("IsShowJieFeng");
            }
            set
            {
                SetValue(value, "IsShowJieFeng");
            }
        }

        public bool IsShowZhuanRu
        {
            get
            {
                return GetBool("IsShowZhuanRu");
            }
            set
            {
                SetValue(value, "IsShowZhuanRu");
            }
        }

        public bool IsShowJiaoBan
        {
            get
            {
                return GetBool("IsShowJiaoBan");
            }
            set
            {
                SetValue(value, "IsShowJiaoBan");
            }
        }

        public ICommand OperateCommand
        {
            get
            {
                return GetValue<ICommand>("OperateCommand");
            }
            set
            {
                SetValue(value, "OperateCommand");
            }
        }
        
        /// <summary>
        /// Null when the base dictionary load returns null.
        /// </summary>
        public Dictionary<object,object> SexMap
        {
            get
            {
                return GetValue<Dictionary<object, object>>("SexMap");
            }
            set
            {
                SetValue(value, "SexMap");
            }
        }

        public Fragment Fragment { get => fragment; internal set => fragment = value; }

        /// <summary>
        /// Unlike the other staff maps, keyed by the numeric id as object rather than as text, and
        /// built from every loaded entry, the -1 全部 entry included.
        /// </summary>
        public Dictionary<object, object> NursesMap
        {
            get
            {
                return GetValue<Dictionary<object, object>>("NursesMap");
            }
            set
            {
                SetValue(value, "NursesMap");
            }
        }

        /// <summary>
        /// Must run before the dropdowns have content. Any exception, such as a duplicate key in
        /// one of the ToDictionary calls, shows a warning and leaves the properties already
        /// assigned in place; the wait message is cleared in every case.
        /// </summary>
        public void Init()
        {
            try
            {
                this.WaitMessage = "正在加载数据...";


                List<CachedDepartment> dict = LocalCachedQuery<CachedDepartment>.New().Where("hospitalCode", His.his.HospitalCode).Query();
                // Taken before the inserts below, so no pseudo department reaches KeShiMap.
                KeShiMap = dict.ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Name);
                // Each Insert at index 0 pushes the earlier ones down, so the final order is 全院
                // (-2), 我参与的科室 (-1), 全部科室 (0), then the cached departments. Id 0 is keyed as an
                // empty string; a cached department with id 0, -1 or -2 would make ToDictionary
                // throw and end Init in the catch block.
                dict.Insert(0, new CachedDepartment() { Id = 0, Name = "全部科室" });
                dict.Insert(0, new CachedDepartment() { Id = -1, Name = "我参与的科室" });
                dict.Insert(0, new CachedDepartment() { Id = -2, Name = "全院" });
                PatientRangeList = dict.ToDictionary(k => (k.Id == 0 ? "" : k.Id.ToString()), v => v.Name);

                PatientRange = ("");
                // Display text to code, the reverse of PatientStatusMapForData; this map also
                // holds not_outhos and an empty code for 全部.
                Dictionary<string, string> statusDict = new Dictionary<string, string>()
                {
                    {"全部", ""},
                    {"非" + PatientStatusConstant.InHos, "not_outinhos"},
                    {PatientStatusConstant.InHos, "in_hos"},
                    {"非" + PatientStatusConstant.OutHos, "not_outhos"},
                    {PatientStatusConstant.OutHos, "out_hos"},
                    {PatientStatusConstant.IsDeath, "is_death"}
                };
                PatientStatusMap = statusDict;

                Dictionary<string, string> docStatusDict = new Dictionary<string, string>()
                {
                    {"全部", ""},
                    {"我是经治", "my_doctor" },
                    {"经治医师", "my_doctor_people" },
                    {"上级医师", "my_superior_doctor" },
                    {"副主任医师", "my_vice_chief_doctor" },
                    {"主任医师", "my_chief_doctor" },
                };
                DocStatusMap = docStatusDict;

                // The doctor maps turn id -1 into an empty key, and only entries with IsDoctor
                // equal to 1 reach them; NursesMap takes every entry without that filter.
                List<CachedDoctor> listDoc = HisLocalCacheUtil.LoadDoctorList(His.his.HospitalCode);
                listDoc.Insert(0, new CachedDoctor() { Id = -1, Name = "全部" });


                DoctorList = listDoc.FindAll(d => d.IsDoctor == 1).ToDictionary(doc => doc.Id == -1 ? "" : doc.Id.ToString(), doc => doc.Name);
                ChosDoctorMap = listDoc.FindAll(d => d.IsDoctor == 1).ToDictionary(doc => (object)(doc.Id == -1 ? "" : doc.Id.ToString()), doc => (object)doc.Name);
                NursesMap = listDoc.ToDictionary(doc => (object)doc.Id, doc => (object)doc.Name);
                List<CachedBaseDict> li = HisLocalCacheUtil.LoadBaseDict("#YBXBM#");
                SexMap = li == null ? null : li.ToDictionary(k => (object)k.Id, v => (object)v.Name);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载失败." + ex.Message, IconType.Warning);
            }
            finally
            {
                this.WaitMessage = null;
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData();
        }

        /// <summary>
        /// Reads every filter property at call time and sends one list request. It is async void,
        /// so callers continue at once, and errors from the request are shown as a warning.
        /// </summary>
        private async void LoadData()
        {
            string HospitalCode = His.his.HospitalCode;
            string searchByDate = "";
            DateTime? beginTime = null;
            DateTime? endTime = null;
            string status = PatientStatus;
            string doctorId = !string.IsNullOrEmpty(DoctorId) ? DoctorId : "";
            string key = Key;
            // Worked cases: my_doctor is sent as an empty DocStatus with IsAllDocStatus empty; an
            // empty DocStatus is sent empty with IsAllDocStatus true; null is sent as null with
            // IsAllDocStatus empty.
            string docStatusStr = !"my_doctor".Equals(DocStatus)  ? DocStatus : "";

            // With 全部 the date bounds stay null and IsSearchByInDate stays an empty string.
            if (SelectDateSpanType != DateSpanType.全部)
            {
                searchByDate = IsSearchByInDate ? "true" : "false";
                beginTime = BeginTime;
                endTime = EndTime;
            }

            // HospitalCode, DoctorIdString and DepartmentId come from His.his rather than from the
            // dialog's filters, and Status is fixed at in_hos whatever PatientStatus holds.
            Dictionary<string, object> postData = new Dictionary<string, object>() {
                {"HospitalCode", HospitalCode},
                {"Status", "in_hos"},
                {"DoctorIdString", His.his.DoctorIdString},
                {"DepartmentId", His.his.DepartmentId},
                {"SearchStartDate", beginTime},
                {"SearchEndDate", endTime},
                {"Key", key},
                {"DoctorId", doctorId},
                {"IsOneLevel", "true"},
                {"IsSearchTransferKe", "false"},
                {"IsAllDocStatus", "".Equals(DocStatus) ? "true" : ""},
                {"IsSearchByInDate", searchByDate},
                {"DocStatus", docStatusStr },
                {"CaseStatus", status},
                {"Source", PatientRange}
            };

            try
            {
                // The two numeric arguments are passed as written; the returned DataList replaces
                // PatientList as a whole.
                var obj = await PatientInfoApi.List(postData, 99999, 0);
                PatientList = obj.DataList;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载数据错误：" + ex.Message, IconType.Warning);
            }
        }

        /// <summary>
        /// Null clears every flag. Otherwise each flag depends only on the patient and on His.his.
        /// JiaoBan and CancelJiaoBan both need Status 3 and split on whether ZyDoctorId is the
        /// current doctor, so at most one of them shows. CancelZhuanKe requires a ZhuanKeId, which
        /// the CancelZhuanKe action reads with Value.
        /// </summary>
        private void ShowMenu(PatientModel patient)
        {
            if (patient == null)
            {
                IsShowCancelGuaQi = false;
                IsShowCancelGuiDang = false;
                IsShowCancelZhuanKe = false;
                IsShowCancelJiaoBan = false;
                IsShowJiaoBan = false;
                IsShowJieFeng = false;
                IsShowZhuanRu = false;
            }
            else
            {
                IsShowCancelGuaQi = patient.CaseStatus == 5 && PatientUtil.IsMyPatient(patient);
                IsShowCancelGuiDang = patient.CaseStatus == 7 && PatientUtil.IsMyPatient(patient);
                IsShowCancelZhuanKe = (patient.ZhuanKeId != null) && patient.Status == 2 && PatientUtil.IsMyPatient(patient);
                IsShowCancelJiaoBan = patient.Status == 3 && patient.ZyDoctorId == His.his.DoctorId;
                IsShowJiaoBan = patient.Status == 3 && patient.ZyDoctorId != His.his.DoctorId;
                // JieFeng additionally needs the user to hold the right checked by His.HaveRight.
                IsShowJieFeng = patient.CaseStatus == 6 && His.HaveRight(HisSysRight.SYS_Right_5000000001);
                // Transfer-in shows only when the patient's target department equals the user's
                // department as a number.
                IsShowZhuanRu = patient.ZhuanKeDeptId != null && patient.ZhuanKeDeptId == His.his.DepartmentIdInt;
            }
        }

        /// <summary>
        /// The parameter is the action name: anything that is not a string becomes null and matches
        /// no case, and nothing happens without a selected patient. Each API call is awaited, an
        /// exception from it lands in the outer catch as a warning, and after success LoadData runs
        /// without being awaited.
        /// </summary>
        private async void OnOperateCommand(object obj)
        {
            if (obj != null && SelectedPatient != null)
            {
                string opt = obj as string;
                try
                {
                switch (opt)
                {
                    case "CancelGuaQi":
                        {
                            // Every action except ZhuanRu asks a yes/no question first, and only
                            // on Yes calls the API and reloads the list.
                            if (WdWinUtils.AskYesNo("你选择了取消患者挂起操作，确定要恢复患者吗？") == System.Windows.MessageBoxResult.Yes)
                            {
                                await PatientInfoApi.Resume(SelectedPatient.Id);
                                LoadData();
                            }
                        }
                        break;
                    case "CancelGuiDang":
                        {
                            if (WdWinUtils.AskYesNo("你选择了取消患者归档操作，确定要取消归档吗？") == System.Windows.MessageBoxResult.Yes)
                            {
                                await PatientInfoApi.ApplyArchive(SelectedPatient.Id, SelectedPatient.PatientCode, true);
                                LoadData();
                            }
                        }
                        break;
                    case "CancelZhuanKe":
                        {
                            if (WdWinUtils.AskYesNo("你选择了取消患者转科操作，确定要取消该患者的转科吗？") == System.Windows.MessageBoxResult.Yes)
                            {
                                // Reads ZhuanKeId.Value from the patient selected at click time;
                                // ShowMenu only offers this action when ZhuanKeId is set.
                                await PatientInfoApi.ZhuanKe(SelectedPatient.Id, SelectedPatient.ZhuanKeId.Value);
                                LoadData();
                            }
                        }
                        break;
                    case "CancelJiaoBan":
                        {
                            if (WdWinUtils.AskYesNo("你选择了取消交班操作，确定要取消交班吗？") == System.Windows.MessageBoxResult.Yes)
                            {
                                await PatientInfoApi.CancelJiaoBan(SelectedPatient.Id);
                                LoadData();
                            }
                        }
                        break;
                    case "JieFeng":
                        {
                            if (WdWinUtils.AskYesNo("你选择了解封操作，确定要解封吗？") == System.Windows.MessageBoxResult.Yes)
                            {
                                await PatientInfoApi.JieFeng(SelectedPatient.Id);
                                LoadData();
                            }
                        }
                        break;
                    case "ZhuanRu":
                        {
                            // The submit callback runs later, but the patient is captured when the
                            // form is opened, so that patient is the one moved in.
                            PatientModel patient = SelectedPatient;
                            // A new form is created for each transfer-in, and its model is filled
                            // by Init before the callback is attached and the form is pushed.
                            PatientZhuanKeFgm fgm = new PatientZhuanKeFgm();
                            fgm.Model.Init();
                            // The callback ignores its model argument and reads the staff fields
                            // from fgm.Model; DoctorId in the request is taken from ZhuYuanDoctor.
                            fgm.ActionSubmited = (model) =>
                            {
                                Dictionary<string, object> postData = new Dictionary<string, object>();
                                postData["KeZhuRen"] = fgm.Model.KeZhuRen;
                                postData["ZhuRen"] = fgm.Model.ZhuRen;
                                postData["ZhuZiDoctor"] = fgm.Model.ZhuZiDoctor;
                                postData["DoctorId"] = fgm.Model.ZhuYuanDoctor;
                                postData["TraineeDoctor"] = fgm.Model.TraineeDoctor;
                                postData["Nurses"] = fgm.Model.Nurses;
                                ruKePatient = patient;
                                Ruke(postData);
                            };
                            // The form is shown on the host fragment's stack and this case ends
                            // here; the transfer itself happens only if the form's callback runs.
                            Fragment.FragmentStackPush(new RenneZa.Common.Fragments.FragmentHolder(fgm));
                        }
                        break;
                    case "JiaoBan":
                        {
                            // The name shown in the prompt comes from ChosDoctorMap keyed by the
                            // ZyDoctorId text, and is null when that id is not in the map.
                            string name = this.ChosDoctorMap.TryGetValue(SelectedPatient.ZyDoctorId.ToString(), out object docName) ? docName as string : null;
                            if (WdWinUtils.AskYesNo($"病人【{name}】正在值班医师已交班给【{SelectedPatient.Name}】,是否确认交班给本人?") == System.Windows.MessageBoxResult.Yes)
                            {
                                // This inner catch shows its own message for the handover request,
                                // so its failures do not reach the outer 操作失败 message.
                                try
                                {
                                    await PatientInfoApi.JieBan(SelectedPatient.Id, His.his.DoctorId);
                                    LoadData();
                                }
                                catch (Exception ex)
                                {
                                    ShowErrorMsg("交班失败:" + ex.Message, IconType.Warning);
                                }

                            }
                        }
                        break;
                }
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("操作失败:" + ex.Message, IconType.Warning);
                }
            }
        }

        /// <summary>
        /// 转入
        /// </summary>
        /// <param name="postData"></param>
        private async void Ruke(Dictionary<string, object> postData)
        {
            // Called from the form callback as async void, so its errors are handled here with
            // their own message; after a successful ZhuanRu the list reloads with the current
            // filters.
            try
            {
                // The form's staff fields are combined with the transfer data of the patient the
                // form was opened for. DepartmentId is the target department, which ShowMenu
                // required to be the user's own.
                postData["PatientId"] = ruKePatient.Id;
                postData["DepartmentId"] = ruKePatient.ZhuanKeDeptId;
                postData["TargetDeptName"] = ruKePatient.ZhuanKeDeptName;
                postData["PatientInternalId"] = ruKePatient.ZhuanKeId;
                await PatientInfoApi.ZhuanRu(postData);
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("转入科室失败:" + ex.Message, IconType.Warning);
            }
        }
    }
}
