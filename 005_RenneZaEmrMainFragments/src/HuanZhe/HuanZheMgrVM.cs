using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using RenneZa.Common.Converter;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.Emr.Main.Dao;
using RenneZa.His.Common.Util;
using RenneZa.Common;
using RenneZa.Emr.Main.Model;
using RenneZa.Emr.Models.Model;
using RenneZa.BribeFen;
using Microsoft.Win32;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models;
using RenneZa.His.Models;
using System.Collections;
using System.Linq;
using RenneZa.His.YiBao;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public partial class HuanZheMgrVM : ListViewModel<object>, ILoadNodeDetail
    {
        private static readonly string PATIENT_MGR_LIST_SIZE = "PatientMgrListSize";
        private List<PatientNursingRecConf> NursingRecConfis = null;
        /// <summary>
        /// 病历编辑模式
        /// </summary>
        private BingLiEditMode mode;
        /// <summary>
        /// Emr数据操作
        /// </summary>
        private static EmrDomain domain;
        private string titleFormat = "";
        private string orderBy = "";
        private bool isOrderBy;
        /// <summary>
        /// 是否可刷新
        /// </summary>
        private bool canRefresh = true;
        private string patientCode;
        private ICommand refreshCommand;

        private string _DoctGlKsid;

        /// <summary>
        /// 默认节点
        /// </summary>
        private List<BaseNode> _DefaultNode = new List<BaseNode>();
        private bool needAuth;
        private static string doctGlKsid;
        private static ChildHuLiRange childHuLiRange;
        private HuanZheMgrFragments currentFragment;
        private bool _isYZ;
        private bool _isHS;
        /// <summary>
        /// 记录是否在构造函数执行，防止构造函数执行Color有问题
        /// </summary>
        private bool isInitControl;

        /// <summary>
        /// 向homefragment开放控制病历的方法，解决homefragment类注入问题
        /// </summary>
        public HuanZheMgrOperateEventHandler OperateEvent;

        public HuanZheMgrVM()
        {
            // Page size comes from the PatientMgrListSize setting and defaults to 30 when it is
            // not set.
            PageSize = HisConfiguration.GetIntConfig(PATIENT_MGR_LIST_SIZE, 30);
            Mode = BingLiEditMode.Edit;
            IsShowSearch = false;
            PatientList = new ObservableCollection<BaseNode>();
            TreePatientList = new ObservableCollection<ObservableCollection<BaseNode>>();
            // These setters run their reload logic during construction. Each of the three filter
            // setters below already calls LoadData(0) before Init runs.
            PatientFilterType = PatientType.我的患者;
            SelectedPatientState = PatientState.在院患者;
            SelectedQCFilterMode = QCFilterMode.申请归档;
            SelectDateSpanType = DateSpanType.全部;
            OpenSearchCommand = new ActionCommand(OnChangeCommand, 500, null);
            OperateCommand = new ActionCommand(OnOperateCommand, 500, null);
            RefreshCommand = new ActionCommand(OnRefreshCommand, 500, null);
            CommandPage = new ActionCommand(OnCommandPage, 500, null);
            SortCommand = new ActionCommand(OnSortCommand, 500, null);
            _DefaultNode.Add(new BaseNode { Title = "默认分组(1)", Source = new BitmapImage(new Uri("pack://application:,,,/Resource/Icons/Ytyy_icon-yqh.png")), IconType = "默认分组" });

            ChildHuLiRange = new ChildHuLiRange(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100051));
            SettingCommand = new ActionCommand(OnSettingCommand, 500, null);
        }
        /// <summary>
        /// 当前所有患者信息
        /// </summary>
        public List<PatientModel> PatientModels
        {
            get { return (List<PatientModel>)GetValue("PatientModels"); }
            set { SetValue(value, "PatientModels"); }
        }
        /// <summary>
        /// 患者列表数据
        /// </summary>
        public ObservableCollection<BaseNode> PatientList
        {
            get { return (ObservableCollection<BaseNode>)GetValue("PatientList"); }
            set { SetValue(value, "PatientList"); }
        }
        /// <summary>
        /// 患者列表数据
        /// </summary>
        public ObservableCollection<ObservableCollection<BaseNode>> TreePatientList
        {
            get { return (ObservableCollection<ObservableCollection<BaseNode>>)GetValue("TreePatientList"); }
            set { SetValue(value, "TreePatientList"); }
        }
        /// <summary>
        /// 是否显示查询
        /// </summary>
        public bool IsShowSearch
        {
            get { return (bool)GetValue("IsShowSearch"); }
            set { SetValue(value, "IsShowSearch"); }
        }
        /// <summary>
        /// 筛选类型
        /// </summary>
        public PatientType PatientFilterType
        {
            get { return (PatientType)GetValue("PatientFilterType"); }
            set
            {
                SetValue(value, "PatientFilterType");

                // Changing the ownership filter always reloads from page 0.
                LoadData(0);
            }
        }
        /// <summary>
        /// 患者状态
        /// </summary>
        public PatientState SelectedPatientState
        {
            get { return (PatientState)GetValue("SelectedPatientState"); }
            set
            {
                SetValue(value, "SelectedPatientState");

                // CanRefresh is cleared so the IsOrderBy and SortField setters below neither
                // reload nor call Fragment.ShowSortField. Without this, one state change would
                // load the list twice at PageIndex before the reload at page 0.
                CanRefresh = false;
                // Discharged patients are sorted by discharge time with OrderBy emptied. All other
                // states sort by bed number and set OrderBy to "ORDER BY IN_DATE ASC".
                if (value == PatientState.出院患者)
                {
                    IsOrderBy = false;
                    SortField = "ORDER BY ADOUTTIME ASC ";
                }
                else
                {
                    IsOrderBy = true;
                    SortField = "ORDER BY BED_NO";
                }
                CanRefresh = true;
                // A state change always returns to the first page.
                LoadData(0);
            }
        }
        /// <summary>
        /// 病历编辑模式
        /// </summary>
        public BingLiEditMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }
        /// <summary>
        /// 质控筛选模式
        /// </summary>
        public QCFilterMode SelectedQCFilterMode
        {
            get { return (QCFilterMode)GetValue("SelectedQCFilterMode"); }
            set
            {
                SetValue(value, "SelectedQCFilterMode");
                // Changing the archiving review mode always reloads from page 0.
                LoadData(0);
            }
        }
        /// <summary>
        /// Emr数据操作
        /// </summary>
        public static EmrDomain Domain
        {
            // Static: one value is shared by every instance of this view model.
            get { return domain; }
            set { domain = value; }
        }
        /// <summary>
        /// 记录病区名字，病区床号，病区号，病床号，患者姓名
        /// </summary>
        public string TitleFormat
        {
            get { return titleFormat; }
            set { titleFormat = value; }
        }
        /// <summary>
        /// 今日入院
        /// </summary>
        public bool IsTodayIn
        {
            get { return GetBool("IsTodayIn"); }
            set
            {
                SetValue(value, "IsTodayIn");
                // Unlike the filter setters, this refreshes through the base list command instead
                // of LoadData(0).
                base.OnCommandRefresh(null);
            }
        }
        /// <summary>
        /// 今日出院
        /// </summary>
        public bool IsTodayDischarged
        {
            get { return GetBool("IsTodayDischarged"); }
            set
            {
                SetValue(value, "IsTodayDischarged");
                base.OnCommandRefresh(null);
            }
        }
        /// <summary>
        /// 点击患者列表排序方式
        /// </summary>
        public string SortField
        {
            get { return (string)GetValue("SortField"); }
            set
            {
                SetValue(value, "SortField");
                // A null or empty sort field is stored but triggers no reload. A real change keeps
                // the current PageIndex rather than going back to page 0.
                if (CanRefresh && !string.IsNullOrEmpty(value))
                {
                    // Fragment must already be set whenever a non-empty sort field arrives while
                    // CanRefresh is true.
                    Fragment.ShowSortField(value);
                    LoadData(PageIndex);
                }
            }
        }
        /// <summary>
        /// 最终拼接进数据库查询语句的Order By
        /// </summary>
        public string OrderBy
        {
            get { return orderBy; }
            set { orderBy = value; }
        }
        /// <summary>
        /// 类型的键值MAP
        /// </summary>
        public Dictionary<object, object> SortFieldMap
        {
            get { return (Dictionary<object, object>)GetValue("SortFieldMap"); }
            set { SetValue(value, "SortFieldMap"); }
        }
        /// <summary>
        /// 是否按 OrderBy 排序
        /// </summary>
        public bool IsOrderBy
        {
            get { return GetBool("IsOrderBy"); }
            set
            {
                SetValue(value, "IsOrderBy");
                // Turning this off empties OrderBy. Turning it on always uses ascending admission
                // date, whatever SortField holds.
                OrderBy = value ? "ORDER BY IN_DATE ASC" : "";
                if (CanRefresh)
                {
                    // Reloads at the current page, unless a caller has cleared CanRefresh to batch
                    // its changes.
                    LoadData(PageIndex);
                }
            }
        }
        /// <summary>
        /// 是否可刷新
        /// </summary>
        public bool CanRefresh
        {
            get { return canRefresh; }
            set { canRefresh = value; }
        }
        /// <summary>
        /// 入院日期Begin
        /// </summary>
        public DateTime? BeginTime
        {
            get { return (DateTime?)GetValue("BeginTime"); }
            set { SetValue(value, "BeginTime"); }
        }
        /// <summary>
        /// 入院日期End
        /// </summary>
        public DateTime? EndTime
        {
            get { return (DateTime?)GetValue("EndTime"); }
            set { SetValue(value, "EndTime"); }
        }
        /// <summary>
        /// 选中的日期范围
        /// </summary>
        public DateSpanType SelectDateSpanType
        {
            get { return (DateSpanType)GetValue("SelectDateSpanType"); }
            set
            {
                SetValue(value, "SelectDateSpanType");
                // Only BeginTime and EndTime change here; picking a range does not reload the list
                // by itself.
                switch (value)
                {
                    case DateSpanType.今天:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                        break;
                    case DateSpanType.昨天:
                        BeginTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59"));
                        break;
                    case DateSpanType.本月:
                        // EndTime becomes the first day of next month minus one second, which is
                        // this month's last day at 23:59:59, as in the day and year ranges.
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00"));
                        DateTime t = DateTime.Now.AddMonths(1);
                        t = DateTime.Parse(t.ToString("yyyy-MM-01 00:00:00"));
                        EndTime = t.AddSeconds(-1);
                        break;
                    case DateSpanType.上月:
                        // The "01" format pins the day, so AddMonths clamping a 31st to a shorter
                        // month has no effect on the result.
                        DateTime b = DateTime.Now.AddMonths(-1);
                        BeginTime = DateTime.Parse(b.ToString("yyyy-MM-01 00:00:00"));
                        DateTime e = DateTime.Now;
                        // The first of the current month minus one second is the end of last
                        // month's final day.
                        e = DateTime.Parse(e.ToString("yyyy-MM-01 00:00:00"));
                        EndTime = e.AddSeconds(-1);
                        break;
                    case DateSpanType.本年:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-01-01 00:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-12-31 23:59:59"));
                        break;
                    case DateSpanType.上午:
                        // Morning runs from 08:00:01 to 12:00:00, and afternoon from 12:00:00 to
                        // 17:00:00 on the same day.
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 08:00:01"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 12:00:00"));
                        break;
                    case DateSpanType.下午:
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 12:00:00"));
                        EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 17:00:00"));
                        break;
                    case DateSpanType.晚上:
                        // Evening crosses midnight: 17:00:01 today to 08:00:01 tomorrow.
                        BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 17:00:01"));
                        t = DateTime.Now.AddDays(1);
                        EndTime = DateTime.Parse(t.ToString("yyyy-MM-dd 08:00:01"));
                        break;
                    // Any other span, including 全部, clears both bounds to null.
                    default:
                        BeginTime = null;
                        EndTime = null;
                        break;

                }
            }
        }
        /// <summary>
        /// 记录归档功能，当前查询的关键字
        /// </summary>
        public string Key
        {
            get { return GetString("Key"); }
            set { SetValue(value, "Key"); }
        }
        /// <summary>
        /// 是否显示设置项
        /// </summary>
        public bool IsShowSetting
        {
            get { return GetBool("IsShowSetting"); }
            set { SetValue(value, "IsShowSetting"); }
        }
        /// <summary>
        /// 是否个人模式
        /// </summary>
        public bool IsPatientMode
        {
            get { return GetBool("IsPatientMode"); }
            set { SetValue(value, "IsPatientMode"); }
        }
        public String PatientCode
        {
            get { return patientCode; }
            set { patientCode = value; }
        }
        /// <summary>
        /// 打开搜索框命令
        /// </summary>
        public ICommand OpenSearchCommand
        {
            get { return (ICommand)GetValue("OpenSearchCommand"); }
            set { SetValue(value, "OpenSearchCommand"); }
        }
        /// <summary>
        /// 行操作按钮操作命令
        /// </summary>
        public ICommand OperateCommand
        {
            get { return (ICommand)GetValue("OperateCommand"); }
            set { SetValue(value, "OperateCommand"); }
        }
        /// <summary>
        /// 刷新命令
        /// </summary>
        public ICommand RefreshCommand
        {
            get { return refreshCommand; }
            set { refreshCommand = value; }
        }
        /// <summary>
        /// 操作分页命令
        /// </summary>
        public ICommand CommandPage
        {
            get { return (ICommand)GetValue("CommandPage"); }
            set { SetValue(value, "CommandPage"); }
        }
        /// <summary>
        /// 操作排序命令
        /// </summary>
        public ICommand SortCommand
        {
            get { return (ICommand)GetValue("SortCommand"); }
            set { SetValue(value, "SortCommand"); }
        }
        /// <summary>
        /// 操作设置命令
        /// </summary>
        public ICommand SettingCommand
        {
            get { return (ICommand)GetValue("SettingCommand"); }
            set { SetValue(value, "SettingCommand"); }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            InitTitleConfig();//初始化病区信息显示

            LoadRecConfig();//执行需放在Init前面，初始化病历里权限会用到
            string authCfg = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100313);
            // A missing or empty setting enables all three flags. Otherwise each flag is a plain
            // substring test. For example, "主任,主治" gives IsMyKzr false, IsMyZr true and IsMyZz
            // true.
            if (!string.IsNullOrEmpty(authCfg))
            {
                authCfg += "@";
                IsMyKzr = authCfg.Contains("科主任");
                IsMyZr = authCfg.Contains("主任");
                IsMyZz = authCfg.Contains("主治");
            }
            else
            {
                IsMyKzr = true;
                IsMyZr = true;
                IsMyZz = true;
            }
            // This is set while InitRecConfig may still be waiting on the server, so
            // NursingRecConfis can still be empty at this point.
            Loaded = true;
        }

#if false // repeats loading NursingRecConfis, built once from LoadRecConfig (HuanZheMgrVM.LoadData.cs)
        /// <summary>
        /// 加载节点信息
        /// </summary>
        private async void InitRecConfig()
        {
            // Null when the parameter is absent. Relative entries then become just their trimmed
            // tail, because concatenating with null adds nothing.
            string urlwudiweboffcial = HisParameters.Instance.userInfo.DictInit.ListSysParams
                .Find(e => e.Id == (int)HisSysParam.SYS_GL_100023)?.Value;

            NursingRecConfis = new List<PatientNursingRecConf>();
            // This method is async void, so Init does not wait for it. The list is already
            // assigned (empty) before this await and is filled only after the server replies.
            // Exceptions thrown after the await are raised on the calling synchronization context,
            // not back to Init.
            IEnumerable<string> data = await PatientApis.GetCreateNursingConfList();
            if (data != null)
            {
                // Select is lazy, so this runs only when AddRange enumerates it. Null or empty
                // entries are kept unchanged as a ConfUrl of null or empty.
                var NursingConfisList = data?.Select(e =>
                {
                    if (!string.IsNullOrEmpty(e))
                    {
                        // Entries without "http" are treated as relative: their first 10
                        // characters are dropped and the rest is appended to the base address read
                        // above. For example, a 25-character entry keeps its last 15 characters.
                        // Such an entry must be at least 10 characters long, or Substring throws.
                        if (e.IndexOf("http") == -1)
                            e = urlwudiweboffcial + e.Substring(10, e.Length - 10);
                    }
                    return new PatientNursingRecConf
                    {
                        ConfUrl = e
                    };
                });
                NursingRecConfis.AddRange(NursingConfisList);
            }
        }
#endif
    }
}
