/*
 * Backs a paged inpatient list screen: filter choices, a date range and search criteria feed
 * ZhuYuanUtils.LoadPatientDatas, and the returned page becomes PatientInfoDatas. After each
 * non-empty load, a current row is chosen, and per-patient messages are fetched to set colour and
 * state fields on each row. Selecting a row fetches extra figures for it once and then runs
 * PatientRowSelected. StationType must be set first, because it builds the DateSpanDatas and
 * PatientFilterDatas that the FilterText and SelectDateSpanType setters and the reload rely on.
 * Setting SearchKey, choosing a date span after data has loaded, paging, and submitting the search
 * or edit fragments all end in a reload.
 */
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Model;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    public class PatientListViewModel : ListViewModel<ExpandoObject>
    {
        #region Field
        /// <summary>
        /// Host fragment, used to push the search and leave fragments and to close the screen when
        /// the first loaded patient does not belong here.
        /// </summary>
        internal Fragment Fragment { get; set; }
        /// <summary>
        /// One-shot preselection: the next non-empty load selects the row whose RegisterId matches,
        /// then clears this so later reloads select the first row instead.
        /// </summary>
        internal string ZhuYuanCode { get; set; }
        private int stationType;
        /// <summary>
        /// Becomes true only after a load that returned rows; until then, date span changes do not
        /// reload and setting FilterText forces the custom span 8.
        /// </summary>
        bool haveLoadedData = false;
        DateTime lastRefreshDate=DateTime.MinValue;
        /// <summary>
        /// Criteria from the last advanced search, reused by reloads that pass none;
        /// ReloadPatientDatas clears it.
        /// </summary>
        PatientModel lastSearchMode;
        #endregion

        #region Prop
        public List<Models.View.ZhuYuanRegisterInfo> PatientInfoDatas
        {
            get { return (List<Models.View.ZhuYuanRegisterInfo>)base.GetValue("PatientInfoDatas"); }
            set { SetValue(value, "PatientInfoDatas"); }
        }

        public Models.View.ZhuYuanRegisterInfo PatientInfoRow
        {
            get { return (Models.View.ZhuYuanRegisterInfo)this.GetValue("PatientInfoRow"); }
            // Every assignment, including null from an empty load, runs OnRowSelected, which
            // fetches row details and fires PatientRowSelected.
            set { SetValue(value, "PatientInfoRow"); OnRowSelected(); }
        }
        public Dictionary<object, object> PatientFilterDatas { get { return (Dictionary<object, object>)this.GetValue("PatientFilterDatas"); } set { SetValue(value, "PatientFilterDatas"); } }
        public int? FilterIndex
        {
            get
            {

                // A stored value that is not an int reads back as null; the reload calls .Value on
                // it, so a null here surfaces as the reload's warning message.
                var value = GetValue("FilterIndex") as int?;
                if (value != null)
                    return (int)value;
                return null;
            }
            set { SetValue(value, "FilterIndex"); }
        }
        /// <summary>
        /// SetValue runs first so the SelectDateSpanType setter reads the new text; before the
        /// first load, this forces span 8, which needs DateSpanDatas already built by StationType.
        /// </summary>
        public string FilterText { get { return GetString("FilterText"); } set { SetValue(value, "FilterText"); if (!haveLoadedData) SelectDateSpanType = 8; } }
        /// <summary>
        /// Writing the key always triggers a reload, even when the value is unchanged or empty.
        /// </summary>
        public string SearchKey { get { return GetString("SearchKey"); } set { SetValue(value, "SearchKey");ReloadPatientInfo(); } }
        public string FilterInfos { get { return GetString("FilterInfos"); } set { SetValue(value, "FilterInfos"); } }
        public bool IsShowYiShiTong { get { return GetBool("IsShowYiShiTong"); } set { SetValue(value, "IsShowYiShiTong"); } }
        public bool IsOpenYiShiTong { get { return GetBool("IsOpenYiShiTong"); } set { SetValue(value, "IsOpenYiShiTong"); } }
        /// <summary>
        /// Only the first assignment while the backing field is 0 takes effect, so the filter lists
        /// are built once; station 1 also copies IsOpenYiShiTong into IsShowYiShiTong.
        /// </summary>
        public int StationType { get { return stationType; } set { if (stationType == 0) { stationType = value; if (value == 1) { IsShowYiShiTong = IsOpenYiShiTong; } InitFilterDatas(); } } }
        public DateTime BeginTime { get { return GetDateTime("BeginTime"); } set { SetValue(value, "BeginTime"); } }
        public DateTime EndTime { get { return GetDateTime("EndTime"); } set { SetValue(value, "EndTime"); } }
        public Dictionary<object, object> DateSpanDatas { get { return (Dictionary<object, object>)GetValue("DateSpanDatas"); } set { SetValue(value, "DateSpanDatas"); } }
        public string DateSpanTip { get { return GetString("DateSpanTip"); } set { SetValue(value, "DateSpanTip"); } }
        /// <summary>
        /// Turns a DateSpanDatas key into BeginTime and EndTime, both truncated to midnight by
        /// formatting the date and parsing it back.
        /// </summary>
        public int SelectDateSpanType
        {
            get { return GetInt("SelectDateSpanType"); }
            set
            {
                SetValue(value, "SelectDateSpanType");
                // DateSpanTip is the span label followed by ":" when the filter text mentions
                // StartDate, otherwise by "止"; a key missing from DateSpanDatas throws here.
                bool isStartDate = FilterText.Contains("StartDate");
                DateSpanTip = DateSpanDatas[value] + (isStartDate ? ":" : "止");
                // Keys 1, 2 and 8 give today to today, 3 gives tomorrow, 4 yesterday, and 5 the
                // day seven days back through today.
                if (value == 1)
                {
                    BeginTime = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd"));
                }
                else if (value == 2)
                {
                    BeginTime = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd"));
                }
                else if (value == 3)
                {
                    BeginTime = DateTime.Parse(DateTime.Now.AddDays(1).ToString("yyy-MM-dd"));
                    EndTime = DateTime.Parse(DateTime.Now.AddDays(1).ToString("yyy-MM-dd"));
                }
                else if (value == 4)
                {
                    BeginTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyy-MM-dd"));
                    EndTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyy-MM-dd"));
                }
                else if (value == 5)
                {
                    BeginTime = DateTime.Parse(DateTime.Now.AddDays(-7).ToString("yyy-MM-dd"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd"));
                }
                else if (value == 6)
                {
                    // This month: begin is day 1, and end is day 1 of next month minus one day,
                    // e.g. day 30 in a 30-day month.
                    BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01"));
                    var date = DateTime.Now.AddMonths(1);
                    var endTime = DateTime.Parse(date.ToString("yyyy-MM-01"));
                    EndTime = endTime.AddDays(-1);
                }
                else if (value == 7)
                {
                    // Last month: begin is day 1 of the previous month, and end is the day before
                    // day 1 of this month.
                    var date = DateTime.Now.AddMonths(-1);
                    BeginTime = DateTime.Parse(date.ToString("yyyy-MM-01"));
                    var endTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01"));
                    EndTime = endTime.AddDays(-1);
                }
                else if (value == 8)
                {
                    BeginTime = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd"));
                    EndTime = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd"));
                }
                // Before the first non-empty load, only the range is stored; the initial load
                // reads it later.
                if (haveLoadedData)
                {
                    ReloadPatientInfo();
                }
            }
        }

        public Dictionary<object, object> PatientSexMap { get { return (Dictionary<object, object>)GetValue("PatientSexMap"); } set { SetValue(value, "PatientSexMap"); } }

        public Dictionary<object, object> DoctorMap { get { return (Dictionary<object, object>)GetValue("DoctorMap"); } set { SetValue(value, "DoctorMap"); } }
        public Dictionary<object, object> DepartmentMap { get { return (Dictionary<object, object>)GetValue("DepartmentMap"); } set { SetValue(value, "DepartmentMap"); } }
        public Dictionary<object, object> BingQingMap { get { return (Dictionary<object, object>)GetValue("BingQingMap"); } set { SetValue(value, "BingQingMap"); } }
        public Dictionary<object, object> BrTypeMap { get { return (Dictionary<object, object>)GetValue("BrTypeMap"); } set { SetValue(value, "BrTypeMap"); } }
        public ICommand PatientRowSelected { get { return (ICommand)GetValue("PatientRowSelected"); } set { SetValue(value, "PatientRowSelected"); } }

        public ICommand AdvancedSearch { get { return (ICommand)GetValue("AdvancedSearch"); } set { SetValue(value, "AdvancedSearch"); } }

        public ICommand CommandLoadPatientList { get { return (ICommand)GetValue("CommandLoadPatientList"); } set { SetValue(value, "CommandLoadPatientList"); } }

        public ICommand EditCommand { get { return (ICommand)GetValue("EditCommand"); } set { SetValue(value, "EditCommand"); } }
        public ICommand CommandOutReslut { get { return (ICommand)GetValue("CommandOutReslut"); } set { SetValue(value, "CommandOutReslut"); } }
        #endregion
        /// <summary>
        /// Wires the four commands to their handlers and reads the system parameter that decides
        /// whether the messaging feature is on.
        /// </summary>
        public PatientListViewModel()
        {
            AdvancedSearch = new ActionCommand(OnAdvancedSearch);
            CommandLoadPatientList = new ActionCommand(ReloadPatientDatas);
            EditCommand = new ActionCommand(OnEditCommand);
            CommandOutReslut = new ActionCommand(PatientOutReslut);
            IsOpenYiShiTong = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100204, "1", "1", false);
        }

        #region 事件
        /// <summary>
        /// Fills the date span labels keyed 1–8 and the patient filter choices that FilterIndex
        /// selects from; the choices depend on StationType.
        /// </summary>
        void InitFilterDatas()
        {
            DateSpanDatas = new Dictionary<object, object>{
                {1 , "今天"},
                {2 , "今日内"},
                {3 , "明日内"},
                {4 , "昨天"},
                {5 , "近7天"},
                {6 , "本月内"},
                {7 , "上月内"},
                {8 , "自定义"}
            };
            var d = new Dictionary<object, object>(){
                {0 , "所有的病人"},
                {1 , "已申请转科的病人"},
                {2 , "已批准转科的病人"},
                {3 , "已转至本科的病人"}
            };
            // Station 2 gets key 4 and all others get key 5; then station 1 adds 6 and station 2
            // adds 7. For example, station 1 ends with keys 0, 1, 2, 3, 5, 6.
            if (StationType == 2)
            {
                d.Add(4, "待离床病人");
            }
            else
            {
                d.Add(5, "已批准离床病人");
            }
            if (StationType == 1)
            {
                d.Add(6, "待入科病人");
            }
            else if (StationType == 2)
            {
                d.Add(7, "待入科病人");
            }

            PatientFilterDatas = d;
        }

        /// <summary>
        /// 查询转科信息
        /// </summary>
        /// <param name="obj"></param>
        internal void OnAdvancedSearch(object obj)
        {

            // The StartDate flag in FilterText is passed on to the search fragment.
            var searchFgm = new AdvancedSearchFragment(FilterText.Contains("StartDate"));
            searchFgm.Model.Title = "查询";
            // A submitted search restarts at the first page, and its criteria become
            // lastSearchMode for later reloads.
            searchFgm.ActionSubmited = (searchMode) =>
            {
                PageIndex = 0;
                ReloadPatientInfo(searchMode);
            };
            Fragment.FragmentStackPush(new FragmentHolder(searchFgm,false));
        }

        /// <summary>
        /// Resets to the first page without search criteria; SearchKey is written last because its
        /// setter starts the reload, which must see the reset state.
        /// </summary>
        internal void ReloadPatientDatas(object obj)
        {
            PageIndex = 0;
            lastSearchMode = null;
            SearchKey = "";
        }

        public override void OnCommandRefresh(object parameter)
        {
            // With no known rows, paging is ignored; a non-int parameter means page 0.
            if (PageTotal == 0)
                return;
            PageIndex = (parameter as int?).GetValueOrDefault();
            ReloadPatientInfo();
        }

        /// <summary>
        /// Loads one page for the current filter, station, date range, search key and criteria; it
        /// shows a loading message, and errors become a warning.
        /// </summary>
        internal async void ReloadPatientInfo(object obj=null)
        {
            try
            {
                Loading?.Show("正在加载病人数据");
                PatientModel searchMode = obj as PatientModel;
                // Criteria come from the argument, else from the last search, else from an empty
                // PatientModel, and are then remembered for the next reload.
                if (searchMode == null)
                    searchMode = lastSearchMode ?? new PatientModel();
                lastSearchMode = searchMode;
                // These fragments only build the FilterInfos text shown to the user; the load call
                // below receives SearchKey and searchMode directly.
                StringBuilder whereText = new StringBuilder();

                if (!string.IsNullOrWhiteSpace(SearchKey))
                {
                    var name = SearchKey.Trim();
                    whereText.Append(" and (t.zycode like '" + name + "%' or t.patientname like '" + name + "%')");
                }

                if (!string.IsNullOrWhiteSpace(searchMode.PatientName))
                    whereText.Append(" and t.patientname like '" + searchMode.PatientName.Trim() + "%'");
                if (!string.IsNullOrWhiteSpace(searchMode.ZhuYuanCode))
                    whereText.Append(" and t.zycode like '" + searchMode.ZhuYuanCode.Trim() + "%'");
                if (!string.IsNullOrWhiteSpace(searchMode.SexID))
                    whereText.Append(" and t.patientsex = '" + searchMode.PatientSex.Trim() + "'");
                if (!string.IsNullOrWhiteSpace(searchMode.BedCode))
                    whereText.Append(" and t.bednumber = " + searchMode.BedCode.Trim() + "");
                if (!string.IsNullOrWhiteSpace(searchMode.PatientDiag))
                    whereText.Append(" and t.patientdiag like '" + searchMode.PatientDiag.Trim() + "%'");
                if (!string.IsNullOrWhiteSpace(searchMode.BingQingCode))
                    whereText.Append(" and t.bingqingcode = '" + searchMode.BingQing.Trim() + "'");
                if (!string.IsNullOrWhiteSpace(searchMode.HLLevel))
                    whereText.Append(" and t.hl_level = '" + searchMode.HLLevel.Trim() + "'");
                if (!string.IsNullOrWhiteSpace(searchMode.ZYDoctorId))
                    whereText.Append(" and t.zydoctorid = '" + searchMode.ZYDoctor.Trim() + "'");

                if (whereText.Length > 0)
                {
                    // A non-empty condition text gets a heading line; with no criteria,
                    // FilterInfos is cleared.
                    whereText.Insert(0, "查询条件\r\n");
                    FilterInfos = whereText.ToString();
                }
                else
                    FilterInfos = "";

                // Dates go to the service as formatted strings built from the range that
                // SelectDateSpanType set.
                var startDate = DateTimeUtil.DateFormatString(BeginTime, DateTimeUtil.DateFormatLong);
                var endDate = DateTimeUtil.DateFormatString(EndTime, DateTimeUtil.DateFormatLong);
                var pagedResult = await ZhuYuanUtils.LoadPatientDatas( 
                    FilterIndex.Value, StationType, 
                    startDate, endDate, "1", 
                    0L, SearchKey, PageSize, PageIndex, searchMode);
                // PageTotal drives OnCommandRefresh, which ignores paging requests while it is 0.
                PageTotal = pagedResult.Total;
                var data = pagedResult.DataList;
                PatientInfoDatas = data;
                TimeSpan span = lastRefreshDate - DateTime.Now;
                if (span.TotalMilliseconds < 300)
                {
                    await Task.Delay(301);
                    lastRefreshDate = DateTime.Now;
                }
                // An empty page clears the selection and returns before haveLoadedData is set, so
                // date span changes still will not reload; the finally block still hides the
                // loading message.
                if ((data?.Count ?? 0) == 0)
                {
                    PatientInfoRow = null;
                    return;
                }
                // Without a preselected code, the first row is selected; if that patient's entry
                // department is not the current one, the screen is closed with a notice.
                if (string.IsNullOrEmpty(ZhuYuanCode))
                {
                    var item = data.Count > 0 ? data[0] : null;
                    PatientInfoRow = item;
                    // The department check is skipped for station 1 with filter 6, station 2 with
                    // filter 7, and stations 3 and 4.
                    if (!item.EnterDeptId.Equals(His.Common.His.his.DepartmentId)&&!(StationType == 1 && FilterIndex == 6)&& !(StationType == 2 && FilterIndex == 7)&&StationType!=3&&StationType!=4)
                    {
                        WdWinUtils.Alert("没有找到相关病人.", "提示");
                        this.Fragment.Close();
                    }
                }
                else
                {
                    // Selection by code happens once, and the code is cleared so that later page
                    // loads fall back to the first row.
                    SelectPatientByCode(ZhuYuanCode);
                    ZhuYuanCode = null;
                }
                haveLoadedData = true;
                // Row messages are requested for the whole page without awaiting, so the list is
                // shown before their colours arrive.
                LoadLongVirtueState("");
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 选中病人索引
        /// </summary>
        /// <param name="zyCode"></param>
        public void SelectPatientByCode(string zyCode)
        {
            if (string.IsNullOrEmpty(zyCode))
                return;
            PatientInfoRow = PatientInfoDatas.FirstOrDefault(r => { return zyCode.Equals(r.RegisterId); });

        }

        /// <summary>
        /// An empty code requests messages for every row on the page; a code requests and updates
        /// only that row. Any failure is ignored, and rows keep their previous state.
        /// </summary>
        public async void LoadLongVirtueState(string zhuYuanCode="")
        {
            
            try
            {
                var dataDoctorMessage = this.PatientInfoDatas;
                if (dataDoctorMessage!=null)
                {
                    List<string> registerIds = new List<string>();
                    if (string.IsNullOrEmpty(zhuYuanCode))
                    {
                        foreach (var dv in dataDoctorMessage)
                        {
                            registerIds.Add(dv.RegisterId);
                        }
                    }
                    else {
                        registerIds.Add(zhuYuanCode);
                    }
                    if (registerIds.Count == 0)
                        return;
                    // Posts the register ids together with the station type and gets back a list
                    // of messages, each carrying a RegisterId.
                    var dataMapResult = await ServiceRequestV2.Post("YiShiTong/LoadZhuYuanMessage").Json()
                        .Add("registerIds", registerIds)
                        .Add("stationType", stationType).RequestList();
                    List<dynamic> dataMap = dataMapResult;
                    foreach (var dv in dataDoctorMessage)
                    {
                        var registerId = dv.RegisterId;
                        if (!string.IsNullOrEmpty(zhuYuanCode))
                        {
                            if (!zhuYuanCode.Equals(registerId))
                                continue;
                            
                        }
                        // All messages for a row are joined with trailing spaces; e.g. two
                        // messages A and B give "A B ", which MessageStateInfo trims.
                        var messages = dataMap?.FindAll(messsage => string.Equals(registerId, messsage.RegisterId));
                        dv.MessageInfo = "";
                        if (messages?.Count > 0)
                        {
                            foreach (var message in messages)
                            {
                                dv.MessageInfo += message.Messages + " ";
                            }
                        }
                        // Runs for every processed row, even with no messages, so the nursing
                        // level styling is recomputed from an empty MessageInfo.
                        MessageStateInfo(dv);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 加载住院通报 
        /// </summary>
        /// <param name="patientRow"></param>
        private void MessageStateInfo(ZhuYuanRegisterInfo patientRow)
        {
            // Nursing level sets the base styling: one level gives "focus", the other gives
            // "focusLevel", and any other clears MessageState and MsgState but leaves MsgRowState
            // as it was.
            if ("一级护理".Equals(patientRow.BingQingName?.ToString()))
            {
                patientRow.MessageState = "一级护理";
                patientRow.MsgState = "focus";
                patientRow.MsgRowState = "focus";

            }
            else if ("特级护理".Equals(patientRow.BingQingName?.ToString()))
            {
                patientRow.MessageState = "特级护理";
                patientRow.MsgState = "focusLevel";
                patientRow.MsgRowState = "focusLevel";

            }
            else
            {
                patientRow.MessageState ="";
                patientRow.MsgState = "";

            }
            // The trimmed message must equal a known text exactly; a row with two joined messages
            // matches none of them and falls to blue with the transfer state.
            string messageInfo = patientRow.MessageInfo?.Trim();
            if (!string.IsNullOrEmpty(messageInfo))
            {
                var msgColor = "usual"; 
                if ("批准离床".Equals(messageInfo))
                {
                    msgColor = "grey";
                    patientRow.MessageState = "离科护理";
                }
                else if ("未批准离床".Equals(messageInfo))
                {
                    msgColor = "red";
                    patientRow.MessageState = "离科护理";
                }
                else if ("申请转科".Equals(messageInfo))
                {
                    msgColor = "yellow";
                    patientRow.MessageState = "申请护理";
                }
                else
                {
                    msgColor = "blue";
                    patientRow.MessageState = "转科护理";
                }
                // Message colour overrides the level colour in MsgState, but MsgRowState keeps the
                // level value.
                patientRow.MsgState = msgColor;
            }
            // Whatever MsgState ends as, including empty, is copied to MessageStateTwinkle.
            patientRow.MessageStateTwinkle = patientRow.MsgState;
            
        }
        #endregion

        #region Event
        /// <summary>
        /// Runs on every PatientInfoRow assignment; the row is captured first so that later awaits
        /// work on the row that was selected then.
        /// </summary>
        private async void OnRowSelected()
        {
            var patientRow = PatientInfoRow;
            try
            {
                if (patientRow != null)
                {
                    // The rate is fetched only while empty, so reselecting a row reuses it; any
                    // failure, including a Money of 0, is swallowed and leaves it empty for the
                    // next try.
                    if (string.IsNullOrEmpty(patientRow.MedicinalRate))
                    {
                        try
                        {
                            var resultAmountDecimal = await Renneza.Service.Client.ServiceRequestV2.Get("zhuyuan/patient/getUnSettledAmount")
                                .Arg("registerId", patientRow.RegisterId).RequestOne<decimal>();
                            var resultDecimal = resultAmountDecimal;
                            // Rate is unsettled amount divided by Money with one decimal, e.g. 150
                            // over 1000 gives "0.1", and 250 over 1000 gives 0.25, printed to one
                            // decimal.
                            patientRow.MedicinalRate = (resultDecimal / patientRow.Money).ToString("0.0");
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Attributes are fetched once per row; the values of those matching the code
                    // on either Code or Name are joined with spaces.
                    if (string.IsNullOrEmpty( patientRow.PatientAttrInfo))
                    {
                       var actionResult = await Renneza.Service.Client.ServiceRequestV2.Get("zhuyuan/patient/attributes").Arg("registerId", patientRow.RegisterId)
                            .RequestList<YbTyScxx>();
                        var results = actionResult;
                        var patientAttrs = results?.FindAll(a => string.Equals(a.Code.ToUpper(), "D000021 ")|| string.Equals(a.Name.ToUpper(), "D000021 "));

                        var attrInfo = "";
                        foreach (var attr in patientAttrs)
                        {
                            if (!string.IsNullOrWhiteSpace(attr.Value))
                                attrInfo += attr.Value + " ";
                        }
                        // With no matching values, the text falls back to the row's PsnType, and
                        // then to "自费".
                        if (string.IsNullOrWhiteSpace(attrInfo))
                        {
                            attrInfo = patientRow.PsnType;
                            if (string.IsNullOrEmpty(attrInfo))
                            {
                                attrInfo = "自费";
                            }
                        }
                        patientRow.PatientAttrInfo = "病患属性:" + attrInfo;
                        patientRow.PatientAttrs = results;
                    }
                }

                // The command receives the row, which may be null; if the command is missing or
                // refuses, a "no patient selected" notice is shown instead.
                if (PatientRowSelected != null && PatientRowSelected.CanExecute(patientRow))
                {
                    PatientRowSelected.Execute(patientRow);
                }
                else
                {
                    WdWinUtils.Alert("暂无选择病人", "提示");
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg(e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Opens the transfer edit for the selected patient, passing whether this is station 2, and
        /// waits for it to finish.
        /// </summary>
        private async void OnEditCommand(object obj)
        {
            var model = PatientInfoRow;
            if (model == null)
            {
                Messager?.Warning("没有选择病人");
                return;
            }
            try
            {
                
                var resultFgmVM = await RuChuZhuanKeMgrFragmentVM.EditPatientInfo(model.RegisterId, true, this.StationType == 2);
                // A null result means nothing was saved; otherwise the list is refreshed, and the
                // patient and any non-empty diagnosis list are posted through MCService when it
                // exists.
                if (resultFgmVM != null)
                {
                    WdWinUtils.Alert("操作成功", "提示");
                    CommandRefresh?.Execute(null);
                    MCService.New(ModuleUtil.YGT_YSWN)?.PostPatientInfo(model,1);
                    if (resultFgmVM.ZhenDuanVM.ZhenDuanList!=null&&resultFgmVM.ZhenDuanVM.ZhenDuanList.Count>0)
                    {
                        MCService.New(ModuleUtil.YGT_YSWN)?.PostDiagnosis(model, resultFgmVM.ZhenDuanVM.ZhenDuanList, 1);
                    }
                }

            }
            catch (Exception e)
            {
                WdWinUtils.Alert("修改转科信息出错:" + e.Message, "提示");
            }
        }

        /// <summary>
        /// Opens the leave confirmation for the selected patient; its submitted data is handled by
        /// LeaveInfo.
        /// </summary>
        private void PatientOutReslut(object obj)
        {
            var model = PatientInfoRow;
            if (model == null)
            {
                Messager?.Warning("没有选择病人");
                return;
            }
            var LeaveserchFragment = new LeaveOutResultFragment(model.RegisterId);
            LeaveserchFragment.Model.Title = "离床确认";
            LeaveserchFragment.ActionSubmited = LeaveInfo;
            Fragment.FragmentStackPush(new FragmentHolder(LeaveserchFragment,false));

        }

        /// <summary>
        /// A null submission does nothing; service errors are shown as a notice instead of being
        /// thrown.
        /// </summary>
        async void LeaveInfo(dynamic leaveInfo)
        {
            try {
                if(leaveInfo!=null)
                { 
                    // An empty RegisterId on the submitted data sets isOutHospitalbill=1, giving
                    // "?isOutHospitalbill=1&isUseHosbillFile=1"; otherwise the flag is 0.
                    bool isOutHospitalbill = string.IsNullOrEmpty(leaveInfo.RegisterId);
                    var parameters = isOutHospitalbill ? "?isOutHospitalbill=1" : "?isOutHospitalbill=0";
                    await Renneza.Service.Client.ServiceRequestV2.Post("zhuyuan/leave/stationLeave" + parameters + "&isUseHosbillFile=1").AddDataValues((object)leaveInfo, true).Json().RequestAsync();
                    WdWinUtils.Alert("离床成功", "提示");
                } 
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "提示");
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Reorders the current page by BedNumber without reloading, and clears each row's
        /// SelectedValue on the way.
        /// </summary>
        internal void BedNoSort(bool isDesc)
        {
            var dataArray = PatientInfoDatas;
            try
            {
                IOrderedEnumerable<ZhuYuanRegisterInfo> result = null;
                if (isDesc)
                {
                    result = dataArray.OrderByDescending(a => a.BedNumber);
                }
                else
                {
                    result = dataArray.OrderBy(a => a.BedNumber);
                }
                var resultList = new List<ZhuYuanRegisterInfo>();
                foreach (var r in result)
                {
                    r.SelectedValue = "";
                    resultList.Add(r);
                }
                // A new list instance is assigned so the bound view sees the change; a missing
                // list ends in the catch and is shown as a notice.
                PatientInfoDatas = resultList;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "提示");
            }
        }
        #endregion
    }
}
