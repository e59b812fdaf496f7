/*
 * A management panel view model for the GuiZhou medical-insurance plug-in. The constructor wires
 * commands to handler methods and creates child view models that point back to this panel, and
 * Init fills the lookup maps and the search argument objects the search handlers use. Loading a
 * log file sets LogInfo, which parses the text into ServiceList. Picking an entry there fills
 * PSN_NO, OMSGID, OINFNO and INSUPLC_ADMDVS, which the reversal command sends. The free-form
 * request command sends INPUT under the chosen INFNO and writes the reply or error text to OUTPUT.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using System.IO;
using System.Windows.Forms;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;
using Newtonsoft.Json;
using RenneZa.Common.Constant;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using System.Linq;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// Every bindable property is stored in the base class through GetValue/SetValue under a key
    /// equal to the property name. A rename must change both the property and its key string, or
    /// the binding will read a different slot.
    /// </summary>
    public class GzOrgMgrPanelVM : ModalViewModel
    {
        /// <summary>
        /// Backing field for Fragment. It stays null until the owning code sets it through the
        /// internal setter, and OnExcelCommand1901 reads a grid from it.
        /// </summary>
        private GzOrgMgrPanel _Fragment;

        /// <summary>
        /// Builds every command and child view model up front. The lookup maps and search argument
        /// objects stay null until Init runs, so Init must be called before the search commands are
        /// used.
        /// </summary>
        public GzOrgMgrPanelVM()
        {
            Title = "医保管理";
            SignInCommand = new ActionCommand(OnSignInCommand, 500L, null);
            SignOutCommand = new ActionCommand(OnSignOutCommand, 500L, null);
            ChongZhengCommand = new ActionCommand(OnChongZhengCommand, 500L, null);
            ReadFileCommand = new ActionCommand(OnReadFileCommand, 500L, null);
            RequestServiceCommand = new ActionCommand(OnRequestServiceCommand, 500L, null);
            SearchCommand1901 = new ActionCommand(OnSearchCommand1901, 500L, null);
            SearchCommand5101 = new ActionCommand(OnSearchCommand5101, 500L, null);
            SearchCommand5102 = new ActionCommand(OnSearchCommand5102, 500L, null);
            SearchMuLuCommand = new ActionCommand(OnSearchMuLuCommand, 500L, null);
            SearchCommand13203 = new ActionCommand(OnSearchCommand13203, 500L, null);
            TestCommand = new ActionCommand(o => { }, 500L, null);
            // Each child view model gets a reference back to this panel through MgrPanelVm, so all
            // of them share this instance's state rather than holding a copy.
            Mgr2501 = new Mgr2501VM() { MgrPanelVm = this };
            Mgr4701 = new UploadRecordListViewModel() { MgrPanelVm = this };
            Mgr3401 = new DeptUploadViewModel() { MgrPanelVm = this };
            Mgr3501 = new StockCheckViewModel() { MgrPanelVm = this };
            Mgr3502 = new Mgr3502VM() { MgrPanelVm = this };
            Mgr3503 = new OrgListViewModel() { MgrPanelVm = this };
            Mgr3504 = new Mgr3504VM() { MgrPanelVm = this };
            Mgr3505 = new GzOrgListViewModel() { MgrPanelVm = this };
            Mgr3506 = new GzOrgUploadViewModel() { MgrPanelVm = this };
            Mgr4402 = new RecordListViewModel() { MgrPanelVm = this };
            Mgr4501 = new Mgr4501VM() { MgrPanelVm = this };
            Mgr4502 = new Mgr4502VM() { MgrPanelVm = this };
            Mgr2507 = new BeiAnListViewModel() { MgrPanelVm = this };
            Mgr360X = new Mgr360XVM() { MgrPanelVm = this };
            Mgr910X = new Mgr910XVM() { MgrPanelVm = this };
            ExcelCommand1901 = new ActionCommand(OnExcelCommand1901, 500L, null);
            // Starts from the value held on GzOrgYbPlug. The setter writes back there too, so a
            // change made in one panel is seen by any panel created later.
            UploadCostCount = GzOrgYbPlug.UploadCostCount;
        }

        /// <summary>
        /// 申请上传费用数量
        /// </summary>
        public int UploadCostCount { get { return GetInt("UploadCostCount"); } set { SetValue(value, "UploadCostCount"); GzOrgYbPlug.UploadCostCount = value; } }

        /// <summary>
        /// 登录命令
        /// </summary>
        public ICommand SignInCommand { get { return (ICommand)GetValue("SignInCommand"); } set { SetValue(value, "SignInCommand"); } }

        /// <summary>
        /// 登出命令
        /// </summary>
        public ICommand SignOutCommand { get { return (ICommand)GetValue("SignOutCommand"); } set { SetValue(value, "SignOutCommand"); } }

        /// <summary>
        /// 冲正命令
        /// </summary>
        public ICommand ChongZhengCommand { get { return (ICommand)GetValue("ChongZhengCommand"); } set { SetValue(value, "ChongZhengCommand"); } }

        /// <summary>
        /// 打开日志命令
        /// </summary>
        public ICommand ReadFileCommand { get { return (ICommand)GetValue("ReadFileCommand"); } set { SetValue(value, "ReadFileCommand"); } }

        /// <summary>
        /// 打开1901查询模块。
        /// </summary>
        public ICommand SearchCommand1901 { get { return (ICommand)GetValue("SearchCommand1901"); } set { SetValue(value, "SearchCommand1901"); } }
        public ICommand SearchCommand5101 { get { return (ICommand)GetValue("SearchCommand5101"); } set { SetValue(value, "SearchCommand5101"); } }
        public ICommand SearchCommand5102 { get { return (ICommand)GetValue("SearchCommand5102"); } set { SetValue(value, "SearchCommand5102"); } }
        public ICommand ExcelCommand1901 { get { return (ICommand)GetValue("ExcelCommand1901"); } set { SetValue(value, "ExcelCommand1901"); } }

        /// <summary>
        /// LOGINFO
        /// </summary>
        public string LogInfo
        {
            get { return GetString("LogInfo"); }
            // Each assignment reparses the whole text through BuildServiceList. Setting null or
            // empty leaves ServiceList as an empty list, not null.
            set { SetValue(value, "LogInfo"); BuildServiceList(value); }
        }

        /// <summary>
        /// 调用列表
        /// </summary>
        public List<object> ServiceList { get { return (List<object>)GetValue("ServiceList"); } set { SetValue(value, "ServiceList"); } }


        /// <summary>
        /// 选中一个调用
        /// </summary>
        public object SelectedService
        {
            get { return GetValue("SelectedService"); }
            set
            {
                // The selected item is accessed dynamically, so it must carry PSN_NO, OMSGID,
                // OINFNO and INSUPLC_ADMDVS members, as the objects built in BuildServiceList do.
                // A null selection keeps the previous four values.
                dynamic obj = value;
                SetValue(obj, "SelectedService");
                if (obj != null)
                {
                    PSN_NO = obj.PSN_NO;
                    OMSGID = obj.OMSGID;
                    OINFNO = obj.OINFNO;
                    INSUPLC_ADMDVS = obj.INSUPLC_ADMDVS;
                }
            }
        }

        /// <summary>
        /// These four values are the input for OnChongZhengCommand. They can be set from
        /// SelectedService or edited directly.
        /// </summary>
        public string PSN_NO { get { return GetString("PSN_NO"); } set { SetValue(value, "PSN_NO"); } }

        public string OMSGID { get { return GetString("OMSGID"); } set { SetValue(value, "OMSGID"); } }

        public string OINFNO { get { return GetString("OINFNO"); } set { SetValue(value, "OINFNO"); } }

        public string INSUPLC_ADMDVS { get { return GetString("INSUPLC_ADMDVS"); } set { SetValue(value, "INSUPLC_ADMDVS"); } }

        public ICommand TestCommand { get { return (ICommand)GetValue("TestCommand"); } set { SetValue(value, "TestCommand"); } }

        public string INFNO { get { return GetString("INFNO"); } set { SetValue(value, "INFNO"); } }

        public string INFNO_NAME { get { return GetString("INFNO_NAME"); } set { SetValue(value, "INFNO_NAME"); } }

        public string MDTRTAREA_ADMVS { get { return GetString("MDTRTAREA_ADMVS"); } set { SetValue(value, "MDTRTAREA_ADMVS"); } }

        public string INPUT { get { return GetString("INPUT"); } set { SetValue(value, "INPUT"); } }

        public string OUTPUT { get { return GetString("OUTPUT"); } set { SetValue(value, "OUTPUT"); } }

        public ICommand RequestServiceCommand { get { return (ICommand)GetValue("RequestServiceCommand"); } set { SetValue(value, "RequestServiceCommand"); } }

        /// <summary>
        /// Items are ExpandoObjects built in Init, with FDesc holding the dictionary key and FValue
        /// holding its value.
        /// </summary>
        public List<object> RequestServiceMap { get { return (List<object>)GetValue("RequestServiceMap"); } set { SetValue(value, "RequestServiceMap"); } }

        public object SelectedRequestService
        {
            get { return GetValue("SelectedRequestService"); }
            set
            {
                dynamic obj = value;
                SetValue(obj, "SelectedRequestService");
                // The key (FDesc) becomes INFNO and the value (FValue) becomes INFNO_NAME.
                // Clearing the selection sets both to null through the null-conditional access.
                INFNO = obj?.FDesc;
                INFNO_NAME = obj?.FValue;
            }
        }

        public Dictionary<string, string> PRAC_PSN_TYPEMap { get { return (Dictionary<string, string>)GetValue("PRAC_PSN_TYPEMap"); } set { SetValue(value, "PRAC_PSN_TYPEMap"); } }

        public Dictionary<string, string> PSN_CERT_TYPEMap { get { return (Dictionary<string, string>)GetValue("PSN_CERT_TYPEMap"); } set { SetValue(value, "PSN_CERT_TYPEMap"); } }

        /// <summary>
        /// Filled in Init. The first key is the same string that Init assigns as the default
        /// SearchMuLuArgs.med_list_codg.
        /// </summary>
        public Dictionary<string, string> MuLuCallMap { get { return (Dictionary<string, string>)GetValue("MuLuCallMap"); } set { SetValue(value, "MuLuCallMap"); } }
        public ICommand SearchMuLuCommand { get { return (ICommand)GetValue("SearchMuLuCommand"); } set { SetValue(value, "SearchMuLuCommand"); } }

        /// <summary>
        /// Each argument object is created in Init and passed as is to the matching GzOrgYbPlug
        /// call when its search command runs.
        /// </summary>
        public Call1901Args Search1901Args { get { return (Call1901Args)GetValue("Search1901Args"); } set { SetValue(value, "Search1901Args"); } }
        public Call5101Args Search5101Args { get { return (Call5101Args)GetValue("Search5101Args"); } set { SetValue(value, "Search5101Args"); } }
        public Call5102Args Search5102Args { get { return (Call5102Args)GetValue("Search5102Args"); } set { SetValue(value, "Search5102Args"); } }
        public CallMuLuArgs SearchMuLuArgs { get { return (CallMuLuArgs)GetValue("SearchMuLuArgs"); } set { SetValue(value, "SearchMuLuArgs"); } }

        public ICommand SearchCommand13203 { get { return (ICommand)GetValue("SearchCommand13203"); } set { SetValue(value, "SearchCommand13203"); } }
        public Call13203Args Search13203Args { get { return (Call13203Args)GetValue("Search13203Args"); } set { SetValue(value, "Search13203Args"); } }

        public Mgr2501VM Mgr2501 { get { return (Mgr2501VM)GetValue("Mgr2501"); } set { SetValue(value, "Mgr2501"); } }
        public UploadRecordListViewModel Mgr4701 { get { return (UploadRecordListViewModel)GetValue("Mgr4701"); } set { SetValue(value, "Mgr4701"); } }
        public DeptUploadViewModel Mgr3401 { get { return (DeptUploadViewModel)GetValue("Mgr3401"); } set { SetValue(value, "Mgr3401"); } }
        public StockCheckViewModel Mgr3501 { get { return (StockCheckViewModel)GetValue("Mgr3501"); } set { SetValue(value, "Mgr3501"); } }
        public Mgr3502VM Mgr3502 { get { return (Mgr3502VM)GetValue("Mgr3502"); } set { SetValue(value, "Mgr3502"); } }
        public OrgListViewModel Mgr3503 { get { return (OrgListViewModel)GetValue("Mgr3503"); } set { SetValue(value, "Mgr3503"); } }
        public Mgr3504VM Mgr3504 { get { return (Mgr3504VM)GetValue("Mgr3504"); } set { SetValue(value, "Mgr3504"); } }
        public GzOrgListViewModel Mgr3505 { get { return (GzOrgListViewModel)GetValue("Mgr3505"); } set { SetValue(value, "Mgr3505"); } }
        public GzOrgUploadViewModel Mgr3506 { get { return (GzOrgUploadViewModel)GetValue("Mgr3506"); } set { SetValue(value, "Mgr3506"); } }
        public RecordListViewModel Mgr4402 { get { return (RecordListViewModel)GetValue("Mgr4402"); } set { SetValue(value, "Mgr4402"); } }
        public Mgr4501VM Mgr4501 { get { return (Mgr4501VM)GetValue("Mgr4501"); } set { SetValue(value, "Mgr4501"); } }
        public Mgr4502VM Mgr4502 { get { return (Mgr4502VM)GetValue("Mgr4502"); } set { SetValue(value, "Mgr4502"); } }
        public BeiAnListViewModel Mgr2507 { get { return (BeiAnListViewModel)GetValue("Mgr2507"); } set { SetValue(value, "Mgr2507"); } }
        public Mgr360XVM Mgr360X { get { return (Mgr360XVM)GetValue("Mgr360X"); } set { SetValue(value, "Mgr360X"); } }
        public Mgr910XVM Mgr910X { get { return (Mgr910XVM)GetValue("Mgr910X"); } set { SetValue(value, "Mgr910X"); } }

        /// <summary>
        /// Set by the owning panel. OnExcelCommand1901 dereferences it without a null check.
        /// </summary>
        public GzOrgMgrPanel Fragment { get => _Fragment; internal set => _Fragment = value; }

        /// <summary>
        /// Rebuilds all lookup data and resets every search argument object, so calling it again
        /// discards any criteria the user has entered.
        /// </summary>
        public void Init()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each key added here
            // must stay unique or Init fails partway. Insertion order is the order in which the
            // items are listed in RequestServiceMap.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("126880", "入院信息查询");
            dic.Add("1417", "出院信息查询");
            dic.Add("129820", "个人账户查询");
            dic.Add("159246", "住院");
            dic.Add("159284", "门诊");
            dic.Add("224110", "224122");
            dic.Add("224142", "224154");
            dic.Add("224178", "224190");
            dic.Add("224210", "224222");
            dic.Add("224244", "224256");
            dic.Add("224276", "224288");
            dic.Add("224312", "224324");
            dic.Add("224350", "224362");
            dic.Add("224390", "224402");
            dic.Add("224422", "224434");
            dic.Add("224456", "224468");
            dic.Add("224488", "224500");
            dic.Add("224520", "224532");
            dic.Add("224566", "224578");
            dic.Add("224606", "224618");
            dic.Add("224642", "224654");
            dic.Add("161270", "224684");
            dic.Add("17532", "结算单打印（贵定）");
            dic.Add("130562", "就诊历史信息查询");
            dic.Add("224712", "224726");
            dic.Add("130602", "双通道人员重点慢病备案");
            dic.Add("224754", "224768");
            dic.Add("130628", "双通道人员重点慢病备案查询");
            dic.Add("143500", "医保疾病目录查询");
            dic.Add("163042", "医保药品目录查询");
            dic.Add("163100", "医保药品限价查询");
            dic.Add("200638", "200652");
            dic.Add("163158", "224818");
            dic.Add("202694", "202706");
            dic.Add("224842", "224854");
            dic.Add("202620", "224868");
            dic.Add("202798", "202810");
            dic.Add("143918", "省医保启用诊疗项目目录查询");
            dic.Add("130154", "省本药品项目数据查询");
            dic.Add("144004", "197096");
            dic.Add("144062", "197084");
            dic.Add("144112", "197944");
            dic.Add("130212", "病种信息下载");
            dic.Add("196696", "医疗服务诊疗项目下载");
            dic.Add("194518", "药品限价信息下载");
            dic.Add("194546", "药品报销限制信息下载");
            dic.Add("196720", "医疗服务项目限价信息下载");
            dic.Add("224916", "224928");
            dic.Add("224940", "224928");
            dic.Add("224954", "住院审批撤销");
            dic.Add("205958", "205970");
            dic.Add("206102", "206114");
            dic.Add("224982", "住院审批授权撤销");
            dic.Add("225010", "225022");
            dic.Add("202632", "225042");
            dic.Add("130402", "225054");
            dic.Add("225074", "225086");
            dic.Add("225112", "225124");
            dic.Add("225152", "202860");
            dic.Add("225164", "225176");
            dic.Add("209354", "209366");
            dic.Add("209382", "209396");
            dic.Add("209416", "209428");
            dic.Add("209444", "209456");
            dic.Add("225192", "225204");
            dic.Add("209522", "209534");
            dic.Add("209632", "209644");
            dic.Add("209688", "209700");
            dic.Add("209734", "209746");
            dic.Add("225220", "225232");
            dic.Add("225248", "225260");
            dic.Add("225276", "225288");
            dic.Add("225320", "225332");
            dic.Add("209304", "209316");
            dic.Add("225360", "225372");
            dic.Add("207098", "207110");
            dic.Add("210094", "210106");
            dic.Add("210122", "225398");
            dic.Add("210154", "225414");
            dic.Add("225430", "225442");
            dic.Add("225462", "225474");
            dic.Add("225494", "225506");
            dic.Add("225526", "225538");
            dic.Add("225558", "225570");
            dic.Add("225582", "225594");
            dic.Add("192180", "医保经办机构字典下载服务");
            dic.Add("211136", "211148");
            dic.Add("211246", "211258");
            dic.Add("194570", "医疗机构从业人员");
            dic.Add("758", "离休干部医保登记");
            dic.Add("205144", "住院登记撤销");
            dic.Add("197984", "197996");
            dic.Add("212458", "212470");
            dic.Add("810", "202488");
            dic.Add("206136", "206148");
            dic.Add("216182", "216194");
            dic.Add("216240", "216252");
            dic.Add("216268", "216280");
            dic.Add("225638", "特殊检查上传");
            dic.Add("225670", "手麻记录上传");
            dic.Add("210486", "住院费用上传");
            dic.Add("208352", "中途退院");
            dic.Add("208566", "中途退院");
            dic.Add("225758", "结算撤销");
            dic.Add("225786", "病案首页接收");
            dic.Add("225818", "出院证明补打");
            dic.Add("225850", "定点医药机构费用月度结算平台用户账号备案查询");
            dic.Add("225878", "定点医药机构医药费用月度结算单明细表打印");
            dic.Add("225908", "定点医药机构医药费用月度结算报表上传");
            dic.Add("225936", "定点医药机构医药费用月度结算反馈结果获取");
            dic.Add("225964", "病种出入院登记");
            dic.Add("225992", "医师信息登记");
            dic.Add("173410", "外检授权");
            dic.Add("173462", "康复转入接收");
            dic.Add("212306", "康复转入费用累计接收");
            dic.Add("212382", "项目明细费用上传");

            // Converts each pair into a dynamic object with FDesc and FValue, matching the members
            // that SelectedRequestService reads back.
            List<object> list = new List<object>();
            foreach (var kv in dic)
            {
                dynamic obj = new ExpandoObject();
                obj.FDesc = kv.Key;
                obj.FValue = kv.Value;
                list.Add(obj);
            }
            RequestServiceMap = list;

            // Both maps come from GzOrgYbPlug.GetMapByField using the field name given.
            PRAC_PSN_TYPEMap = GzOrgYbPlug.GetMapByField("PRAC_PSN_TYPE");
            //人员证件类型
            PSN_CERT_TYPEMap = GzOrgYbPlug.GetMapByField("PSN_CERT_TYPE");

            MuLuCallMap = new Dictionary<string, string>
            {
                {"BC16AFC583BF44D6B021652AEDF8B02E","MEDINSUP_MED_LIST_CODG"},
                { "医持药品编码", "INSU_MED_LIST_CODG" },
                { "医保服务项目", "MEDINSUP_SERV_ITEM_CODG" },
                { "医保项目名称", "MEDINSUP_SERV_ITEM_NAME" },
                { "生产企业", "PROD_ENTP" },
                { "更新时间", "LAST_UPDT_TIME" }
            };

            Search1901Args = new Call1901Args();
            Search5101Args = new Call5101Args();
            Search5102Args = new Call5102Args();
            SearchMuLuArgs = new CallMuLuArgs();
            // Defaults the code to the first key of MuLuCallMap, which passes the empty-code check
            // in OnSearchMuLuCommand.
            SearchMuLuArgs.med_list_codg = "BC16AFC583BF44D6B021652AEDF8B02E";
            Search13203Args = new Call13203Args();
            // Defaults the 13203 query to the first day of the current month. OnSearchCommand13203
            // applies the same rounding to whatever the user picks.
            Search13203Args.begndate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        }

        #region 命令处理
        private void OnSignOutCommand(object obj)
        {
            RenneZa.His.Common.WdWinUtils.Alert("中途退院", "标题");
        }

        /// <summary>
        /// 登录命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnSignInCommand(object obj)
        {
            RenneZa.His.Common.WdWinUtils.Alert("中途退院", "标题");
        }

        /// <summary>
        /// Sends a reversal for the call picked from the log or typed in. The handler catches and
        /// displays any exception from creating the service or from the reversal, so the panel
        /// stays open.
        /// </summary>
        private void OnChongZhengCommand(object obj)
        {
            try
            {
                // INSUPLC_ADMDVS is not checked and is sent even when it is null or empty.
                if (string.IsNullOrEmpty(PSN_NO) || string.IsNullOrEmpty(OMSGID) || string.IsNullOrEmpty(OINFNO))
                {
                    ShowErrorMsg("PSN_NO OMSID OINFNO均不能为空", IconType.Error);
                    return;
                }

                Dictionary<string, object> input = new Dictionary<string, object>();
                input["PSN_NO"] = PSN_NO;
                input["OMSGID"] = OMSGID;
                input["OINFNO"] = OINFNO;
                input["INSUPLC_ADMDVS"] = INSUPLC_ADMDVS;

                // A fresh service is created for each call from the plug-in's ID, with no shared
                // connection object between commands.
                YBService yBService = YBService.New(GzOrgYbPlug.ID, true);
                yBService.Interface.Reversal(input);
                WdWinUtils.Alert("冲正完成", "标题");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("冲正操作产生错误：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Nothing happens if the dialog is cancelled or returns no file name.
        /// </summary>
        private void OnReadFileCommand(object obj)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            DialogResult result = openFileDialog.ShowDialog();

            if (result == DialogResult.OK && !string.IsNullOrEmpty(openFileDialog.FileName))
            {
                // The file is decoded as GB2312. Assigning LogInfo triggers BuildServiceList
                // immediately.
                LogInfo = File.ReadAllText(openFileDialog.FileName, Encoding.GetEncoding("GB2312"));
            }
        }

        /// <summary>
        /// Parses a log into one entry per recorded call. A "FUNC[" line sets the current ID text.
        /// A following "INDATA:" line whose INFNO is in the allowed list creates an entry. A later
        /// "INPUT: " line sets that entry's result status. The finished list is sorted newest first
        /// by RPTDT.
        /// </summary>
        private void BuildServiceList(string log)
        {
            if (string.IsNullOrEmpty(log))
            {
                ServiceList = new List<object>();
                return;
            }
            // Splitting on '\n' alone leaves a trailing '\r' on CRLF lines. The StartsWith checks
            // still match, and the JSON parser ignores trailing whitespace.
            string[] lines = log.Split('\n');
            List<object> objs = new List<object>();

            // The most recently created entry. "INPUT: " lines write their status to it, and it
            // resets to null when an INDATA line has an INFNO outside the list.
            dynamic refObj = null;

            // Carries the ID text from the last "FUNC[" line to every later INDATA line, until the
            // next "FUNC[" line replaces it. An empty value makes INDATA lines be ignored.
            string jinfnoStr = "";
            foreach (var line in lines)
            {
                if (line.StartsWith("FUNC["))
                {

                    // The value starts 10 characters past the start of ", RID:" (6 characters for
                    // the marker plus 4 more) and ends at the next ", ". For example, if ", RID:"
                    // starts at index 10, the value is read from index 20 up to the next ", "
                    // found from there.
                    int IsStartPart0 = line.IndexOf(", RID:");
                    if (IsStartPart0 > -1)
                    {
                        int IsEndPart0 = line.IndexOf(", ", IsStartPart0 + 10);

                        jinfnoStr = line.Substring(IsStartPart0 + 10, IsEndPart0 - IsStartPart0 - 10);
                    }
                    else
                    {
                        jinfnoStr = "";
                    }
                }
                else if (!string.IsNullOrEmpty(jinfnoStr) && line.StartsWith("INDATA:"))
                {
                    // Removes the "INDATA:" prefix and parses the rest as a JSON object. A line
                    // that is not valid JSON throws out of this method, and from there out of the
                    // LogInfo setter.
                    JObject jo = JsonConvert.DeserializeObject<JObject>(line.Replace("INDATA:", ""));
                    string INFNO = jo.Value<string>("INFNO");

                    // Only calls whose INFNO is in this list become entries. Any other INFNO is
                    // skipped and also detaches later "INPUT: " lines from the previous entry.
                    if (!new string[] { "2601", "2201", "2202", "2203", "2204", "2205", "1301", "1311", "1312", "1313",
                        "1314", "1315", "360A", "360B", "9101", "9102", "9103", "9001", "1201", "1202", "1203",
                        "1204", "9010", "9011", "9012", "7102", "7104", "360Y" }.Contains(INFNO))
                    {
                        refObj = null;
                        continue;
                    }

                    // Every entry is created with an empty OPSPJOBRSLT_STS, which stays empty
                    // unless a matching "INPUT: " line follows.
                    dynamic obj = new ExpandoObject();
                    // The ID text taken from the "FUNC[" line is stored as PSN_NO, which is the
                    // value OnChongZhengCommand later sends under that name.
                    obj.PSN_NO = jinfnoStr;
                    obj.OINFNO = INFNO;
                    obj.OMSGID = jo.Value<string>("OMSGID");
                    obj.INSUPLC_ADMDVS = jo.Value<string>("INSUPLC_ADMDVS");
                    // DateTime.Parse throws if RPTDT is missing or unparsable. RPTDT is also the
                    // sort key for the final list.
                    obj.RPTDT = DateTime.Parse(jo.Value<string>("RPTDT"));
                    obj.OPSPJOBRSLT_STS = "";
                    objs.Add(obj);
                    refObj = obj;
                }
                else
                {
                    // An "INPUT: " line updates only the latest entry. If refObj is null because
                    // no entry exists yet or the last call was skipped, the line is ignored.
                    if (line.StartsWith("INPUT: ") && refObj != null)
                    {

                        JObject jo = JsonConvert.DeserializeObject<JObject>(line.Replace("INPUT: ", ""));
                        string INFNO = jo.Value<string>("INFNO");
                        // Here the INFNO field of the parsed object acts as a status flag: "1"
                        // marks success, "2" marks failure with OPERR_MSG appended, and any other
                        // value leaves the status unchanged.
                        if ("1".Equals(INFNO))
                        {
                            refObj.OPSPJOBRSLT_STS = "成功";
                        }
                        else if ("2".Equals(INFNO))
                        {
                            refObj.OPSPJOBRSLT_STS = "失败(" + jo.Value<string>("OPERR_MSG") + ")";
                        }
                    }
                }
            }

            // Sorts by the dynamic RPTDT in descending order, so the newest call is first. A new
            // list is assigned, so bindings see a fresh ServiceList.
            ServiceList = new List<object>(objs.OrderByDescending(s => ((dynamic)s).RPTDT));
        }

        /// <summary>
        /// Sends INPUT as a free-form request under INFNO and INFNO_NAME and shows the result in
        /// OUTPUT. Both INFNO and INPUT must be non-empty before any service is created.
        /// </summary>
        private void OnRequestServiceCommand(object obj)
        {
            if (string.IsNullOrEmpty(INFNO))
            {
                ShowErrorMsg("INFNO不能为空", IconType.Error);
                return;
            }
            if (string.IsNullOrEmpty(INPUT))
            {
                ShowErrorMsg("INPUT不能为空", IconType.Error);
                return;
            }

            try
            {
                YBService yBService = YBService.New(GzOrgYbPlug.ID, true);
                string output = "";
                Exception exception = null;

                // For "1417", INPUT is passed as a raw string to CallServiceYD. For every other
                // INFNO, INPUT must parse as a JSON object into a dictionary, and a parse failure
                // lands in the catch block below.
                if ("1417".Equals(INFNO))
                {
                    exception = GzOrgYbPlug.CallServiceYD(yBService.Context, INFNO, INFNO_NAME,
                     INPUT, ref output, INSUPLC_ADMDVS);
                }
                else
                {
                    exception = GzOrgYbPlug.CallService(yBService.Context, INFNO, INFNO_NAME,
                     JsonConvert.DeserializeObject<Dictionary<string, object>>(INPUT), ref output, INSUPLC_ADMDVS);
                }


                // The call returns errors rather than throwing them. A returned exception puts its
                // message in OUTPUT in place of the reply text.
                if (exception != null)
                {
                    OUTPUT = exception.Message;
                }
                else
                {
                    OUTPUT = output;
                }

            }
            catch (Exception ex)
            {
                // Thrown exceptions are reported three times with the same text: an alert, the
                // OUTPUT box including the stack trace, and the error message area.
                WdWinUtils.Alert("接口调用出错：" + ex.Message + "\n\n跟踪堆栈开始：：" + ex.StackTrace, "标题");
                OUTPUT = "接口调用出错：" + ex.Message + "\n\n跟踪堆栈开始：：" + ex.StackTrace;
                ShowErrorMsg("接口调用出错：" + ex.Message + "\n\n跟踪堆栈开始：：" + ex.StackTrace, IconType.Error);
            }
        }

        /// <summary>
        /// The 1901, 5101, 5102, catalogue and 13203 handlers all cast the service interface to
        /// GzOrgYbPlug and pass the bound argument object. Any exception, including a failed cast,
        /// is shown as an error message.
        /// </summary>
        private void OnSearchCommand1901(object obj)
        {
            try
            {
                YBService yBService = YBService.New(GzOrgYbPlug.ID, true);
                ((GzOrgYbPlug)yBService.Interface).Call1901(Search1901Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("接口调用出错：" + ex.Message + "\n\n跟踪堆栈开始：：" + ex.StackTrace, IconType.Error);
            }
        }

        private void OnSearchCommand5101(object obj)
        {
            try
            {
                YBService yBService = YBService.New(GzOrgYbPlug.ID, true);
                ((GzOrgYbPlug)yBService.Interface).Call5101(Search5101Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("接口调用出错：" + ex.Message + "\n\n跟踪堆栈开始：：" + ex.StackTrace, IconType.Error);
            }
        }

        private void OnSearchCommand5102(object obj)
        {
            try
            {
                YBService yBService = YBService.New(GzOrgYbPlug.ID, true);
                ((GzOrgYbPlug)yBService.Interface).Call5102(Search5102Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("接口调用出错：" + ex.Message + "\n\n跟踪堆栈开始：：" + ex.StackTrace, IconType.Error);
            }
        }

        private void OnSearchMuLuCommand(object obj)
        {
            // Rejects an empty code before any service is created. Init sets a non-empty default,
            // so this check only fires after the user clears the field.
            if (string.IsNullOrEmpty(SearchMuLuArgs.med_list_codg))
            {
                ShowErrorMsg("请录入医保药品编码", IconType.Error);
                return;
            }
            try
            {
                YBService yBService = YBService.New(GzOrgYbPlug.ID, true);
                ((GzOrgYbPlug)yBService.Interface).CallMuLuApi(SearchMuLuArgs);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("接口调用出错：" + ex.Message + "\n\n跟踪堆栈开始：：" + ex.StackTrace, IconType.Error);
            }
        }

        private void OnSearchCommand13203(object obj)
        {
            // begndate is nullable. A cleared date stops the query before any service is created.
            if (!Search13203Args.begndate.HasValue)
            {
                ShowErrorMsg("请输入查询日期", IconType.Error);
                return;
            }
            // Rounds the chosen date down to the first of its month before sending, so a date on
            // the 17th of a month is sent as the 1st of that month.
            Search13203Args.begndate = new DateTime(Search13203Args.begndate.Value.Year, Search13203Args.begndate.Value.Month, 1);
            try
            {
                YBService yBService = YBService.New(GzOrgYbPlug.ID, true);
                ((GzOrgYbPlug)yBService.Interface).Call13203(Search13203Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("接口调用出错：" + ex.Message + "\n\n跟踪堆栈开始：：" + ex.StackTrace, IconType.Error);
            }
        }
        #endregion
        /// <summary>
        /// Exports the dg1901 grid of Fragment, using Search1901Args.type as the last argument.
        /// Both Fragment and Init must have been set up before this runs.
        /// </summary>
        private void OnExcelCommand1901(object obj)
        {
            RenneZa.Controls.Excel.ExcelExport.ExportExcel(null, Fragment.dg1901, Search1901Args.type);
        }
    }
}
