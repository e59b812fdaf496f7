/*
 * Backs an admin and tools panel for the medical-insurance plug-in: sign-in and sign-out, reversal
 * of a logged transaction, a free-form service caller, and several lookup queries. A log file read
 * through ReadFileCommand is stored in LogInfo, whose setter parses it into ServiceList. Picking
 * an entry there copies its person, message and transaction identifiers into PSN_NO, OMSGID,
 * OINFNO and INSUPLC_ADMDVS, which the reversal command and the service caller then read. Init
 * must run before the query commands, because it creates the argument objects they pass on. Every
 * service call builds the plug-in through YBService.New with RaldaVioYbPlug.ID, and failures are
 * reported through ShowErrorMsg rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.His.Common;
using System.Windows.Forms;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using System.Linq;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// View model for the panel. Every bindable property stores its value through the base class
    /// GetValue and SetValue calls instead of a backing field. The only plain field is the panel
    /// reference.
    /// </summary>
    public class RaldaVioMgrPanelVM : ModalViewModel
    {
        /// <summary>
        /// Wires each command to its private handler and creates the sub-panel view models. It does
        /// not load lookup data, so Init has to be called separately before the query commands are
        /// used.
        /// </summary>
        public RaldaVioMgrPanelVM()
        {
            Title = "哈尔滨市-东软 职能工具";
            SignInCommand = new ActionCommand(param => OnSignInCommand(param));
            SignOutCommand = new ActionCommand(param => OnSignOutCommand(param));
            ChongZhengCommand = new ActionCommand(param => OnChongZhengCommand(param));
            ReadFileCommand = new ActionCommand(param => OnReadFileCommand(param));
            RequestServiceCommand = new ActionCommand(param => OnRequestServiceCommand(param));
            SearchCommand1901 = new ActionCommand(param => OnSearchCommand1901(param));
            SearchCommand5101 = new ActionCommand(param => OnSearchCommand5101(param));
            SearchCommand5102 = new ActionCommand(param => OnSearchCommand5102(param));
            SearchMuLuCommand = new ActionCommand(param => OnSearchMuLuCommand(param));
            SearchCommand13203 = new ActionCommand(param => OnSearchCommand13203(param));
            // A no-op command: executing it does nothing.
            TestCommand = new ActionCommand(param => { });
            // Each sub-panel view model gets a back-reference to this instance through MgrPanelVm,
            // so they can reach the panel's shared state.
            Mgr2501 = new TransferFilingViewModel { MgrPanelVm = this };
            Mgr4701 = new UploadListViewModel { MgrPanelVm = this };
            Mgr4301 = new MzCaseUploadViewModel { MgrPanelVm = this };
            Mgr3401 = new Mgr3401VM { MgrPanelVm = this };
            Mgr3501 = new LoadDataViewModel { MgrPanelVm = this };
            Mgr3502 = new Mgr3502VM { MgrPanelVm = this };
            Mgr3503 = new DataListViewModel { MgrPanelVm = this };
            Mgr3504 = new Mgr3504VM { MgrPanelVm = this };
            Mgr3505 = new DrugListViewModel { MgrPanelVm = this };
            Mgr3506 = new UploadRecordViewModel { MgrPanelVm = this };
            Mgr4402 = new Mgr4402VM { MgrPanelVm = this };
            Mgr4501 = new Mgr4501VM { MgrPanelVm = this };
            Mgr4502 = new Mgr4502VM { MgrPanelVm = this };
            Mgr2507 = new Mgr2507VM { MgrPanelVm = this };
            Mgr360X = new Mgr360XVM { MgrPanelVm = this };
            Mgr3605 = new Mgr3605VM { MgrPanelVm = this };
            Mgr910X = new Mgr910XVM { MgrPanelVm = this };
            Mgr4104 = new Mgr4104VM { MgrPanelVm = this };
            Mgr3607 = new Mgr3607VM { MgrPanelVm = this };
        }
        /// <summary>
        /// 签到命令
        /// </summary>
        public ICommand SignInCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 签退命令
        /// </summary>
        public ICommand SignOutCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 冲正命令
        /// </summary>
        public ICommand ChongZhengCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 读取文件命令
        /// </summary>
        public ICommand ReadFileCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 搜索状态分类
        /// </summary>
        public ICommand SearchCommand1901
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 搜索人员类别
        /// </summary>
        public ICommand SearchCommand5101
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 搜索异地居住地信息
        /// </summary>
        public ICommand SearchCommand5102
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 日志内容
        /// </summary>
        public string LogInfo
        {
            get { return GetString(); }
            // Any assignment, including one from a binding, rebuilds ServiceList from the new text
            // straight away. Setting null or empty gives an empty list.
            set { SetValue(value); BuildServiceList(value); }
        }
        /// <summary>
        /// 服务列表
        /// </summary>
        public List<object> ServiceList
        {
            // Holds ExpandoObject entries built by BuildServiceList, each with PSN_NO, OINFNO,
            // OMSGID, INSUPLC_ADMDVS, Time and Message members.
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Backing field for Fragment. It is the one piece of state kept outside the base class
        /// value store.
        /// </summary>
        private RaldaVioMgrPanel fragment;

        /// <summary>
        /// 选中的服务
        /// </summary>
        public dynamic SelectedService
        {
            get { return GetValue(); }
            set
            {
                // The property name is passed explicitly here, unlike the other setters.
                SetValue(value, nameof(SelectedService));
                // Deselecting (null) leaves the four reversal fields as they were, so a later
                // reversal would still use the last selected entry.
                if (value != null)
                {
                    // Members are read dynamically, so the value must expose all four names, as
                    // the entries built by BuildServiceList do. A missing member throws at
                    // runtime.
                    PSN_NO = value.PSN_NO;
                    OMSGID = value.OMSGID;
                    OINFNO = value.OINFNO;
                    INSUPLC_ADMDVS = value.INSUPLC_ADMDVS;
                }
            }
        }
        /// <summary>
        /// 人员编号
        /// </summary>
        public string PSN_NO
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 原报文ID
        /// </summary>
        public string OMSGID
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 原交易编号
        /// </summary>
        public string OINFNO
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 参保地区划
        /// </summary>
        public string INSUPLC_ADMDVS
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public ICommand TestCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 服务编号
        /// </summary>
        public string INFNO
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 服务名称
        /// </summary>
        public string INFNO_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 统筹区
        /// </summary>
        public string MDTRTAREA_ADMVS
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 输入参数内容
        /// </summary>
        public string INPUT
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 输出参数
        /// </summary>
        public string OUTPUT
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 请求服务命令
        /// </summary>
        public ICommand RequestServiceCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 请求接口对应关系
        /// </summary>
        public List<object> RequestServiceMap
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 选中的请求服务
        /// </summary>
        public dynamic SelectedRequestService
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelectedRequestService));
                // Null-conditional reads mean clearing the selection sets INFNO and INFNO_NAME to
                // null. OnRequestServiceCommand then refuses to call until a service is chosen or
                // typed again.
                INFNO = value?.INFNO;
                INFNO_NAME = value?.INFNO_NAME;
            }
        }
        /// <summary>
        /// 执业人员类别
        /// </summary>
        public Dictionary<string, string> PRAC_PSN_TYPEMap
        {
            // Filled in Init from the plug-in's field lookup for "prac_psn_type". It stays null
            // until Init runs.
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 证件类型
        /// </summary>
        public Dictionary<string, string> PSN_CERT_TYPEMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 目录查询接口对应关系
        /// </summary>
        public Dictionary<string, string> MuLuCallMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询目录命令
        /// </summary>
        public ICommand SearchMuLuCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询1901的参数列表
        /// </summary>
        public Call1901Args Search1901Args
        {
            // Stays null until Init creates it. OnSearchCommand1901 passes whatever is here
            // straight to the plug-in.
            get { return (Call1901Args)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询5101的参数列表
        /// </summary>
        public Call5101Args Search5101Args
        {
            get { return (Call5101Args)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询5102的参数列表
        /// </summary>
        public Call5102Args Search5102Args
        {
            get { return (Call5102Args)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询目录的参数列表
        /// </summary>
        public CallMuLuArgs SearchMuLuArgs
        {
            get { return (CallMuLuArgs)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询13203的参数列表
        /// </summary>
        public Call13203Args Search13203Args
        {
            get { return (Call13203Args)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 查询13203命令
        /// </summary>
        public ICommand SearchCommand13203
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 2501 转院备案
        /// </summary>
        public TransferFilingViewModel Mgr2501
        {
            get { return (TransferFilingViewModel)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 4701 接口
        /// </summary>
        public UploadListViewModel Mgr4701
        {
            get { return (UploadListViewModel)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 3401 接口
        /// </summary>
        public Mgr3401VM Mgr3401
        {
            get { return (Mgr3401VM)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 3501 接口
        /// </summary>
        public LoadDataViewModel Mgr3501
        {
            get { return (LoadDataViewModel)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 3502 接口
        /// </summary>
        public Mgr3502VM Mgr3502
        {
            get { return (Mgr3502VM)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 3503 接口
        /// </summary>
        public DataListViewModel Mgr3503
        {
            get { return (DataListViewModel)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 3504 接口
        /// </summary>
        public Mgr3504VM Mgr3504
        {
            get { return (Mgr3504VM)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 3505 接口
        /// </summary>
        public DrugListViewModel Mgr3505
        {
            get { return (DrugListViewModel)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 3506 接口
        /// </summary>
        public UploadRecordViewModel Mgr3506
        {
            get { return (UploadRecordViewModel)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 4301 接口
        /// </summary>
        public MzCaseUploadViewModel Mgr4301
        {
            get { return (MzCaseUploadViewModel)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 4402 接口
        /// </summary>
        public Mgr4402VM Mgr4402
        {
            get { return (Mgr4402VM)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 4501 接口
        /// </summary>
        public Mgr4501VM Mgr4501
        {
            get { return (Mgr4501VM)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 4502 接口
        /// </summary>
        public Mgr4502VM Mgr4502
        {
            get { return (Mgr4502VM)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 2507 接口
        /// </summary>
        public Mgr2507VM Mgr2507
        {
            get { return (Mgr2507VM)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 360X 接口
        /// </summary>
        public Mgr360XVM Mgr360X
        {
            get { return (Mgr360XVM)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 3605 接口
        /// </summary>
        public Mgr3605VM Mgr3605
        {
            get { return (Mgr3605VM)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 910X 接口
        /// </summary>
        public Mgr910XVM Mgr910X
        {
            get { return (Mgr910XVM)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 4104 接口
        /// </summary>
        public Mgr4104VM Mgr4104
        {
            get { return (Mgr4104VM)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 3607 接口
        /// </summary>
        public Mgr3607VM Mgr3607
        {
            get { return (Mgr3607VM)GetValue(); }
            set { SetValue(value); }
        }

        public RaldaVioMgrPanel Fragment
        {
            get
            {
                return fragment;
            }

            // The setter is internal, so only code in this assembly can attach the panel.
            internal set
            {
                fragment = value;
            }
        }

        /// <summary>
        /// Loads the selectable services, the two code maps from the plug-in and the catalog-query
        /// map. It also creates fresh argument objects for every query, so calling it again resets
        /// any entered search conditions.
        /// </summary>
        public void Init()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, which would stop Init
            // before any map is assigned. Each service code here must stay unique.
            var list = new Dictionary<string, string>();
            list.Add("1310", "门诊基本信息查询");
            list.Add("1390", "异地就医版-住院基本信息查询");
            list.Add("1319", "获取科室部门");
            list.Add("1331", "获取班次");
            list.Add("1499", "门诊登记");
            list.Add("1502", "门诊收费结算");
            list.Add("1505", "门诊撤销");
            list.Add("1522", "门诊确认对象信息接口");
            list.Add("1524", "定点医疗机构使用门诊处方接口");
            list.Add("1355", "处方状态查询");
            list.Add("2510", "门特待遇审核确认");
            list.Add("2512", "医生备案信息同步");
            list.Add("2395", "门诊特殊慢性病待遇认定人员信息-多病种");
            list.Add("3532", "住院费用明细录入");
            list.Add("3533", "住院费用明细查询");
            list.Add("3535", "住院费用明细批量申请");
            list.Add("4002", "住院预结算");
            list.Add("3512", "住院登记状态更新接口");
            list.Add("3501", "上传信息");
            list.Add("3502", "获取住院人员");
            list.Add("2501", "人员技师信息");
            list.Add("3401", "病种或病床病区基数结余查询");
            list.Add("3405", "医疗机构授信额度查询");
            list.Add("3503", "日志表查询接口");
            list.Add("3504", "疾病名称查询接口");
            list.Add("3505", "手术档案信息查询接口");
            list.Add("3506", "日志表返回接口");
            list.Add("4301", "住院疾病查询接口");
            list.Add("4401", "转诊列表查询");
            list.Add("4402", "转诊预约记录录入");
            list.Add("4501", "个人结算请求");
            list.Add("4502", "住院登记信息上传");
            list.Add("2507", "1+X证书转录");
            list.Add("3605", "使用药品目录查询接口");
            list.Add("4104", "门诊登记信息上传（普通门诊）");
            list.Add("3607", "使用药品目录查询接口");
            // Each pair becomes an ExpandoObject with INFNO and INFNO_NAME members. Those are the
            // names the SelectedRequestService setter reads dynamically.
            var services = new List<object>();
            foreach (var item in list)
            {
                dynamic kvp = new ExpandoObject();
                kvp.INFNO = item.Key;
                kvp.INFNO_NAME = item.Value;
                services.Add(kvp);
            }
            // Assigned only after the whole list is built, so bindings see a single complete
            // change.
            this.RequestServiceMap = services;
            // Both maps come from RaldaVioYbPlug.GetMapByField, keyed by the field names given
            // here.
            this.PRAC_PSN_TYPEMap = RaldaVioYbPlug.GetMapByField("prac_psn_type");
            this.PSN_CERT_TYPEMap = RaldaVioYbPlug.GetMapByField("psn_cert_type");
            // Keys are catalog service codes and values are their display names.
            // SearchMuLuArgs.MuLuApi below starts at "1901", the first key.
            this.MuLuCallMap = new Dictionary<string, string>
            {
                { "1901", "查询状态分类接口前条件"},
                { "5101", "查询人员类别" },
                { "5102", "异地居住地查询" },
                { "5104", "查询医药机构药品目录下载标志" },
                { "5105", "查询中药诊疗项目" },
                { "5106", "查询自制剂方" }
            };
            Search1901Args = new Call1901Args();
            Search5101Args = new Call5101Args();
            Search5102Args = new Call5102Args();
            SearchMuLuArgs = new CallMuLuArgs();
            SearchMuLuArgs.MuLuApi = "1901";
            Search13203Args = new Call13203Args();
            // The default start date is the first day of the current month, taken from the local
            // clock at the moment Init runs.
            Search13203Args.begndate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        }

        /// <summary>
        /// 执行设备签退
        /// </summary>
        /// <param name="obj"></param>
        private void OnSignOutCommand(object obj)
        {
            // The sign-out call is given null as its argument. Any exception it throws is caught
            // and shown with its message, not rethrown.
            try
            {
                //执行操作
                YBService.New(RaldaVioYbPlug.ID, true).Interface.SignOut(null);
                //输出结果
                WdWinUtils.Alert("执行成功", "提示");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("执行失败:" + ex.Message);
            }
        }
        /// <summary>
        /// 执行设备签到
        /// </summary>
        /// <param name="obj"></param>
        private void OnSignInCommand(object obj)
        {
            // The sign-in call's return value is concatenated into the success text, so whatever
            // it returns is shown to the user as is.
            try
            {
                //执行操作
                var ret = YBService.New(RaldaVioYbPlug.ID, true).Interface.SignIn();
                //输出结果
                WdWinUtils.Alert("执行成功 " + ret, "提示");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("执行失败:" + ex.Message);
            }
        }
        /// <summary>
        /// 执行医保冲正
        /// </summary>
        /// <param name="obj"></param>
        private void OnChongZhengCommand(object obj)
        {
            try
            {
                // These three fields are required, while INSUPLC_ADMDVS may be empty and is still
                // sent. All four are normally filled by choosing an entry in ServiceList.
                if (string.IsNullOrEmpty(PSN_NO) || string.IsNullOrEmpty(OMSGID) || string.IsNullOrEmpty(OINFNO))
                {
                    ShowErrorMsg("请先选择冲正的医保日志");
                    return;
                }
                //执行操作
                var param = new Dictionary<string, object>();
                // Keys are lower-case field names, which is how the reversal call receives them.
                param["psn_no"] = PSN_NO;
                param["omsgid"] = OMSGID;
                param["oinfno"] = OINFNO;
                param["insuplc_admdvs"] = INSUPLC_ADMDVS;
                // A new service instance is created per command. Nothing is cached between
                // reversals.
                YBService.New(RaldaVioYbPlug.ID, true).Interface.Reversal(param);
                //输出结果
                WdWinUtils.Alert("执行成功", "提示");
            }
            catch (Exception ex)
            {
                //冲正异常
                ShowErrorMsg("执行失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="obj"></param>
        private void OnReadFileCommand(object obj)
        {
            // A Windows Forms dialog is used, chosen by the OpenFileDialog alias at the top of the
            // file. Cancelling leaves LogInfo and ServiceList unchanged.
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(dialog.FileName))
                {
                    // Log files are read as GB2312. A file in another encoding will garble the
                    // Chinese markers, and no line will match. A read or parse error is shown as a message.
                    try
                    {
                        // Assigning LogInfo triggers BuildServiceList inside this try. Parse
                        // errors in the log, such as bad JSON or an unparseable updt_time, are
                        // therefore caught here and shown as a failure message.
                        LogInfo = File.ReadAllText(dialog.FileName, Encoding.GetEncoding("GB2312"));
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg("执行失败:" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 构造服务列表
        /// </summary>
        /// <param name="log"></param>
        private void BuildServiceList(string log)
        {
            // An empty or null log still replaces ServiceList, so a previous list never lingers
            // after clearing.
            if (string.IsNullOrEmpty(log))
            {
                this.ServiceList = new List<object>();
                return;
            }
            var list = new List<object>();
            // Splitting only on '\n' keeps a trailing '\r' on Windows-style lines. The checks
            // below use StartsWith, so the marker matches still work.
            var arry = log.Split('\n');
            // currItem is the entry that later response lines update. currInfno is the identifier
            // taken from the most recent marker line, and it stays in effect until the next
            // marker.
            dynamic currItem = null;
            string currInfno = "";
            foreach (var item in arry)
            {
                // The marker is nine characters, but extraction starts at idx + 10, so one
                // character after it is skipped. For example, "--交易id---:AB12------" yields
                // "AB12".
                if (item.StartsWith("--交易id---"))
                {
                    var searchText = "--交易id---";
                    var idx = item.IndexOf(searchText);
                    if (idx > -1)
                    {
                        // The search for the closing "------" starts after the skipped character.
                        // If no closing run exists, idx2 is -1, Substring throws, and the whole
                        // rebuild stops with that exception.
                        var idx2 = item.IndexOf("------", idx + 10);
                        currInfno = item.Substring(idx + 10, idx2 - idx - 10);
                    }
                    else
                    {
                        currInfno = "";
                    }
                    // A marker line is never also treated as a request or response.
                    continue;
                }
                // Requests are only taken once a marker has set a non-empty identifier. Replace
                // removes every occurrence of the request tag, not just the leading one.
                if (!string.IsNullOrEmpty(currInfno) && item.StartsWith("【request】"))
                {
                    var json = JsonConvert.DeserializeObject<JObject>(item.Replace("【request】", ""));
                    // jycs is read as a string. It becomes the entry's OINFNO, the original
                    // transaction code used by the reversal.
                    var jycs = json.Value<string>("jycs");
                    // The list is wrapped in commas, so jycs "1" to "4" each match whole. A missing
                    // jycs becomes ",,", which does not match. Anything rejected clears currItem, so
                    // its response cannot be pinned onto an earlier entry.
                    if (!",1,2,3,4,".Contains("," + jycs + ","))
                    {
                        currItem = null;
                        continue;
                    }
                    // The identifier from the marker becomes PSN_NO. The request's jycs, omsgid
                    // and insuplc_admdvs become the other three fields that selecting the entry
                    // copies into the panel.
                    dynamic kvp = new ExpandoObject();
                    kvp.PSN_NO = currInfno;
                    kvp.OINFNO = jycs;
                    kvp.OMSGID = json.Value<string>("omsgid");
                    kvp.INSUPLC_ADMDVS = json.Value<string>("insuplc_admdvs");
                    // updt_time must be present and parseable by DateTime.Parse under the current
                    // culture. Otherwise the exception ends the rebuild and no new list is
                    // assigned.
                    kvp.Time = DateTime.Parse(json.Value<string>("updt_time"));
                    // Every entry starts with this message. It changes only if a later response
                    // line carries errcode "0" or "1".
                    kvp.Message = "撤销";
                    list.Add(kvp);
                    // Remembering the entry lets the following response line update its Message.
                    currItem = kvp;
                }
                else if (currItem != null && item.StartsWith("【response】"))
                {
                    // Responses are read only while a request entry is current. currItem is not
                    // cleared after a response, so a second response line before the next request
                    // overwrites the message again.
                    var json = JsonConvert.DeserializeObject<JObject>(item.Replace("【response】", ""));
                    var errcode = json.Value<string>("errcode");
                    // Only errcodes "0" and "1" change the message. Any other code, or a missing
                    // one, leaves the previous text in place.
                    if ("0".Equals(errcode))
                    {
                        currItem.Message = "成功！";
                    }
                    else if ("1".Equals(errcode))
                    {
                        // For errcode "1" the response's errmsg is appended to the prompt prefix.
                        // A missing errmsg leaves just the prefix.
                        currItem.Message = "提示：" + json.Value<string>("errmsg");
                    }
                }
            }
            // Entries are ordered newest first by their updt_time. A copy of the sorted sequence
            // is assigned, so later changes to the local list cannot affect the bound list.
            this.ServiceList = new List<object>(list.OrderByDescending(s => ((dynamic)s).Time));
        }

        /// <summary>
        /// 请求服务
        /// </summary>
        /// <param name="obj"></param>
        private void OnRequestServiceCommand(object obj)
        {
            // INFNO can be filled from SelectedRequestService or typed directly. INFNO_NAME is
            // passed along as is and may be null.
            if (string.IsNullOrEmpty(INFNO))
            {
                ShowErrorMsg("请求服务编号不能为空");
                return;
            }
            // INPUT must be a JSON object, because it is deserialized into a string-keyed
            // dictionary below. Malformed JSON throws inside the try and lands in OUTPUT.
            if (string.IsNullOrEmpty(INPUT))
            {
                ShowErrorMsg("输入报文不能为空");
                return;
            }
            try
            {
                // Unlike the query commands, this path uses the plug-in's Context and the static
                // CallService instead of casting Interface.
                var ybPlugin = YBService.New(RaldaVioYbPlug.ID, true);
                string outstr = "";
                // The result text comes back through the ref argument. INSUPLC_ADMDVS here is
                // whatever the last selected log entry set, or null if none was chosen.
                RaldaVioYbPlug.CallService(ybPlugin.Context, INFNO, INFNO_NAME, JsonConvert.DeserializeObject<Dictionary<string, object>>(INPUT), ref outstr, INSUPLC_ADMDVS, false);
                // OUTPUT is replaced only after CallService returns without throwing. On failure
                // it holds the error text instead.
                OUTPUT = outstr;
            }
            catch (Exception ex)
            {
                // The same message and stack trace are shown as an alert, written to OUTPUT and
                // passed to ShowErrorMsg, so the user sees the error in several places.
                WdWinUtils.Alert("服务请求异常：" + ex.Message + "\r\n" + ex.StackTrace, "提示");
                OUTPUT = "服务请求异常：" + ex.Message + "\r\n" + ex.StackTrace;
                ShowErrorMsg("服务请求异常：" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 执行查询1901
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearchCommand1901(object obj)
        {
            try
            {
                // Throws InvalidCastException, caught below, if the service's interface is not a
                // RaldaVioYbPlug.
                var ybPlugin = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                // Search1901Args is null until Init runs, and it is passed on without a check.
                ybPlugin.Call1901(Search1901Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务请求异常：" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 执行查询5101
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearchCommand5101(object obj)
        {
            try
            {
                // This follows the same cast-then-call pattern as the 1901 query. A failed cast or
                // a null argument object both end up in the catch below.
                var ybPlugin = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                ybPlugin.Call5101(Search5101Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务请求异常：" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 执行查询5102
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearchCommand5102(object obj)
        {
            try
            {
                var ybPlugin = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                ybPlugin.Call5102(Search5102Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务请求异常：" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        ///  查询目录
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearchMuLuCommand(object obj)
        {
            // This check sits outside the try, so it needs SearchMuLuArgs to exist, which Init
            // provides. The catalog code is the only condition checked before the call.
            if (string.IsNullOrEmpty(SearchMuLuArgs.med_list_codg))
            {
                ShowErrorMsg("查询条件不能为空");
                return;
            }
            try
            {
                var ybPlugin = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                // SearchMuLuArgs.MuLuApi, which starts as "1901" in Init, travels inside the
                // argument object to CallMuLuApi.
                ybPlugin.CallMuLuApi(SearchMuLuArgs);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务请求异常：" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        private void OnSearchCommand13203(object obj)
        {
            // begndate is nullable and is the only condition checked here. Like the catalog check,
            // it runs before the try and relies on Init having created Search13203Args.
            if (!Search13203Args.begndate.HasValue)
            {
                ShowErrorMsg("开始日期不能为空");
                return;
            }
            // The start date is snapped to day 1 of its month and year before the call, so day 17
            // becomes day 1 of the same month. The change is written back and is visible in the
            // bound argument object.
            Search13203Args.begndate = new DateTime(Search13203Args.begndate.Value.Year, Search13203Args.begndate.Value.Month, 1);
            try
            {
                var ybPlugin = (RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface;
                // Search13203Args is passed as is after normalisation. Any exception from the cast
                // or the call is shown through ShowErrorMsg.
                ybPlugin.Call13203(Search13203Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务请求异常：" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
