/*
 * Drives a test panel for a medical-insurance plug-in. Its commands run sign-in, sign-out,
 * reversal, a generic call by interface code and several typed queries, each through a service
 * that YBService.New returns for the HuaXinYbPlug ID. A log file read from disk goes into LogInfo,
 * and that property's setter parses the log into ServiceList. Picking an entry in that list fills
 * the reversal fields that the reversal command later sends. Init fills the interface list, the
 * code tables, the catalogue map and the argument objects that the query commands read, so it has
 * to run before those commands are used.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// 医保函数测试面板视图模型
    /// </summary>
    public class HuaXinMgrPanelVM : ModalViewModel
    {
        /// <summary>
        /// 医保函数测试面板
        /// </summary>
        public HuaXinMgrPanel Fragment { get; internal set; }

        /// <summary>
        /// 加载状态管理
        /// </summary>
        public ILoading LoadingEx { get; internal set; }

        /// <summary>
        /// 构造函数
        /// </summary>
		public HuaXinMgrPanelVM() : base()
        {
            // Wires every command to its handler. Handlers take the command parameter but none of
            // them read it.
            Title = "函数测试";
            SignInCommand = new ActionCommand(OnSignInCommand);
            SignOutCommand = new ActionCommand(OnSignOutCommand);
            ChongZhengCommand = new ActionCommand(OnChongZhengCommand);
            ReadFileCommand = new ActionCommand(OnReadFileCommand);

            RequestServiceCommand = new ActionCommand(OnRequestServiceCommand);
            SearchCommand1901 = new ActionCommand(OnSearchCommand1901);
            SearchCommand5101 = new ActionCommand(OnSearchCommand5101);
            SearchCommand5102 = new ActionCommand(OnSearchCommand5102);

            SearchMuLuCommand = new ActionCommand(OnSearchMuLuCommand);
            SearchCommand13203 = new ActionCommand(OnSearchCommand13203);

            // Placeholder command bound to a lambda that does nothing.
            TestCommand = new ActionCommand(o => { });

            // Each child panel view model gets a back-reference to this panel through MgrPanelVm,
            // so all of them share this instance and its state.
            Mgr2501 = new TransferFilingViewModel() { MgrPanelVm = this };
            Mgr4701 = new InsuranceUploadViewModel() { MgrPanelVm = this };
            Mgr4301 = new YiBaoCaseListViewModel() { MgrPanelVm = this };
            Mgr3401 = new DeptUploadListViewModel() { MgrPanelVm = this };
            Mgr3501 = new InsuranceListViewModel() { MgrPanelVm = this };
            Mgr3502 = new StockChangeUploadVM() { MgrPanelVm = this };
            Mgr3503 = new CaiGouUploadListViewModel() { MgrPanelVm = this };
            Mgr3504 = new Mgr3504VM() { MgrPanelVm = this };
            Mgr3505 = new LiaoNingListViewModel() { MgrPanelVm = this };
            Mgr3506 = new Mgr3506VM() { MgrPanelVm = this };
            Mgr4402 = new Mgr4402VM() { MgrPanelVm = this };
            Mgr4501 = new CsvUploadViewModel() { MgrPanelVm = this };
            Mgr4502 = new UploadCheckViewModel() { MgrPanelVm = this };
            Mgr2507 = new Mgr2507VM() { MgrPanelVm = this };
            Mgr360X = new Mgr360ViewModel() { MgrPanelVm = this };
            Mgr3605 = new SettlementListVm() { MgrPanelVm = this };
            Mgr910X = new InsuranceFileVm() { MgrPanelVm = this };
            Mgr4104 = new SettlementSearchVm() { MgrPanelVm = this };
            Mgr3607 = new SettlementQueryViewModel() { MgrPanelVm = this };
        }

        /// <summary>
        /// 注册
        /// </summary>
        public ICommand SignInCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 注销
        /// </summary>
        public ICommand SignOutCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 冲正
        /// </summary>
        public ICommand ChongZhengCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 读取日志文件
        /// </summary>
        public ICommand ReadFileCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询统筹区人员基本信息
        /// </summary>
        public ICommand SearchCommand1901
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 多行业务，如门规， 单病种， 手术操作
        /// </summary>
        public ICommand SearchCommand5101
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单行业务， 如中途， 转院，挂号， 门特，转测， 精神账户
        /// </summary>
        public ICommand SearchCommand5102
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 测试日志
        /// </summary>
        public string LogInfo
        {
            get { return GetString(); }
            set
            {
                // The text is stored first and then parsed, so any assignment, including clearing
                // it to null or empty, replaces ServiceList at once.
                SetValue(value);

                BuildServiceList(value);
            }
        }

        /// <summary>
        /// 服务数据列表
        /// </summary>
        public List<object> ServiceList
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前选中的服务
        /// </summary>
        public dynamic SelectedService
        {
            get { return GetValue(); }
            set
            {
                // Copies the picked log entry's fields into the reversal inputs. Setting null
                // leaves the previous PSN_NO, OMSGID, OINFNO and INSUPLC_ADMDVS unchanged, so
                // stale values stay until they are overwritten.
                SetValue(value, nameof(SelectedService));

                if (value != null)
                {
                    PSN_NO = value.psn_no;
                    OMSGID = value.OMsgId;
                    OINFNO = value.InfNo;
                    INSUPLC_ADMDVS = value.mdtrtarea_admvs;
                }
            }
        }

        /// <summary>
        /// Person field sent by the reversal command. It is filled from a picked log entry or typed
        /// in by hand.
        /// </summary>
        public string PSN_NO
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Message id sent as omsgid in the reversal. It must be non-empty before the reversal
        /// runs.
        /// </summary>
        public string OMSGID
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Interface code sent as oinfno in the reversal. It is also required.
        /// </summary>
        public string OINFNO
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Sent as insuplc_admdvs in the reversal, and it may stay empty.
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
        /// Interface code for the generic request. It is set when an entry of RequestServiceMap is
        /// picked and is required before that request runs.
        /// </summary>
        public string INFNO
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string INFNO_NAME
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Passed unchanged to HuaXinYbPlug.CallService with the generic request.
        /// </summary>
        public string MDTRTAREA_ADMVS
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// JSON object text for the generic request. It must deserialize to a string-keyed
        /// dictionary, otherwise the call fails inside the handler's catch.
        /// </summary>
        public string INPUT
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Receives the raw output of the generic request, or the error text when the call throws.
        /// </summary>
        public string OUTPUT
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 通用业务请求与认证
        /// </summary>
        public ICommand RequestServiceCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 接口清单
        /// </summary>
        public List<object> RequestServiceMap
        {
            // Items are ExpandoObjects with InfCode and InfName, built in Init. The
            // SelectedRequestService setter reads those two members by name.
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 人员类别清单
        /// </summary>
        public Dictionary<string, string> PRAC_PSN_TYPEMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前选中的接口
        /// </summary>
        public dynamic SelectedRequestService
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(SelectedRequestService));

                // Clearing the selection also clears the code and name, so the generic request
                // then stops at its INFNO check.
                INFNO = value != null ? (string)value.InfCode : null;
                INFNO_NAME = value != null ? (string)value.InfName : null;
            }
        }

        /// <summary>
        /// 人员证件类别清单
        /// </summary>
        public Dictionary<string, string> PSN_CERT_TYPEMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 目录查询接口清单
        /// </summary>
        public Dictionary<string, string> MuLuCallMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查询目录库对应信息
        /// </summary>
        public ICommand SearchMuLuCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Argument objects for the typed queries. They stay null until Init creates them, and the
        /// handlers pass them straight to the plug-in.
        /// </summary>
        public Call1901Args Search1901Args
        {
            get { return (Call1901Args)GetValue(); }
            set { SetValue(value); }
        }

        public Call5101Args Search5101Args
        {
            get { return (Call5101Args)GetValue(); }
            set { SetValue(value); }
        }

        public Call5102Args Search5102Args
        {
            get { return (Call5102Args)GetValue(); }
            set { SetValue(value); }
        }

        public CallMuLuArgs SearchMuLuArgs
        {
            get { return (CallMuLuArgs)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 参保人员信息查询
        /// </summary>
        public ICommand SearchCommand13203
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public Call13203Args Search13203Args
        {
            get { return (Call13203Args)GetValue(); }
            set { SetValue(value); }
        }

        public TransferFilingViewModel Mgr2501
        {
            get { return (TransferFilingViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public InsuranceUploadViewModel Mgr4701
        {
            get { return (InsuranceUploadViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public DeptUploadListViewModel Mgr3401
        {
            get { return (DeptUploadListViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public InsuranceListViewModel Mgr3501
        {
            get { return (InsuranceListViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public StockChangeUploadVM Mgr3502
        {
            get { return (StockChangeUploadVM)GetValue(); }
            set { SetValue(value); }
        }

        public CaiGouUploadListViewModel Mgr3503
        {
            get { return (CaiGouUploadListViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public Mgr3504VM Mgr3504
        {
            get { return (Mgr3504VM)GetValue(); }
            set { SetValue(value); }
        }

        public LiaoNingListViewModel Mgr3505
        {
            get { return (LiaoNingListViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public Mgr3506VM Mgr3506
        {
            get { return (Mgr3506VM)GetValue(); }
            set { SetValue(value); }
        }

        public YiBaoCaseListViewModel Mgr4301
        {
            get { return (YiBaoCaseListViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public Mgr4402VM Mgr4402
        {
            get { return (Mgr4402VM)GetValue(); }
            set { SetValue(value); }
        }

        public CsvUploadViewModel Mgr4501
        {
            get { return (CsvUploadViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public UploadCheckViewModel Mgr4502
        {
            get { return (UploadCheckViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public Mgr2507VM Mgr2507
        {
            get { return (Mgr2507VM)GetValue(); }
            set { SetValue(value); }
        }

        public Mgr360ViewModel Mgr360X
        {
            get { return (Mgr360ViewModel)GetValue(); }
            set { SetValue(value); }
        }

        public SettlementListVm Mgr3605
        {
            get { return (SettlementListVm)GetValue(); }
            set { SetValue(value); }
        }

        public InsuranceFileVm Mgr910X
        {
            get { return (InsuranceFileVm)GetValue(); }
            set { SetValue(value); }
        }

        public SettlementSearchVm Mgr4104
        {
            get { return (SettlementSearchVm)GetValue(); }
            set { SetValue(value); }
        }

        public SettlementQueryViewModel Mgr3607
        {
            get { return (SettlementQueryViewModel)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初始化操作
        /// </summary>
		public void Init()
        {
            // Interface codes and display names shown in the request list. A duplicated key would
            // make this initializer throw, so each code may appear only once.
            Dictionary<string, string> requestMap = new Dictionary<string, string>()
            {
                { "1101", "医疗待遇资格登记" },
                { "1201", "工伤待遇资格登记" },
                { "1401", "生育就医登记" },
                { "2101", "门诊就诊信息上传（联网普通门诊、定点药店购药）" },
                { "2201", "门特就诊信息上传" },
                { "2301", "住院诊断信息上传" },
                { "2303", "出院诊断信息更新" },
                { "2401", "中途诊断信息上传" },
                { "2402", "中途诊断信息更新" },
                { "2501", "转入登记" },
                { "2502", "转出登记" },
                { "2601", "住院登记" },
                { "2602", "门诊日间入院登记" },
                { "2603", "住院床位变更" },
                { "2701", "出院信息登记" },
                { "2702", "中途结算信息登记" },
                { "2801", "结算信息上传" },
                { "2901", "结算信息撤销" },
                { "2902", "结算接口授权管理" },
                { "2907", "通知结算审核未通过" },
                { "3001", "手术治疗信息登记" },
                { "3101", "手术治疗信息上传" },
                { "3201", "病理信息上传" },
                { "3301", "医学影像检查收费上传" },
                { "3303", "检验收费上传" },
                { "3305", "入院病房等级上传" },
                { "3306", "特殊药品处方审核" },
                { "3307", "门诊常规治疗项目上传" },
                { "3308", "门诊特殊药品限定支付范围审核" },
                { "3401", "人员调整登记" },
                { "3501", "收费项目登记" },
                { "3502", "收费项目上传" },
                { "3503", "收费项目收回" },
                { "3504", "定点药店药品使用登记" },
                { "3505", "定点药店药品使用上传" },
                { "3506", "定点药店药品使用收回" },
                { "3601", "病危病重信息上传" },
                { "3602", "病危病重记录撤销" },
                { "3603", "约定治疗计划上传" },
                { "3604", "约定治疗计划再次上报" },
                { "3605", "约定治疗计划撤销" },
                { "3606", "中途开具剩余药品凭证确认" },
                { "3607", "中途开具剩余药品凭证撤销" },
                { "4101", "生育津贴登记" },
                { "4102", "生育津贴上传" },
                { "4103", "生育津贴收回" },
                { "4104", "生育津贴明细信息上传" },
                { "4105", "生育津贴明细信息收回" },
                { "4201", "过度性生育登记" },
                { "4301", "PACS 客户端登记" },
                { "4402", "PACS报告单上传" },
                { "4501", "成品制剂明细查询" },
                { "4502", "成品制剂空间锁定" },
                { "4701", "非法代刷卡信息登记" },
                { "4702", "非法代刷卡信息撤销" },
                { "5101", "业务费用申请确认" },
                { "5102", "业务费用汇总信息对比" },
                { "5104", "业务费用明细信息确认" },
                { "5105", "医保业务费用明细信息确认（药品、传染病、单病种）" },
                { "5106", "医保业务费用明细信息确认（检查信息）" },
                { "5107", "医保业务附属信息查询" },
                { "5108", "医保接口授权管理" },
                { "5109", "限额内记账审批确认" },
                { "5110", "协议机构住院结算费用申请" },
                { "7101", "门诊记账信息确认（普通门诊、定点药店）" },
                { "7201", "病种目录对照发布查询" },
                { "7202", "病种诊断对照发布查询" },
                { "7301", "病种配置查询（按医保机构代码）" },
                { "7302", "病种配置查询（按地区编号）" },
                { "7401", "患者复查信息登记" },
                { "7501", "诊断疾病对应医院科室查询" },
                { "910X", "统筹地区医疗机构目录对照下载" },
                { "1802", "取消直接结算配置项信息" },
                { "1901", "查询统筹区人员基本信息" },
                { "13203", "查询参保人员基础信息" },
                { "3105", "科室间手术会诊服务项目信息查询（工伤）" }
            };
            // Wraps each pair in an ExpandoObject so the dynamic SelectedRequestService can read
            // InfCode and InfName from whichever item the user picks.
            var requestServiceMap = new List<object>();
            foreach (var item in requestMap)
            {
                dynamic requestS = new ExpandoObject();
                requestS.InfCode = item.Key;
                requestS.InfName = item.Value;

                requestServiceMap.Add(requestS);
            }

            this.RequestServiceMap = requestServiceMap;

            // 人员类别清单
            PRAC_PSN_TYPEMap = HuaXinYbPlug.GetMapByField("prac_psn_type");

            // 人员证件类别清单
            PSN_CERT_TYPEMap = HuaXinYbPlug.GetMapByField("psn_cert_type");

            // The keys are the values the catalogue query selects between. The default set below
            // must match one of these keys exactly.
            MuLuCallMap = new Dictionary<string, string>()
            {
                { "诊疗项目目录2246", "中药诊疗项目目录" },
                { "医疗服务项目目录2304", "医疗服务项目目录" },
                { "医用耗材目录2308", "医用耗材目录" },
                { "药品目录2316", "药品目录" },
                { "城乡医疗服务项目目录5103", "城乡医疗服务项目目录" },
                { "城乡药品目录5103", "城乡药品目录" }
            };

            // New empty argument objects. Calling Init again resets any values the user has
            // entered.
            Search1901Args = new Call1901Args();
            Search5101Args = new Call5101Args();
            Search5102Args = new Call5102Args();

            SearchMuLuArgs = new CallMuLuArgs();
            // Preselects the first catalogue entry so the catalogue query always has an interface
            // chosen.
            SearchMuLuArgs.MuLuApi = "诊疗项目目录2246";
            Search13203Args = new Call13203Args();
            // The person-info query starts from the first day of the current month.
            Search13203Args.begndate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        }

        private void OnSignOutCommand(object obj)
        {
            try
            {
                // Each handler asks YBService.New for a fresh service and does not keep it between
                // commands.
                var service = YBService.New(HuaXinYbPlug.ID, true);

                // Sign-out is called with a null argument. Any failure is caught and shown as an
                // error message, not an alert.
                service.Interface.SignOut(null);
                WdWinUtils.Alert("医保签退成功", "医保服务");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("医保签退前置操作失败: " + ex.Message, IconType.Error);
            }
        }

        private void OnSignInCommand(object obj)
        {
            try
            {
                // Whatever SignIn returns is shown in an alert with its text joined on.
                var result = YBService.New(HuaXinYbPlug.ID, true).Interface.SignIn();
                WdWinUtils.Alert("签到返回：" + result, "医保服务");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("医保签到前置操作失败: " + ex.Message, IconType.Error);
            }
        }

        private void OnChongZhengCommand(object obj)
        {
            try
            {
                // Stops before calling the service unless the person, message id and interface
                // code are all non-empty. The region code is not checked.
                if (string.IsNullOrEmpty(PSN_NO) || string.IsNullOrEmpty(OMSGID) ||
                    string.IsNullOrEmpty(OINFNO))
                {
                    ShowErrorMsg("请先选择一个交易接口，OMSGID， OINFNO必填", IconType.Error);
                    return;
                }

                // Builds the reversal arguments with lower-case keys from the four fields, which a
                // picked log entry or manual input may have filled.
                var args = new Dictionary<string, object>();
                args["psn_no"] = PSN_NO;
                args["omsgid"] = OMSGID;
                args["oinfno"] = OINFNO;
                args["insuplc_admdvs"] = INSUPLC_ADMDVS;

                // The completion alert appears only if Reversal returns without throwing.
                YBService.New(HuaXinYbPlug.ID, true).Interface.Reversal(args);
                WdWinUtils.Alert("医保冲正完成", "医保服务");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("医保冲正操作失败: " + ex.Message, IconType.Error);
            }
        }

        private void OnReadFileCommand(object obj)
        {
            // A cancelled dialog leaves LogInfo and ServiceList untouched.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    return;
                }

                try
                {
                    // The file is read as GB2312 text. Assigning LogInfo rebuilds ServiceList
                    // straight away through the property setter.
                    LogInfo = File.ReadAllText(openFileDialog.FileName, Encoding.GetEncoding("gb2312"));
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("读取日志失败: " + ex.Message, IconType.Error);
                }
            }
        }

        private void BuildServiceList(string log)
        {
            // Null or empty text gives an empty list, not null, so bindings always get a list.
            if (string.IsNullOrEmpty(log))
            {
                ServiceList = new List<object>();
                return;
            }

            // The text is split on '\n' only, so Windows line endings leave a trailing '\r' on
            // each line. The prefix checks below still match, and the JSON parser treats the '\r'
            // as trailing whitespace.
            string[] vs = log.Split(new char[] { '\n' });

            var serviceList = new List<object>();
            // service is the entry that the next output line updates. infNo holds the text taken
            // from the latest header line and gates whether data lines are used at all.
            dynamic service = null;
            string infNo = "";
            for (int i = 0; i < vs.Length; i++)
            {
                var v = vs[i];
                // Header line. The text between the two markers becomes infNo. If the first marker
                // is missing, infNo is emptied, so the data lines that follow are ignored until a
                // usable header appears.
                if (v.StartsWith("交易服务号: "))
                {
                    int pos = v.IndexOf("交易开始日期时间:");
                    if (pos > -1)
                    {
                        // Searches for the second marker from 10 characters past the first one.
                        // The value starts there and ends where the second marker begins. Example:
                        // if the first marker is at index 20 and the second at 45, the result is
                        // Substring(30, 15).
                        int pos2 = v.IndexOf("生成流水号:", pos + 10);
                        infNo = v.Substring(pos + 10, pos2 - pos - 10);
                    }
                    else
                    {
                        infNo = "";
                    }
                }
                else if (!string.IsNullOrEmpty(infNo) && v.StartsWith("data(业务参数)："))
                {
                    // The data line's JSON follows its prefix. The MSGID field decides whether
                    // this block is kept.
                    var data = JsonConvert.DeserializeObject<JObject>(v.Replace("data(业务参数)：", ""));
                    var MSGID = data.Value<string>("MSGID");
                    // Wrapping both the allowed list and the code in commas forces a whole-code
                    // match. "110" becomes ",110," and is rejected, while "1101" is accepted. A
                    // missing MSGID gives ",," and is rejected as well.
                    if (!",1101,1201,1401,".Contains(string.Format(",{0},", MSGID)))
                    {
                        // A rejected block clears service, so its output line is not applied to an
                        // earlier kept entry.
                        service = null;
                        continue;
                    }

                    service = new ExpandoObject();
                    // psn_no takes the text cut from the header line, not a JSON field. InfNo and
                    // OMsgId both hold the same MSGID value.
                    service.psn_no = infNo;
                    service.InfNo = MSGID;
                    service.OMsgId = data.Value<string>("MSGID");
                    service.mdtrtarea_admvs = data.Value<string>("insuplc_admdvs");
                    // DateTime.Parse is applied to setl_begndate, and the result is used below to
                    // order the list.
                    service.setl_begndate = DateTime.Parse(data.Value<string>("setl_begndate"));
                    // Entries start as successful, and a later output line can downgrade that
                    // status.
                    service.Status = "业务成功";

                    serviceList.Add(service);
                }
                else if (v.StartsWith("output(返回参数)：") && service != null)
                {
                    // Only businessSuccess values "0" and "-1" change the status. Any other value,
                    // or a missing one, keeps "业务成功". A failure status also shows err_msg.
                    var output = JsonConvert.DeserializeObject<JObject>(v.Replace("output(返回参数)：", ""));
                    var businessSuccess = output.Value<string>("businessSuccess");
                    if ("0".Equals(businessSuccess))
                    {
                        service.Status = "!!请注意";
                    }
                    else if ("-1".Equals(businessSuccess))
                    {
                        service.Status = "!!业务失败(" + output.Value<string>("err_msg") + ")";
                    }
                }
            }

            // Newest settlement start first. The lambda casts each item to dynamic because the
            // list holds plain objects.
            ServiceList = new List<object>(serviceList.OrderByDescending(s => ((dynamic)s).setl_begndate));
        }

        private void OnRequestServiceCommand(object obj)
        {
            // Both the interface code and the input text must be present before a service is
            // created.
            if (string.IsNullOrEmpty(INFNO))
            {
                ShowErrorMsg("服务代码INFNO必填", IconType.Error);
                return;
            }

            if (string.IsNullOrEmpty(INPUT))
            {
                ShowErrorMsg("调用参数Input为空", IconType.Error);
                return;
            }

            try
            {
                var service = YBService.New(HuaXinYbPlug.ID, true);

                string output = "";
                // INPUT is parsed to a dictionary in the call itself, so bad JSON is reported by
                // the catch below like any service error. The plug-in writes its result into
                // output through the ref argument.
                HuaXinYbPlug.CallService(service.Context, INFNO, INFNO_NAME, JsonConvert.DeserializeObject<Dictionary<string, object>>(INPUT), ref output, MDTRTAREA_ADMVS, false, "");

                OUTPUT = output;
            }
            catch (Exception ex)
            {
                // The error, with its stack trace, is shown in an alert, copied into OUTPUT and
                // also passed to ShowErrorMsg.
                WdWinUtils.Alert("服务接口调用错误：\n" + ex.Message + "\n" + ex.StackTrace, "医保服务");
                OUTPUT = "服务接口调用错误：\n" + ex.Message + "\n" + ex.StackTrace;
                ShowErrorMsg("服务接口调用错误：\n" + ex.Message + "\n" + ex.StackTrace, IconType.Error);
            }
        }

        private void OnSearchCommand1901(object obj)
        {
            try
            {
                var service = YBService.New(HuaXinYbPlug.ID, true);
                // The typed queries cast the service's interface to HuaXinYbPlug to reach its Call
                // methods. If the cast fails, the exception is caught and shown like any call
                // error.
                var service2 = (HuaXinYbPlug)service.Interface;

                service2.Call1901(Search1901Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务接口调用错误：\n" + ex.Message + "\n" + ex.StackTrace, IconType.Error);
            }
        }

        private void OnSearchCommand5101(object obj)
        {
            try
            {
                var service = YBService.New(HuaXinYbPlug.ID, true);
                var service2 = (HuaXinYbPlug)service.Interface;

                service2.Call5101(Search5101Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务接口调用错误：\n" + ex.Message + "\n" + ex.StackTrace, IconType.Error);
            }
        }

        private void OnSearchCommand5102(object obj)
        {
            try
            {
                var service = YBService.New(HuaXinYbPlug.ID, true);
                var service2 = (HuaXinYbPlug)service.Interface;

                service2.Call5102(Search5102Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务接口调用错误：\n" + ex.Message + "\n" + ex.StackTrace, IconType.Error);
            }
        }

        private void OnSearchMuLuCommand(object obj)
        {
            // Requires the catalogue code before calling. SearchMuLuArgs itself must already
            // exist, which Init takes care of.
            if (string.IsNullOrEmpty(SearchMuLuArgs.med_list_codg))
            {
                ShowErrorMsg("查询编码med_list_codg必填", IconType.Error);
                return;
            }

            try
            {
                var service = YBService.New(HuaXinYbPlug.ID, true);
                var service2 = (HuaXinYbPlug)service.Interface;

                service2.CallMuLuApi(SearchMuLuArgs);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务接口调用错误：\n" + ex.Message + "\n" + ex.StackTrace, IconType.Error);
            }
        }

        private void OnSearchCommand13203(object obj)
        {
            // begndate is nullable here. A null value stops the query with an error message.
            if (Search13203Args.begndate == null)
            {
                ShowErrorMsg("开始时间begndate必填", IconType.Error);
                return;
            }

            // The date is moved to the first of its month before the call. For example, the 17th
            // of a month becomes the 1st of the same month and year. The change is written back
            // into the shared argument object, so the panel shows it too.
            Search13203Args.begndate = new DateTime(Search13203Args.begndate.Value.Year, Search13203Args.begndate.Value.Month, 1);

            try
            {
                var service = YBService.New(HuaXinYbPlug.ID, true);
                var service2 = (HuaXinYbPlug)service.Interface;

                service2.Call13203(Search13203Args);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("服务接口调用错误：\n" + ex.Message + "\n" + ex.StackTrace, IconType.Error);
            }
        }
    }
}
