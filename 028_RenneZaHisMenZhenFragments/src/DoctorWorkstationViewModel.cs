using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Emr.View;
using RenneZa.Controls;
using RenneZa.DocView.Fragments;
using RenneZa.Calling.Core.Display;
using RenneZa.Calling.Core.Model;
using RenneZa.Calling.Core.Manage;

using RenneZa.Api.V2;
using RenneZa.His.MenZhen.Fragments;
using RenneZa.His.YiBao;
using Newtonsoft.Json;
using RenneZa.Admin;
using RenneZa.His.Common.Fragments.Surgery;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<Object>
    {
        #region 病历相关
#if false // another version of MzDocView: .14's copy (backing field asy) is built
        internal EditPatientDocFgm MzDocView { get; set; }
#endif
        #endregion 病历相关

        #region 医嘱医技相关
        public ICommand InsertYiZhuCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand SelectAllCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand InvertSelectCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CancelSelectAllCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand RefreshYiZhuCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }


        public ICommand RefreshYiJiCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public List<Object> YiZhuList
        {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }
        public Object SelectedYiZhu
        {
            get { return GetValue(); }
            set { SetValue(value, "SelectedYiZhu"); }
        }
        private Dictionary<string, string> asr;
        public Dictionary<string, string> YiJiFormat { get => asr; set => asr = value; }
        private IRemoteInterface ass;
        public IRemoteInterface YiJiRemoteInterface { get => ass; set => ass = value; }
        public ICommand InsertYiJiCommand { get => ast; set => ast = value; }

        /// <summary>
        /// Read through on every access; throws if MzDocView or its ViewModel is null.
        /// </summary>
        public PatientDocumentVM EmrVM => MzDocView.ViewModel.EmrVM;
        #endregion 医嘱医技相关

        private ICommand ast;
        private string[] asu;
        public string[] XiYiFormat { get => asu; set => asu = value; }
        private string[] asv;
        public string[] ZhongYiFormat { get => asv; set => asv = value; }
        private TabItem asw;
        public TabItem alyiji { get => asw; set => asw = value; }
        public readonly string FileName;
        #region 医保病种相关
        private List<RenneZa.His.Common.HisCache.CachedDepartment> _allDeptList;
        #endregion


        private string uploadChk;
        private string rxFixmedinsSign;
        private string rxFileUpld;
        private string rxUndo;
        private string rxChkInfoQuery;
        private string rxSetlInfoQuery;
        private static string appId = "YOUR_APP_ID";
        private static string appSecret = "YOUR_APP_SECRET";
        private static string privateKey = "YOUR_PRIVATE_KEY";
        private static string publicKey = "YOUR_PUBLIC_KEY";
        private static string API_KEY = "YOUR_API_KEY";
        private static string epc_url = "http://203.0.113.10:58082/pc_2006";
        /// <summary>
        /// Built once when the type is first used, so the eight-digit yyyyMMdd suffix keeps that
        /// day's date for the life of the process.
        /// </summary>
        private static readonly string _reptName = string.Format("orl_0001_00001_{0:yyyyMMdd}", DateTime.Now);

        /// <summary>
        /// 医生工作站
        /// </summary>
        private DoctorWorkstationFragment asx;
        /// <summary>
        /// 手术申请界面及其ViewModel
        /// </summary>

        private RenneZa.His.Common.Fragments.Surgery.SurgeryApplyMgrFgm SurgeryApplyControl;

        #region 医保上传病种诊断
        public string Ylzh;
        #endregion
        private bool isLoadZhenShi;
        private bool IsCalledJieZhen = false;
        internal bool showTips;

        private EditPatientDocFgm asy;

        #region 成员变量

        private bool _CanReloadCaseDoc;

        #endregion


        #region 叫诊
        internal List<CallingDisplay> CallingDisplays;
        internal CallingManage CallingDisplayMng;
        CallingItem CurrentPatient;
        #endregion 叫诊

        #region 后诊接诊/开诊
        private List<dynamic> HouZhenDatas;
        #endregion


        #region 病人切换
        int PreMainTabIndex;
        #endregion 病人切换

        #region 医保相关变量

        /// <summary>
        /// Static, so one value is shared by every instance of this view model; null until
        /// assigned.
        /// </summary>
        private static string[] sysParam100272Arr = null;

        #endregion
#if false // another version's InitMzCaseDoc: nothing calls it; it names OnInsertYiJiCommand, OnSelectAllCommand, OnInvertSelectCommand, OnCancelSelectAllCommand, DoctorMenuManager, which no part has
        /// <summary>
        /// Wires the order and lab-order commands, loads the Western and traditional medicine text
        /// templates and the lab format map, then embeds the lab panel with its right-click menu.
        /// </summary>
        private void InitMzCaseDoc() {
            // The commands are created before the menu is built because each MenuItem takes the
            // command value current at its construction; moving this below the menu would bind
            // null commands.
            RefreshYiZhuCommand = new ActionCommand(OnRefreshYiZhuCommand);
            InsertYiZhuCommand = new ActionCommand(OnInsertYiZhuCommand);

            RefreshYiJiCommand = new ActionCommand(OnRefreshYiJiCommand);
            InsertYiJiCommand = new ActionCommand(OnInsertYiJiCommand);
            SelectAllCommand = new ActionCommand(OnSelectAllCommand);
            InvertSelectCommand = new ActionCommand(OnInvertSelectCommand);
            CancelSelectAllCommand = new ActionCommand(OnCancelSelectAllCommand);
            string xiyi = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100134, "");
            // The built-in list is used only when the parameter is missing or empty, never merged
            // with a configured value.
            xiyi = string.IsNullOrEmpty(xiyi) ? "血常规;C反应蛋白;肝功;肾功;总胆固醇;甘油三酯;高密度脂蛋白;低密度脂蛋白;" +
                "空腹血糖;红血球沉降率;肿瘤系列;D-二聚体;心肌系列" : xiyi;
            // Split keeps empty entries, so "a;;b" or a trailing ';' in the configured value
            // yields an empty template string.
            XiYiFormat = xiyi.Split(';');
            string zhongyi = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100135, "");
            zhongyi = string.IsNullOrEmpty(zhongyi) ? "遵循医嘱，规律用药。;保湿修复。;勤清洗，穿纯棉面料衣物。" : zhongyi;
            ZhongYiFormat = zhongyi.Split(';');

            string yiji = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100304, "");
            if (!string.IsNullOrEmpty(yiji))
            {
                // The parameter must be a JSON object of string keys to string values; malformed
                // JSON throws and stops the rest of this setup, including the lab panel.
                YiJiFormat = JsonConvert.DeserializeObject<Dictionary<string, string>>(yiji);
            }
            else
            {
                // YiJiFormat is never left null here, so readers can look up keys without a null
                // check.
                YiJiFormat = new Dictionary<string, string>();
            }

            // The direct cast to Fragment throws if the factory returns an object of another type;
            // only a null result reaches the else path, and then no panel or menu is set up.
            var lis = RenneZa.His.YiJi.Fragments.LIS.LisControl.CreateMzRemoteInterface();
            var iYiji = (Fragment)lis;
            if (iYiji != null)
            {
                var remote = (IRemoteInterface)lis;
                if (remote != null)
                {
                    // YiJiRemoteInterface stays at its earlier value, null at first, whenever this
                    // branch is skipped.
                    YiJiRemoteInterface = remote;
                    // alyiji must already be set before this method runs; a null tab here throws
                    // and leaves the panel without a menu.
                    alyiji.Content = iYiji;

                    ContextMenu ct2jijmt = new ContextMenu();
                    // The CommandParameter tells OnInsertYiJiCommand which kind of order to open;
                    // several menu items share one command.
                    ct2jijmt.Items.Add(new MenuItem { Header = "开普外医技医嘱", Command = InsertYiJiCommand, CommandParameter = DoctorMenuManager.KPSWYJ });
                    ct2jijmt.Items.Add(new MenuItem { Header = "开本院医技医嘱", Command = InsertYiJiCommand, CommandParameter = DoctorMenuManager.KSYWMenu });
                    ct2jijmt.Items.Add(new MenuItem { Header = "开制剂药品", Command = InsertYiJiCommand, CommandParameter = DoctorMenuManager.KZJYP });
                    ct2jijmt.Items.Add(new Separator());
                    ct2jijmt.Items.Add(new MenuItem { Header = "开治疗、措施、处置、轻检医嘱", Command = InsertYiJiCommand, CommandParameter = DoctorMenuManager.QTYJ_2017_09_06 });
                    ct2jijmt.Items.Add(new MenuItem { Header = "开注射医嘱", Command = InsertYiJiCommand, CommandParameter = DoctorMenuManager.KZSYJ });
                    ct2jijmt.Items.Add(new MenuItem { Header = "开护理医嘱", Command = InsertYiJiCommand, CommandParameter = DoctorMenuManager.KHLYJ });
                    ct2jijmt.Items.Add(new MenuItem { Header = "开静脉输液医嘱", Command = InsertYiJiCommand, CommandParameter = DoctorMenuManager.KJMSYYJ });
                    // This item sets no CommandParameter, so its handler receives null.
                    ct2jijmt.Items.Add(new MenuItem { Header = "开输血医嘱", Command = InsertYiJiCommand });
                    ct2jijmt.Items.Add(new Separator());
                    ct2jijmt.Items.Add(new MenuItem { Header = "勾选医嘱", Command = SelectAllCommand, CommandParameter = "" });
                    ct2jijmt.Items.Add(new MenuItem { Header = "反选医嘱", Command = InvertSelectCommand, CommandParameter = "" });
                    ct2jijmt.Items.Add(new MenuItem { Header = "清除勾选", Command = CancelSelectAllCommand, CommandParameter = "" });
                    ct2jijmt.Items.Add(new Separator());
                    ct2jijmt.Items.Add(new MenuItem { Header = "刷新医嘱", Command = RefreshYiJiCommand });
                    ((FrameworkElement)iYiji).ContextMenu = ct2jijmt;
                }
            }
        }
#endif
        #region 医嘱相关
#if false // another version's OnRefreshYiZhuCommand: nothing calls it (its command is made only in InitMzCaseDoc, under #if false); it names LoadYiZhu, which no part has
        /// <summary>
        /// Refreshing reloads the whole order list rather than updating single rows.
        /// </summary>
        private void OnRefreshYiZhuCommand(object obj)
        {
            LoadYiZhu();
        }
#endif
        #endregion
    }
}
