using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.His.ZhuYuan.Model;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class RuChuZhuanKeMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Set once by Init and never cleared. Until it is set, changing BedFilter does not reload,
        /// because BedList is still null and LoadData would fail on BedList.Clear().
        /// </summary>
        private bool isInited;
        private RuChuZhuanKeMgrFragment _fragment;
        /// <summary>
        /// Static, so it is shared by every instance. Each instance's Init replaces it with a new
        /// CostDomain.
        /// </summary>
        public static CostDomain Domain;
        private YBContextVM YBPanelVM;
        /// <summary>
        /// Mirrors KeShiId as a static value: 0 becomes null, so "no department" is kept as null
        /// rather than 0.
        /// </summary>
        private static long? deptId;

        /// <summary>
        /// Keys are the BedFilter values passed to LoadBedPatient: -1 all, 1 beds with a patient, 0
        /// empty beds.
        /// </summary>
        public Dictionary<int, string> BedMap
        {
            get { return (Dictionary<int, string>)GetValue("BedMap"); }
            set { SetValue(value, "BedMap"); }
        }

        public int BedFilter
        {
            get { return GetInt("BedFilter"); }
            set
            {
                // The constructor sets -1 before Init, so that first assignment loads nothing.
                // Later changes reload all three lists.
                SetValue(value, "BedFilter");
                if (isInited)
                    LoadData();
            }
        }

        public List<BedPatientModel> BedList
        {
            get
            {
                return (List<BedPatientModel>)GetValue("BedList");
            }
            set { SetValue(value, "BedList"); }
        }

        public List<ZyRegisterInfo> WaitingPatientList
        {
            get { return (List<ZyRegisterInfo>)GetValue("WaitingPatientList"); }
            set { SetValue(value, "WaitingPatientList"); }
        }

        public List<ZyRegisterInfo> ApplyChuYuanPatientList
        {
            get
            {
                return (List<ZyRegisterInfo>)GetValue("ApplyChuYuanPatientList");
            }
            set { SetValue(value, "ApplyChuYuanPatientList"); }
        }

        public string KeShiParams
        {
            get { return GetString("KeShiParams"); }
            set { SetValue(value, "KeShiParams"); }
        }

        public string KeShi
        {
            get { return GetString("KeShi"); }
            set { SetValue(value, "KeShi"); }
        }

        public long KeShiId
        {
            get { return GetLong("KeShiId"); }
            set
            {
                SetValue(value, "KeShiId");
                // Doctor lookups are scoped by department, so the department id is also written
                // into DoctorParams as text, for example 12 becomes "12".
                DoctorParams = value.ToString();
                deptId = value == 0 ? null : value;
            }
        }

        public string DoctorParams
        {
            get { return GetString("DoctorParams"); }
            set { SetValue(value, "DoctorParams"); }
        }

        public string Doctor
        {
            get { return GetString("Doctor"); }
            set { SetValue(value, "Doctor"); }
        }

        public string DoctorId
        {
            get { return GetString("DoctorId"); }
            set { SetValue(value, "DoctorId"); }
        }

        public string PatientNameKey
        {
            get { return GetString("PatientNameKey"); }
            set { SetValue(value, "PatientNameKey"); }
        }

        public string WaitPatientKey
        {
            get { return GetString("WaitPatientKey"); }
            set { SetValue(value, "WaitPatientKey"); }
        }

        public ZyRegisterInfo SelectedWaitingPatient
        {
            get { return (ZyRegisterInfo)GetValue("SelectedWaitingPatient"); }
            set { SetValue(value, "SelectedWaitingPatient"); }
        }

        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue("SearchCommand");
            }
            set { SetValue(value, "SearchCommand"); }
        }

        public ICommand CommandGzHealthCodeVerify
        {
            get
            {
                return (ICommand)GetValue("CommandGzHealthCodeVerify");
            }
            set { SetValue(value, "CommandGzHealthCodeVerify"); }
        }

        public ICommand RuKeCommand
        {
            get { return (ICommand)GetValue("RuKeCommand"); }
            set { SetValue(value, "RuKeCommand"); }
        }

        public ICommand FenChuangCommand
        {
            get
            {
                return (ICommand)GetValue("FenChuangCommand");
            }
            set { SetValue(value, "FenChuangCommand"); }
        }

        public ICommand UndoChuYuanCommand
        {
            get
            {
                return (ICommand)GetValue("UndoChuYuanCommand");
            }
            set { SetValue(value, "UndoChuYuanCommand"); }
        }

        public ICommand ZhuanKeCommand
        {
            get
            {
                return (ICommand)GetValue("ZhuanKeCommand");
            }
            set { SetValue(value, "ZhuanKeCommand"); }
        }

        public ICommand EditCommand
        {
            get
            {
                return (ICommand)GetValue("EditCommand");
            }
            set { SetValue(value, "EditCommand"); }
        }

        public ICommand ZhuZhenConfirmCommand
        {
            get
            {
                return (ICommand)GetValue("ZhuZhenConfirmCommand");
            }
            set { SetValue(value, "ZhuZhenConfirmCommand"); }
        }

        public ICommand JieSuanAuditCommand
        {
            get
            {
                return (ICommand)GetValue("JieSuanAuditCommand");
            }
            set { SetValue(value, "JieSuanAuditCommand"); }
        }

        public ICommand TuiHaoCommand
        {
            get
            {
                return (ICommand)GetValue("TuiHaoCommand");
            }
            set { SetValue(value, "TuiHaoCommand"); }
        }

        public ICommand PrintBedCommand
        {
            get { return (ICommand)GetValue("PrintBedCommand"); }
            set { SetValue(value, "PrintBedCommand"); }
        }

        public Dictionary<object, object> RuYuanStatusMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("RuYuanStatusMap");
            }
            set { SetValue(value, "RuYuanStatusMap"); }
        }

        public Dictionary<object, object> SexMap
        {
            get { return (Dictionary<object, object>)GetValue("SexMap"); }
            set { SetValue(value, "SexMap"); }
        }

        public Dictionary<object, object> NurseLevelColorMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("NurseLevelColorMap");
            }
            set { SetValue(value, "NurseLevelColorMap"); }
        }

        public BedPatientModel Bed
        {
            get { return (BedPatientModel)GetValue("Bed"); }
            set { SetValue(value, "Bed"); }
        }

        public ZyRegisterInfo SelectedApplyChuYuanPatient
        {
            get
            {
                return (ZyRegisterInfo)GetValue("SelectedApplyChuYuanPatient");
            }
            set { SetValue(value, "SelectedApplyChuYuanPatient"); }
        }

        public bool IsUseBedMode
        {
            get { return GetBool("IsUseBedMode"); }
            set { SetValue(value, "IsUseBedMode"); }
        }

        public bool IsUseCardMode
        {
            get { return GetBool("IsUseCardMode"); }
            set { SetValue(value, "IsUseCardMode"); }
        }

        public PatientBedSummery Summery
        {
            get { return (PatientBedSummery)GetValue("Summery"); }
            set { SetValue(value, "Summery"); }
        }

        private bool IsShareBedEnable { get; set; }

        public RuChuZhuanKeMgrFragment Fragment
        {
            get { return _fragment; }
            set { _fragment = value; }
        }

        public bool IsTodayRuYuan
        {
            get { return GetBool("IsTodayRuYuan"); }
            set
            {
                SetValue(value, "IsTodayRuYuan");
                // Every assignment runs a search, including the one made by the binding when the
                // screen opens.
                OnSearchCommand(null);
            }
        }

        public ICommand OpenCommand
        {
            get { return (ICommand)GetValue("OpenCommand"); }
            set { SetValue(value, "OpenCommand"); }
        }

        public ICommand RemoveBedCommand
        {
            get { return (ICommand)GetValue("RemoveBedCommand"); }
            set { SetValue(value, "RemoveBedCommand"); }
        }

        public bool IsUseListMode
        {
            get { return GetBool("IsUseListMode"); }
            set { SetValue(value, "IsUseListMode"); }
        }

        public RuChuZhuanKeMgrFragmentVM()
        {
            BedMap = new Dictionary<int, string>()
            {
                { -1 , "全部"},
                { 1 , "已安床"},
                { 0 , "空床"}
            };
            BedFilter = -1;
            WaitPatientKey = "";
            PatientNameKey = "";
            // Card mode is on only when the parameter is exactly "1". Any other value, or none,
            // gives bed mode.
            IsUseCardMode = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100008, "", false));
            // The two modes are kept as opposites. List mode starts off separately.
            IsUseBedMode = !IsUseCardMode;
            IsUseListMode = false;
            Summery = new PatientBedSummery();
            IsShareBedEnable = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100317, "1", "0", false);
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            CommandGzHealthCodeVerify = new ActionCommand(o => MainPage_OnLoaded(o, null), 500);
            RuKeCommand = new ActionCommand(o => RuKeClick(), 2000);
            FenChuangCommand = new ActionCommand(o => FenChuang(), 2000);
            UndoChuYuanCommand = new ActionCommand(o => QuXiaoZhuYuan(), 2000);
            ZhuanKeCommand = new ActionCommand(o => OnBtn_Tongzhi(), 2000);
            EditCommand = new ActionCommand(o => YuRuYuan(), 2000);
            JieSuanAuditCommand = new ActionCommand(o => ChuYuanQueRen(), 2000);
            TuiHaoCommand = new ActionCommand(o => YaoQianClicked(), 2000);
            PrintBedCommand = new ActionCommand(SelectAndPrint, 500);
            ZhuZhenConfirmCommand = new ActionCommand(async o => await OnRuKe(), 500);
            OpenCommand = new ActionCommand(OnOpenCommand, 500);
            RemoveBedCommand = new ActionCommand(o => CancelApplyChuYuan(), 500);
        }
        public async void Init()
        {

            // Repeated calls return at once. The flag is set before any data is loaded, so a
            // second call during loading also returns.
            if (isInited)
                return;
            isInited = true;
            BedList = new List<BedPatientModel>();
            Domain = new CostDomain();
            RuYuanStatusMap = new Dictionary<object, object>();
            SexMap = new Dictionary<object, object>();
            NurseLevelColorMap = new Dictionary<object, object>();
            foreach (var de in HisLocalCacheUtil.LoadBaseDict(BaseDictConstant.Xingbie))
            {
                SexMap.Add(de.Code, de.Name);
            }
            // Another version's dictionary manager (NURSE_LEVEL entries with a colour in ExtData)
            // exists nowhere in the program; the colours are the ones OnLoaded (.4) sets.
#if false
            foreach (var de in HisDictMgr.GetDictEntry("NURSE_LEVEL"))
            {
                // The NURSE_LEVEL dictionary entries must carry a colour in ExtData. A null
                // ExtData throws here.
                NurseLevelColorMap.Add(de.DictKey, Common.Tools.NumberExtension.ParseColor(de.ExtData.ToString()));
            }
#else
            NurseLevelColorMap.Add("1", "white");
            NurseLevelColorMap.Add("2", "orange");
            NurseLevelColorMap.Add("3", "blue");
            NurseLevelColorMap.Add("4", "red");
#endif
            foreach (var de in HisLocalCacheUtil.LoadBaseDict(SysConstant.RuYuanZhuangTai))
            {
                RuYuanStatusMap.Add(de.Code, de.Name);
            }
            // These local status codes are added after the dictionary entries. Add throws if
            // DMRYZT already contains any of the keys 999 to 996. 999 is also the status that
            // LoadData uses for patients waiting for ward admission.
            RuYuanStatusMap.Add(999, "待入院");
            RuYuanStatusMap.Add(998, "待召回");
            RuYuanStatusMap.Add(997, "待登记");
            RuYuanStatusMap.Add(996, "待认领");
            // Runs only on the first Init. After that, BedFilter changes and searches trigger
            // reloads.
            LoadData();
        }
        // A repeat of LoadData(string): RuChuZhuanKeMgrFragmentVM.LoadData.cs holds the fuller copy, which
        // is the one built; this one stays out of the build.
#if RUCHU_LOADDATA_REPEAT
        //加载数据
        private async void LoadData(string patientCode = "")
        {
            #region 待入科登记
            // A KeShiId of 0 means no department filter and is sent as null. A null patientCode is
            // sent as an empty string. The waiting list is filtered by WaitPatientKey and the
            // Doctor text, not by PatientNameKey.
            WaitingPatientList = (await new ZhuYuanService().LoadZyRegisters(patientCode ?? "", WaitPatientKey, Doctor, null, null, KeShiId == 0 ? (long?)null : KeShiId, 999, false)).Data;
            #endregion

            #region 待出院
            // Same query and filters as the waiting list except for the status code, so both lists
            // always match the same department and doctor.
            ApplyChuYuanPatientList = (await new ZhuYuanService().LoadZyRegisters(patientCode ?? "", WaitPatientKey, Doctor, null, null, KeShiId == 0 ? (long?)null : KeShiId, 1035, false)).Data;
            #endregion
            #region 占床病人
            // Clears the existing list first, then refills it in either card or bed mode.
            BedList.Clear();
            #region 加载床位和病人列表
            if (IsUseCardMode || IsUseBedMode)
            {
                // Bed data is filtered only by BedFilter and PatientNameKey. The department and
                // doctor do not affect it.
                var result = await new ZhuYuanService().LoadBedPatient(BedFilter, PatientNameKey);
                BedList = result.Data;
            }
            #endregion
            #endregion 占床病人
        }
#endif
    }
}
