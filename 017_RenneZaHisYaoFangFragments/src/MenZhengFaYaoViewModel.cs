/*
 * View model for an outpatient dispensing page. It lists settled prescriptions from the
 * MenZhen.FaYao service, shows the details and tracing codes of the selected one, and submits
 * dispensing for one row or for the whole list. InitData fills the lookup dictionaries from the
 * local cache, stores the settings the other methods read (YaoFangCode, UseTracingCode,
 * IsLocalPrint), and may start a timer that prints today's prescriptions. Assigning
 * PrescriptionRow or PrescriptionDetailRow runs the matching row-changed command, and the detail,
 * tracing and submit steps check that the loaded details belong to the selected row. FaYaoState
 * switches between the two list modes and, together with UseTracingCode, decides whether tracing
 * codes are loaded and bound. The two print bookkeeping maps are static, so every instance shares
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using Renneza.Service.Client;
using Constant = RenneZa.Common.Constant;
using ModelViewModel = RenneZa.Common.Model.View.ViewModelModule;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// Properties keep their values in the base class's key store through GetValue and SetValue,
    /// and the two row setters write KeyValues directly, so each property here is a typed view over
    /// that store rather than a field.
    /// </summary>
    public class MenZhengFaYaoViewModel : ListViewModel<ExpandoObject>
    {
        public Fragment Fragment { get; internal set; }

        /// <summary>
        /// Created and started by InitData only when auto printing is configured; otherwise it
        /// stays null, so any code that touches it must check for null.
        /// </summary>
        internal DispatcherTimer AutoPrintTimer;

        /// <summary>
        /// Callback raised at the end of a batch submit with the total and success counts; when it
        /// is left null, the batch result is simply not reported.
        /// </summary>
        public Action<Dictionary<string, object>> BatchFaYaoResult;

        /// <summary>
        /// Set once in the constructor: Collapsed when the first two characters of the hospital
        /// code are "21", Visible otherwise.
        /// </summary>
        public Visibility IsLiaoNing
        {
            get
            {
                return (Visibility)GetValue(nameof(IsLiaoNing));
            }
            set
            {
                SetValue(value, nameof(IsLiaoNing));
            }
        }
        /// <summary>
        /// Always the opposite of IsLiaoNing, for the view elements that show the other layout.
        /// </summary>
        public Visibility IsNotLiaoNing
        {
            get
            {
                return (Visibility)GetValue(nameof(IsNotLiaoNing));
            }
            set
            {
                SetValue(value, nameof(IsNotLiaoNing));
            }
        }
        /// <summary>
        /// Built in InitData from the TrueFalse group. Unlike the table maps, its keys are the raw
        /// JiJiaDanWei values rather than strings.
        /// </summary>
        public Dictionary<object, object> TrueFalseMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(TrueFalseMap));
            }
            set
            {
                SetValue(value, nameof(TrueFalseMap));
            }
        }
        public bool BeginDateFocus
        {
            get
            {
                return GetBool(nameof(BeginDateFocus));
            }
            set
            {
                SetValue(value, nameof(BeginDateFocus));
            }
        }
        /// <summary>
        /// Reads true while unset. InitData sets it false for a hospital administrator and shows an
        /// error, but loading still goes on.
        /// </summary>
        public bool IsNotAdmin
        {
            get
            {
                return (bool?)GetValue(nameof(IsNotAdmin)) ?? true;
            }
            set
            {
                SetValue(value, nameof(IsNotAdmin));
            }
        }

        /// <summary>
        /// Reads fall back to the current time until a value is stored. InitData moves it three
        /// days back, and LoadYaoPinDatas widens it to the start of its day.
        /// </summary>
        public DateTime BeginDate
        {
            get
            {
                return GetDateTime(DateTime.Now, nameof(BeginDate));
            }
            set
            {
                SetDateTime(value, nameof(BeginDate));
            }
        }

        /// <summary>
        /// Also defaults to now. LoadYaoPinDatas widens it to the end of its day, so the last day
        /// is included in full.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return GetDateTime(DateTime.Now, nameof(EndDate));
            }
            set
            {
                SetDateTime(value, nameof(EndDate));
            }
        }

        /// <summary>
        /// Pharmacy code to name, from InitData. It holds a blank entry keyed "" only when
        /// SYS_PA_100326 hides the pharmacy choice.
        /// </summary>
        public Dictionary<object, object> YaoFangMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(YaoFangMap));
            }
            set
            {
                SetValue(value, nameof(YaoFangMap));
            }
        }

        /// <summary>
        /// Selected pharmacy code, sent as PharmacyId by the list load, auto print and batch
        /// submit. Auto printing does nothing while it is blank.
        /// </summary>
        public string YaoFangCode
        {
            get
            {
                return GetString(nameof(YaoFangCode));
            }
            set
            {
                SetValue(value, nameof(YaoFangCode));
            }
        }

        /// <summary>
        /// Free-text filter sent only by LoadYaoPinDatas; the auto print query does not include it.
        /// </summary>
        public string SearchKey
        {
            get
            {
                return (string)GetValue(nameof(SearchKey));
            }
            set
            {
                SetValue(value, nameof(SearchKey));
            }
        }

        /// <summary>
        /// Pharmacy lookup taken from YaoKuMap. It is kept apart from YaoFangMap and has none of
        /// its blank entry.
        /// </summary>
        public Dictionary<object, object> YaoFangExtDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(YaoFangExtDatas));
            }
            set
            {
                SetValue(value, nameof(YaoFangExtDatas));
            }
        }
        /// <summary>
        /// Department code to name, built before the blank entry is inserted, so unlike
        /// KaiDanKeShiMap it has no "" key.
        /// </summary>
        public Dictionary<object, object> KaiDanKeShiExtDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(KaiDanKeShiExtDatas));
            }
            set
            {
                SetValue(value, nameof(KaiDanKeShiExtDatas));
            }
        }

        /// <summary>
        /// Department filter choices with a leading blank entry keyed "". KaiDanKeShiCode starts as
        /// "" to match that entry.
        /// </summary>
        public Dictionary<object, object> KaiDanKeShiMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(KaiDanKeShiMap));
            }
            set
            {
                SetValue(value, nameof(KaiDanKeShiMap));
            }
        }

        public string KaiDanKeShiCode
        {
            get
            {
                return GetString(nameof(KaiDanKeShiCode));
            }
            set
            {
                SetValue(value, nameof(KaiDanKeShiCode));
            }
        }

        public Dictionary<object, object> FaYaoRenYuanMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(FaYaoRenYuanMap));
            }
            set
            {
                SetValue(value, nameof(FaYaoRenYuanMap));
            }
        }

        /// <summary>
        /// Sent as FaYaoRenYuanCode by LoadYaoPinDatas. It starts as "" to match the blank entry in
        /// FaYaoRenYuanMap.
        /// </summary>
        public string FaYaoRenYuanCode
        {
            get
            {
                return GetString(nameof(FaYaoRenYuanCode));
            }
            set
            {
                SetValue(value, nameof(FaYaoRenYuanCode));
            }
        }

        public string FaYaoRenYuanName
        {
            get
            {
                return GetString(nameof(FaYaoRenYuanName));
            }
            set
            {
                SetValue(value, nameof(FaYaoRenYuanName));
            }
        }

        /// <summary>
        /// Reads true while unset. Setting it also writes ShowTracingData, whose getter recomputes
        /// from this flag, so that write only refreshes the stored entry. This flag chooses Page
        /// "1" or "3" for the list and 0 or 1 for details, enables the 10-day range check when
        /// false, and gates the health-code lookup.
        /// </summary>
        public bool FaYaoState
        {
            get
            {
                return (bool?)GetValue(nameof(FaYaoState)) ?? true;
            }
            set
            {
                SetValue(value, nameof(FaYaoState));
                ShowTracingData = value;
            }
        }

        /// <summary>
        /// True only when FaYaoState is false and the stored flag is true. While FaYaoState is true
        /// it reads false, whatever was stored.
        /// </summary>
        public bool IsJmyp
        {
            get
            {
                return !FaYaoState && GetBool(nameof(IsJmyp));
            }
            set
            {
                SetValue(value, nameof(IsJmyp));
            }
        }

        public Dictionary<object, object> KaiDanYiShengMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(KaiDanYiShengMap));
            }
            set
            {
                SetValue(value, nameof(KaiDanYiShengMap));
            }
        }

        public Dictionary<object, object> BingRenTypeMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(BingRenTypeMap));
            }
            set
            {
                SetValue(value, nameof(BingRenTypeMap));
            }
        }

        public Dictionary<object, object> JiJiaDanWei
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(JiJiaDanWei));
            }
            set
            {
                SetValue(value, nameof(JiJiaDanWei));
            }
        }

        public Dictionary<object, object> JiXingDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(JiXingDatas));
            }
            set
            {
                SetValue(value, nameof(JiXingDatas));
            }
        }

        public Dictionary<object, object> FeiYongType
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(FeiYongType));
            }
            set
            {
                SetValue(value, nameof(FeiYongType));
            }
        }

        /// <summary>
        /// Replaced by every LoadYaoPinDatas call. Submits remove dispensed rows from this
        /// collection in place.
        /// </summary>
        public ObservableCollection<MzSettlementExt> PrescriptionDatas
        {
            get
            {
                return (ObservableCollection<MzSettlementExt>)GetValue(nameof(PrescriptionDatas));
            }
            set
            {
                SetValue(value, nameof(PrescriptionDatas));
            }
        }

        /// <summary>
        /// Writes the store directly so the setter can compare the old and new values itself. Only
        /// a different, non-null row runs CommandCfRowChanged: selecting the same row again does
        /// nothing, and null raises the change notification but runs no command.
        /// CommandCfRowChanged must be assigned before a row is set, or the Execute call throws.
        /// </summary>
        public MzSettlementExt PrescriptionRow
        {
            get
            {
                return (MzSettlementExt)GetValue(nameof(PrescriptionRow));
            }
            set
            {
                string propertyName = nameof(PrescriptionRow);
                object oldValue = GetValue(propertyName);
                this.KeyValues[propertyName] = value;
                // object.Equals compares references unless MzSettlementExt overrides Equals, so a
                // reloaded row with identical data still counts as a change here.
                if (!object.Equals(oldValue, value))
                {
                    OnPropertyChanged(propertyName);
                    if (value != null)
                    {
                        this.CommandCfRowChanged.Execute(null);
                    }
                }
            }
        }

        public List<MzYaoFangPrescriptionDetail> PrescriptionDetailDatas
        {
            get
            {
                return (List<MzYaoFangPrescriptionDetail>)GetValue(nameof(PrescriptionDetailDatas));
            }
            set
            {
                SetValue(value, nameof(PrescriptionDetailDatas));
            }
        }

        /// <summary>
        /// Same pattern as PrescriptionRow, running CommandDetailRowChanged for each new, non-null
        /// detail row.
        /// </summary>
        public MzYaoFangPrescriptionDetail PrescriptionDetailRow
        {
            get
            {
                return (MzYaoFangPrescriptionDetail)GetValue(nameof(PrescriptionDetailRow));
            }
            set
            {
                string propertyName = nameof(PrescriptionDetailRow);
                object oldValue = GetValue(propertyName);
                this.KeyValues[propertyName] = value;
                if (!object.Equals(oldValue, value))
                {
                    OnPropertyChanged(propertyName);
                    if (value != null)
                    {
                        this.CommandDetailRowChanged.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Tracing codes for the selected detail row. Each load resets it to null first, and a
        /// confirmed rebinding replaces it.
        /// </summary>
        public List<YfTracingCode> YfTracingCodeDatas
        {
            get
            {
                return (List<YfTracingCode>)GetValue(nameof(YfTracingCodeDatas));
            }
            set
            {
                SetValue(value, nameof(YfTracingCodeDatas));
            }
        }

        /// <summary>
        /// Set last in InitData from SYS_PA_100322. It gates the tracing display, the extra text in
        /// the success message and the binding dialog after a single submit.
        /// </summary>
        public bool UseTracingCode
        {
            get
            {
                return GetBool(nameof(UseTracingCode));
            }
            set
            {
                SetValue(value, nameof(UseTracingCode));
            }
        }

        /// <summary>
        /// Computed on every read, so the value passed to the setter is never returned;
        /// FaYaoState's setter writes it so the stored entry changes with the state.
        /// </summary>
        public bool ShowTracingData
        {
            get
            {
                return !FaYaoState && UseTracingCode;
            }
            set
            {
                SetValue(value, nameof(ShowTracingData));
            }
        }

        /// <summary>
        /// Read from local configuration in InitData, defaulting to false. Auto print prints
        /// nothing unless it is true.
        /// </summary>
        public bool IsLocalPrint
        {
            get
            {
                return GetBool(nameof(IsLocalPrint));
            }
            set
            {
                SetValue(value, nameof(IsLocalPrint));
            }
        }

        public Dictionary<object, object> SexMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(SexMap));
            }
            set
            {
                SetValue(value, nameof(SexMap));
            }
        }

        /// <summary>
        /// Keyed by each cache row's Code, with its ContainerNumber as the value.
        /// </summary>
        public Dictionary<object, object> ContainerNumberMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(ContainerNumberMap));
            }
            set
            {
                SetValue(value, nameof(ContainerNumberMap));
            }
        }

        /// <summary>
        /// Drug code to MaterialMode, built from the same drug rows that InitData keeps in
        /// YaoPinDatas.
        /// </summary>
        public Dictionary<object, object> MaterialModes
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(MaterialModes));
            }
            set
            {
                SetValue(value, nameof(MaterialModes));
            }
        }

        /// <summary>
        /// Built from base dictionary YNL, Id to Name, with both boxed to object to fit the
        /// Dictionary&lt;object, object&gt; type.
        /// </summary>
        public Dictionary<object, object> AgeUnitMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(AgeUnitMap));
            }
            set
            {
                SetValue(value, nameof(AgeUnitMap));
            }
        }

        /// <summary>
        /// When non-empty, it makes LoadFaYaoDatas start the submit flow as soon as the details
        /// have loaded.
        /// </summary>
        private string GzHealthPatientCode { get; set; }

        /// <summary>
        /// The command properties are assigned from outside this class. Here only the two
        /// row-changed commands are invoked, and only from the row setters.
        /// </summary>
        public ICommand CommandLoad
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandLoad));
            }
            set
            {
                SetValue(value, nameof(CommandLoad));
            }
        }

        public ICommand CommandPrint
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandPrint));
            }
            set
            {
                SetValue(value, nameof(CommandPrint));
            }
        }

        public ICommand CommandSubmit
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandSubmit));
            }
            set
            {
                SetValue(value, nameof(CommandSubmit));
            }
        }

        public ICommand CommandTracingRebinding
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandTracingRebinding));
            }
            set
            {
                SetValue(value, nameof(CommandTracingRebinding));
            }
        }
        public ICommand CommandTotalSubmit
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandTotalSubmit));
            }
            set
            {
                SetValue(value, nameof(CommandTotalSubmit));
            }
        }
        public ICommand CommandGzHealthCodeVerify
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandGzHealthCodeVerify));
            }
            set
            {
                SetValue(value, nameof(CommandGzHealthCodeVerify));
            }
        }
        public ICommand CommandYbQrCode
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandYbQrCode));
            }
            set
            {
                SetValue(value, nameof(CommandYbQrCode));
            }
        }

        public ICommand CommandCfRowChanged
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandCfRowChanged));
            }
            set
            {
                SetValue(value, nameof(CommandCfRowChanged));
            }
        }

        public ICommand CommandDetailRowChanged
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandDetailRowChanged));
            }
            set
            {
                SetValue(value, nameof(CommandDetailRowChanged));
            }
        }

        /// <summary>
        /// The hospital code must have at least two characters, because Substring(0, 2) throws on a
        /// shorter one.
        /// </summary>
        public MenZhengFaYaoViewModel()
        {
            this.IsLiaoNing = RenneZa.His.Common.His.his.HospitalCode.Substring(0, 2).Equals("21") ? Visibility.Collapsed : Visibility.Visible;
            this.IsNotLiaoNing = !RenneZa.His.Common.His.his.HospitalCode.Substring(0, 2).Equals("21") ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Fills the lookups in a fixed order once the local cache has loaded. The first required
        /// list that comes back null or empty throws, which skips every later lookup and the timer
        /// setup, shows the message as a warning, and still hides the indicator and focuses the
        /// begin date. Because the method is async void, callers cannot await it or see its
        /// exceptions.
        /// </summary>
        public async void InitData()
        {
            try
            {
                // Waits for the cache before any table is read from it.
                await HisLocalCacheUtil.WaitCacheLoaded(this.Loading);

                this.Loading?.Show();

                if (RenneZa.His.Common.His.IsHospitalAdmin)
                {
                    IsNotAdmin = false;
                    ShowErrorMsg("只允许非系统管理员操作", Constant.IconType.Error);
                }

                // A single blank item, with JiJiaDanWei and YaoFang both "", becomes the "" entry
                // in several maps. The same object is inserted into each list.
                dynamic args = new ExpandoObject();
                args.JiJiaDanWei = "";
                args.YaoFang = "";

                List<object> YaoFangMap = HisLocalCacheUtil.YaoFangDatas(true, false);
                if (YaoFangMap == null || YaoFangMap.Count == 0)
                {
                    throw new Exception("取药药房数据获取为空");
                }
                // When SYS_PA_100326 is "1", the blank item leads the pharmacy list and no
                // pharmacy is preselected; otherwise the first cached pharmacy is selected.
                bool hideYaoFang = HisModule.HaveHisParam(this.ModuleId, HisSysParam.SYS_PA_100326, "1", "1", false);
                if (hideYaoFang)
                {
                    YaoFangMap.Insert(0, args);
                }
                // ToDictionary throws on a duplicate key, so two cache rows with the same
                // JiJiaDanWei send InitData to its catch, and the maps after this one stay unset.
                this.YaoFangMap = YaoFangMap.ToDictionary(k => ((dynamic)k).JiJiaDanWei.ToString(), v => ((dynamic)v).YaoFang);
                if (hideYaoFang)
                {
                    YaoFangCode = "";
                }
                else
                {
                    YaoFangCode = ((dynamic)YaoFangMap[0]).JiJiaDanWei.ToString();
                }

                List<object> KaiDanKeShiMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "YaoFang");
                if (KaiDanKeShiMap == null || KaiDanKeShiMap.Count == 0)
                {
                    throw new Exception("开单科室数据获取为空");
                }
                this.KaiDanKeShiExtDatas = KaiDanKeShiMap.ToDictionary(k => ((dynamic)k).JiJiaDanWei.ToString(), v => ((dynamic)v).YaoFang);
                KaiDanKeShiMap.Insert(0, args);
                this.KaiDanKeShiMap = KaiDanKeShiMap.ToDictionary(k => ((dynamic)k).JiJiaDanWei.ToString(), v => ((dynamic)v).YaoFang);

                KaiDanKeShiCode = "";

                List<object> FaYaoRenYuanMap = HisLocalCacheUtil.LoadTableData(RenneZa.His.Common.HisCache.HisLocalCacheUtil.Hospital_User, null, "YaoFang");
                if (FaYaoRenYuanMap == null || FaYaoRenYuanMap.Count == 0)
                {
                    throw new Exception("发药人员数据获取为空");
                }
                FaYaoRenYuanMap.Insert(0, args);
                this.FaYaoRenYuanMap = FaYaoRenYuanMap.ToDictionary(k => ((dynamic)k).JiJiaDanWei.ToString(), v => ((dynamic)v).YaoFang);

                FaYaoRenYuanCode = "";

                List<object> KaiDanYiShengMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info, null, "YaoFang");
                if (KaiDanYiShengMap == null || KaiDanYiShengMap.Count == 0)
                {
                    throw new Exception("开单医生数据获取为空");
                }
                this.KaiDanYiShengMap = KaiDanYiShengMap.ToDictionary(k => ((dynamic)k).JiJiaDanWei.ToString(), v => ((dynamic)v).YaoFang);

                var BingRenTypeMap = HisLocalCacheUtil.LoadGroupData("Fare_Type");
                if (BingRenTypeMap == null || BingRenTypeMap.Count == 0)
                {
                    throw new Exception("病人类别数据获取为空");
                }
                BingRenTypeMap.Insert(0, args);
                this.BingRenTypeMap = BingRenTypeMap.ToDictionary(k => k.JiJiaDanWei.ToString(), v => v.YaoFang);

                List<object> JiJiaDanWei = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit, null, "YaoFang");
                if (JiJiaDanWei == null || JiJiaDanWei.Count == 0)
                {
                    throw new Exception("计价单位数据获取为空");
                }
                this.JiJiaDanWei = JiJiaDanWei.ToDictionary(k => ((dynamic)k).JiJiaDanWei.ToString(), v => ((dynamic)v).YaoFang);

                List<object> FeiYongType = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Fare_Type, null, "YaoFang");
                if (FeiYongType == null || FeiYongType.Count == 0)
                {
                    throw new Exception("费用类型数据获取为空");
                }
                this.FeiYongType = FeiYongType.ToDictionary(k => ((dynamic)k).JiJiaDanWei.ToString(), v => ((dynamic)v).YaoFang);
                // For example, opening the page at 09:30 gives a range starting three days earlier
                // at 09:30. LoadYaoPinDatas then widens both ends to whole days.
                BeginDate = DateTime.Now.AddDays(-3);

                IsLocalPrint = RenneZa.His.Common.Util.HisConfiguration.GetBoolConfig(nameof(IsLocalPrint), false);

                // Auto printing is set up only when SYS_PA_100017 is "3". SYS_PA_100018 gives the
                // interval in seconds: "45" ticks every 45 s, and a blank or non-numeric value
                // falls back to 30 s. A DispatcherTimer raises Tick on the dispatcher of the
                // thread that created it.
                if ("3".Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100017, "", false)))
                {
                    if (!int.TryParse(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100018, "", false), out int sec))
                    {
                        sec = 30;
                    }
                    AutoPrintTimer = new DispatcherTimer();
                    AutoPrintTimer.Tick += AutoPrintPrescription;
                    AutoPrintTimer.Interval = new TimeSpan(0, 0, sec);
                    AutoPrintTimer.Start();
                }

                // The group maps below keep the raw JiJiaDanWei values as keys, without the
                // ToString used for the table maps above.
                var TrueFalseMap = HisLocalCacheUtil.LoadGroupData("TrueFalse");
                this.TrueFalseMap = TrueFalseMap.ToDictionary(k => k.JiJiaDanWei, v => v.YaoFang);

                var SexMap = HisLocalCacheUtil.LoadGroupData("xb");
                this.SexMap = SexMap.ToDictionary(k => k.JiJiaDanWei, v => v.YaoFang);

                var JiXingDatas = HisLocalCacheUtil.LoadGroupData("3");
                this.JiXingDatas = JiXingDatas.ToDictionary(k => k.JiJiaDanWei, v => v.YaoFang);

                this.YaoFangExtDatas = HisLocalCacheUtil.YaoKuMap(true, false, "");

                var ContainerNumberMap = HisLocalCacheUtil.LoadTableData("ContainerNumber", null, "");
                this.ContainerNumberMap = ContainerNumberMap.ToDictionary(k => k.Code, v => v.ContainerNumber);

                var YaoPinDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info, null, "");
                // Kept in the private field and also turned into MaterialModes below.
                this.YaoPinDatas = YaoPinDatas;

                this.MaterialModes = YaoPinDatas.ToDictionary(k => k.YaoPinCode, v => v.MaterialMode);

                this.AgeUnitMap = HisLocalCacheUtil.LoadBaseDict("YNL").ToDictionary(t => (object)t.Id, t => (object)t.Name);

                // Read last, so if an earlier step throws, UseTracingCode keeps its previous
                // value.
                this.UseTracingCode = HisModule.HaveHisParam(this.ModuleId, HisSysParam.SYS_PA_100322, "3", "1", false);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }

            // Placed outside the try, so the indicator is hidden and the focus set whether loading
            // succeeded or not.
            this.Loading?.Hide();
            this.BeginDateFocus = true;
        }

        private List<object> YaoPinDatas;

        /// <summary>
        /// Timer tick handler. It fetches today's prescription page for the selected pharmacy and
        /// department, asks for each prescription's once-codes, prints every code not seen before,
        /// and reports the printed codes to the server, whose reply refills HavePrintCodes. It does
        /// nothing unless local printing is on and a pharmacy is chosen. Ticks are not serialized:
        /// as async void, the next tick can start while this one awaits.
        /// </summary>
        public async void AutoPrintPrescription(object sender, EventArgs e)
        {
            try
            {
                if (IsLocalPrint && !string.IsNullOrWhiteSpace(this.YaoFangCode))
                {
                    var now = DateTime.Now;
                    // The window is always today only, from midnight of now.Date to the end of
                    // today, whatever BeginDate and EndDate hold.
                    var dateTo = DateTimeUtil.DateTimeToEnd(now);
                    List<MzSettlementExt> resultList = null;
                    // Up to three attempts: any exception is swallowed and the next attempt runs,
                    // and break ends the loop on the first success. If all three fail, resultList
                    // stays null and the loop below sees an empty list.
                    for (var i = 0; i < 3; i++)
                    {
                        try
                        {
                            long departmentId = 0;
                            int controlType = SysConstant.ControlKuFangType;
                            // ControlInfo is the user id for control type 1 and the department id
                            // for type 2. It stays 0 for any other type or when IsControlKuFang is
                            // false.
                            if (SysConstant.IsControlKuFang)
                            {
                                if (controlType == 1)
                                {
                                    departmentId = RenneZa.His.Common.His.his.UserId;
                                }
                                else if (controlType == 2)
                                {
                                    departmentId = RenneZa.His.Common.His.his.DepartmentIdInt;
                                }
                            }

                            resultList = await ServiceRequestV2.Get("MenZhen.FaYao.GetPrescriptionPage")
                                .Arg("Page", "1")
                                .Arg("PharmacyId", this.YaoFangCode)
                                .Arg("KaiDanKeShiCode", this.KaiDanKeShiCode)
                                .Arg("StartDate", DateTimeUtil.DateTimeToLongTimeStamp(now.Date).ToString())
                                .Arg("EndDate", DateTimeUtil.DateTimeToLongTimeStamp(dateTo).ToString())
                                .Arg("ControlType", controlType)
                                .Arg("ControlInfo", departmentId)
                                .RequestList<MzSettlementExt>();

                            break;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    List<string> printedCode = new List<string>();
                    foreach (var item in resultList ?? new List<MzSettlementExt>())
                    {
                        string chuFangCode = item.FlowNo;
                        List<object> cfRows = null;
                        // The same three-attempt retry fetches each prescription's once-code rows.
                        // A prescription whose three lookups all fail is skipped.
                        for (var i = 0; i < 3; i++)
                        {
                            try
                            {
                                cfRows = await ServiceRequestV2.Get("MenZhen.FaYao.GetCFZT")
                                    .Arg("Code", chuFangCode)
                                    .RequestList();
                                break;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        foreach (var cfRow in cfRows ?? new List<object>())
                        {
                            string onceCode = ((dynamic)cfRow).OnceCode;
                            // OnceCodesMap is static and nothing in this class removes from it, so
                            // each code is handled once per process, whether or not its print then
                            // succeeds. HavePrintCodes also skips codes the server has already
                            // recorded.
                            if (!OnceCodesMap.ContainsKey(onceCode))
                            {
                                OnceCodesMap.Add(onceCode, onceCode);
                                if (!HavePrintCodes.ContainsKey(onceCode))
                                {
                                    // The prescription's FlowNo is passed as the flow code and the
                                    // once-code as the prescription code. Only a true result from
                                    // the print call counts the code as printed.
                                    if (PrintPrescription(chuFangCode, onceCode, ((dynamic)cfRow).Type?.ToString()))
                                    {
                                        printedCode.Add(onceCode);
                                    }
                                }
                            }
                        }
                    }
                    // Codes already in HavePrintCodes are sent again with the new ones, and the
                    // map is then rebuilt from the server's reply. For example, if the map holds A
                    // and this tick prints B, the request sends [B, A] and the map ends up holding
                    // whatever codes come back.
                    try
                    {
                        foreach (var code in HavePrintCodes.Keys)
                        {
                            printedCode.Add(code);
                        }
                        HavePrintCodes.Clear();
                        if (printedCode.Count > 0)
                        {
                            var datas = await ServiceRequestV2.Post("MenZhen.FaYao.AddHavePrintCodes").Json().Add("Codes", printedCode, false).RequestList<string>();
                            foreach (var code in datas ?? new List<string>())
                            {
                                HavePrintCodes.Add(code, code);
                            }
                        }
                    }
                    catch (Exception excp)
                    {
                        // The map was already cleared, so on failure it is refilled from the list
                        // just built and the next tick resends the same codes. The error is
                        // written only to the console.
                        foreach (var code in printedCode)
                        {
                            HavePrintCodes.Add(code, code);
                        }
                        Console.WriteLine(excp.Message);
                    }
                }
            }
            catch (Exception excp)
            {
                // Errors not caught by the inner handlers, such as an exception thrown while
                // printing, are shown as an error message.
                ShowErrorMsg(excp.Message, Constant.IconType.Error);
            }

        }

        /// <summary>
        /// Static, so every instance of this view model shares them. HavePrintCodes holds
        /// once-codes the server reported as recorded; OnceCodesMap holds every once-code a tick
        /// has already handled.
        /// </summary>
        private static readonly Dictionary<string, object> HavePrintCodes = new Dictionary<string, object>();
        private static readonly Dictionary<string, object> OnceCodesMap = new Dictionary<string, object>();

        /// <summary>
        /// Builds the report arguments, picks a report with two switches, and returns whether
        /// MzReportUtil printed. Rows falls back to "0-22" when PrintCFRows is blank.
        /// </summary>
        private bool PrintPrescription(string flowCode, string chuFangCode, string strCfType)
        {
            Dictionary<string, object> arg = new Dictionary<string, object>();
            arg.Add("ChuFangCodes", chuFangCode);
            arg.Add("FlowCode", flowCode);
            arg.Add("DbPnt", SysConstant.DbPnt);
            arg.Add("Rows", string.IsNullOrWhiteSpace(SysConstant.PrintCFRows) ? "0-22" : SysConstant.PrintCFRows);

            string report;
            // SYS_PA_100074 equal to "1" selects the MZGuiHuaCFDY/MenZhenChuFangDY pair, and any
            // other value the MzChuFangA4ZCY/MzChuFangA4Y pair. Within a pair, type "2" takes the
            // first name and any other type, null included, takes the second.
            if (string.Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100074, "", false), "1"))
            {
                report = string.Equals("2", strCfType)
                    ? HisModule.HisReport(this.ModuleId, "MZGuiHuaCFDY", "")
                    : HisModule.HisReport(this.ModuleId, "MenZhenChuFangDY", "");
            }
            else
            {
                report = string.Equals("2", strCfType)
                    ? HisModule.HisReport(this.ModuleId, "MzChuFangA4ZCY", "")
                    : HisModule.HisReport(this.ModuleId, "MzChuFangA4Y", "");
            }

            return MzReportUtil.MzChuFangPrint(report, arg, false);
        }

        /// <summary>
        /// Loads the prescription list for the current filters, selects the first row or a blank
        /// one, and stores patientCode in GzHealthPatientCode. It is async void, so callers such as
        /// GzHealthCodeVerify and YbQrCodeFaYao carry on without waiting, and errors are shown
        /// here.
        /// </summary>
        public async void LoadYaoPinDatas(string patientCode = "", string patientId = "")
        {
            try
            {
                // The 10-day range limit is checked only when FaYaoState is false.
                if (!this.FaYaoState)
                {
                    HisUtils.PDLimitDate(BeginDate, EndDate, 10, "日期区间不能超过10天");
                }

                // Widening to whole days means a range from 10:30 on one day to 08:00 on a later
                // day covers both of those days in full.
                var startDate = DateTimeUtil.DateTimeToStart(BeginDate);
                var endDate = DateTimeUtil.DateTimeToEnd(EndDate);
                // Same ControlType and ControlInfo rule as the auto print query.
                long departmentId = 0;
                int controlType = SysConstant.ControlKuFangType;
                if (SysConstant.IsControlKuFang)
                {
                    if (controlType == 1)
                    {
                        departmentId = RenneZa.His.Common.His.his.UserId;
                    }
                    else if (controlType == 2)
                    {
                        departmentId = RenneZa.His.Common.His.his.DepartmentIdInt;
                    }
                }
                // Page is "1" when FaYaoState is true and "3" when it is false. PatientCode and
                // PatientId stay empty unless a code lookup supplied one.
                var datas = await ServiceRequestV2.Get("MenZhen.FaYao.GetPrescriptionPage")
                    .Arg("PatientCode", patientCode)
                    .Arg("PatientId", patientId)
                    .Arg("Page", this.FaYaoState ? "1" : "3")
                    .Arg("PharmacyId", this.YaoFangCode)
                    .Arg("KaiDanKeShiCode", this.KaiDanKeShiCode)
                    .Arg("StartDate", DateTimeUtil.DateTimeToLongTimeStamp(startDate).ToString())
                    .Arg("EndDate", DateTimeUtil.DateTimeToLongTimeStamp(endDate).ToString())
                    .Arg("SearchKey", this.SearchKey)
                    .Arg("ControlType", controlType)
                    .Arg("ControlInfo", departmentId)
                    .Arg("FaYaoRenYuanCode", FaYaoRenYuanCode)
                    .RequestList<MzSettlementExt>();
                PrescriptionDatas = new ObservableCollection<MzSettlementExt>(datas);
                // An empty result selects a new blank row instead of null, so the row-changed
                // command still runs. The blank row has no Id, which the detail and tracing
                // loaders treat as nothing to load.
                if (datas?.Count > 0)
                {
                    PrescriptionRow = datas[0];
                }
                else
                {
                    PrescriptionRow = new MzSettlementExt();
                }
                // A reload without a patient code clears it, so only the health-code reload submits.
                GzHealthPatientCode = patientCode;
                // The count shows 0 when the service returned null.
                WdWinUtils.Alert(Messager, $"数据加载完成，共计{datas?.Count ?? 0}条记录。", Constant.IconType.Success);
            }
            catch (Exception e)
            {
                ShowErrorMsg(e.Message, Constant.IconType.Error);
            }
        }

        /// <summary>
        /// Loads the selected prescription's details, fills each from its Yb match item, selects
        /// the first detail and, when GzHealthPatientCode is set, starts the submit flow. The outer
        /// finally hides the indicator on every path, including the early return.
        /// </summary>
        public async Task LoadFaYaoDatas()
        {
            try
            {
                try
                {
                    this.Loading?.Show();
                    // Cleared first, so the previous row's details never stay on screen during
                    // loading or after a failure.
                    PrescriptionDetailDatas = null;
                    var row = PrescriptionRow;
                    if (row == null || string.IsNullOrEmpty(row.Id))
                    {
                        return;
                    }
                    // Page is 1 when FaYaoState is false and 0 when it is true, the reverse of the
                    // list's "1"/"3" choice.
                    var datas = await ServiceRequestV2.Get("MenZhen.FaYao.GetPrescriptionDetails")
                        .Arg("SettlmentId", row.Id)
                        .Arg("PharmacyId", row.PharmacyId)
                        .Arg("Page", !FaYaoState ? 1 : 0)
                        .RequestList<MzYaoFangPrescriptionDetail>();
                    foreach (MzYaoFangPrescriptionDetail item in datas)
                    {
                        // Looks up each detail's Yb match by item code, passing IsShowCountryInfo
                        // for both flags.
                        HisUtils.GetYbMatchItemByCode(item.ItemCode, item, RenneZa.His.Common.His.his.IsShowCountryInfo, RenneZa.His.Common.His.his.IsShowCountryInfo);
                    }
                    this.PrescriptionDetailDatas = datas;
                    this.PrescriptionDetailRow = datas[0];
                    if (!string.IsNullOrWhiteSpace(this.GzHealthPatientCode))
                    {
                        // OnCommandSubmit is async void and is not awaited, so this method's
                        // finally hides the indicator while the submit is still pending.
                        this.OnCommandSubmit(null);
                    }
                }
                catch (Exception e)
                {
                    ShowErrorMsg(e.Message, Constant.IconType.Error);
                }
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// Loads tracing codes for the selected detail row, and only in the state where
        /// ShowTracingData is true. Each guard returns with YfTracingCodeDatas left null, and the
        /// SettlementCode check keeps a detail row from another prescription from being queried.
        /// Exceptions are swallowed, which also leaves the list null.
        /// </summary>
        public async Task LoadTracingCodeDetaill()
        {
            try
            {
                this.Loading?.Show();
                this.YfTracingCodeDatas = null;
                if (!this.FaYaoState && this.UseTracingCode)
                {
                    var row = PrescriptionRow;
                    if (row == null || string.IsNullOrEmpty(row.Id))
                    {
                        return;
                    }
                    var detailRow = PrescriptionDetailRow;
                    if (detailRow == null)
                    {
                        return;
                    }
                    if (!row.Id.Equals(detailRow.SettlementCode))
                    {
                        return;
                    }
                    this.YfTracingCodeDatas = await ServiceRequestV2.Get("MenZhen.FaYao.GetTracingCodes")
                        .Arg("PatientCode", row.RegisterId)
                        .Arg("SettlmentId", row.Id)
                        .Arg("YaoPinDetailCode", detailRow.Id)
                        .Arg("ItemCode", detailRow.ItemCode)
                        .RequestList<YfTracingCode>();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// Submits dispensing for the selected row, or for every listed row when isBatch is set.
        /// Batch mode removes each row that succeeds and reports the counts through
        /// BatchFaYaoResult. Single mode shows an alert, may open the tracing dialog, and then
        /// drops the row through RefreshListAfterSend.
        /// </summary>
        public async Task FaYaoSubmit(bool isBatch = false)
        {
            try
            {
                try
                {
                    this.Loading?.Show();
                    // A batch submit sends the page's pharmacy, or "" when none is chosen, while a
                    // single submit sends the row's own PharmacyId.
                    string pharmacyId = string.IsNullOrWhiteSpace(this.YaoFangCode) ? "" : this.YaoFangCode;
                    if (isBatch)
                    {
                        int totalCount = PrescriptionDatas.Count;
                        int successCount = 0;
                        // Walking from the last index down means removing the current row never
                        // shifts a row not yet visited. For example, with three rows, indexes 2, 1
                        // and 0 are visited in turn; each success removes its row, and a failure
                        // leaves the row in place and shows an error.
                        for (int i = totalCount - 1; i >= 0; i--)
                        {
                            try
                            {
                                var batchRow = PrescriptionDatas[i];
                                if (batchRow == null || string.IsNullOrEmpty(batchRow.Id))
                                {
                                    return;
                                }
                                await ServiceRequestV2.Post("MenZhen.FaYao.Submit")
                                    .Add("PharmacyId", pharmacyId, false)
                                    .Add("SettlmentId", batchRow.Id, false)
                                    .RequestAsync("", true, 1);
                                successCount++;
                                PrescriptionDatas.Remove(batchRow);
                            }
                            catch (Exception ex)
                            {
                                ShowErrorMsg(ex.Message, Constant.IconType.Error);
                            }
                        }
                        // For example, 10 rows with 2 failures report total 10 and success 8,
                        // the names the page reads.
                        var batchResult = new Dictionary<string, object>
                        {
                            { "total", totalCount },
                            { "success", successCount }
                        };
                        BatchFaYaoResult?.Invoke(batchResult);
                        return;
                    }

                    var row = PrescriptionRow;
                    if (row == null || string.IsNullOrEmpty(row.Id))
                    {
                        return;
                    }
                    await ServiceRequestV2.Post("MenZhen.FaYao.Submit")
                        .Add("PharmacyId", row.PharmacyId, false)
                        .Add("SettlmentId", row.Id, false)
                        .RequestAsync("", true, 1);
                    string message = "发药成功";
                    // Kind 0 with tracing on is the only case that adds the binding prompt and
                    // opens the dialog below.
                    if (row.Kind == 0 && this.UseTracingCode)
                    {
                        message += "，请扫码绑定追溯码";
                    }
                    WdWinUtils.Alert(Messager, message, Constant.IconType.Success);
                    try
                    {
                        // A null result means either nothing needed binding or the dialog was not
                        // confirmed. Both show the not-bound alert and still remove the row,
                        // because dispensing already succeeded.
                        if (row.Kind == 0 && this.UseTracingCode && TracingBindingOrRepeat(row.RegisterId, row.PatientName, this.PrescriptionDetailDatas, null) == null)
                        {
                            WdWinUtils.Alert(Messager, "追溯码未绑定", Constant.IconType.Success);
                            RefreshListAfterSend(row);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A binding error is shown but does not undo the submit, and the row is
                        // still removed below.
                        WdWinUtils.Alert(Messager, ex.Message, Constant.IconType.Error);
                    }
                    RefreshListAfterSend(row);
                }
                catch (Exception ex)
                {
                    // A failed submit leaves the list and the selection unchanged.
                    WdWinUtils.Alert(Messager, ex.Message, Constant.IconType.Error);
                }
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// Drops the dispensed row and moves the selection to the first remaining row, or clears
        /// it when none remains.
        /// </summary>
        private void RefreshListAfterSend(MzSettlementExt rowData)
        {
            var datas = PrescriptionDatas;
            datas.Remove(rowData);
            if (datas?.Count > 0)
            {
                // Assigning a different row runs CommandCfRowChanged through the setter; null
                // clears the selection without running it.
                PrescriptionRow = datas[0];
            }
            else
            {
                PrescriptionRow = null;
            }
        }

        /// <summary>
        /// Checks that a prescription is selected and that its details are loaded and belong to it,
        /// then asks for confirmation showing the patient name, prescription id and amount due. Any
        /// return inside the try skips the submit. The finally hides the indicator before
        /// FaYaoSubmit runs, which shows its own.
        /// </summary>
        internal async void OnCommandSubmit(object obj)
        {
            try
            {
                this.Loading?.Show();
                var row = PrescriptionRow;
                if (row == null)
                {
                    ShowErrorMsg("请选择要发药的处方", Constant.IconType.Error);
                    return;
                }
                List<MzYaoFangPrescriptionDetail> yfPrDetail = PrescriptionDetailDatas;
                if (yfPrDetail == null || yfPrDetail.Count == 0)
                {
                    WdWinUtils.Alert(Messager, "没有处方明细数据，不允许操作", Constant.IconType.Error);
                    return;
                }
                // The first detail's SettlementCode must equal the row's Id; a mismatch means the
                // details come from an earlier selection.
                if (!row.Id.Equals(yfPrDetail[0].SettlementCode))
                {
                    WdWinUtils.Alert(Messager, "处方与明细数据不同步，请刷新数据之后重试", Constant.IconType.Error);
                    return;
                }
                if (WdWinUtils.AlertConfirm(
                    $"确认发药操作吗？\n患者姓名：{row.PatientName} 处方编号：{row.Id} 应收金额：{row.TotalMoney} 元？"))
                {
                    return;
                }
            }
            finally
            {
                this.Loading?.Hide();
            }
            await FaYaoSubmit(false);
        }

        /// <summary>
        /// Works only while FaYaoState is true. It reads a health code, maps its id to a case key,
        /// and reloads the list by that patient code, which makes the next detail load submit
        /// automatically. A blank key shows a warning that nothing matched.
        /// </summary>
        internal async void GzHealthCodeVerify(object obj)
        {
            try
            {
                if (FaYaoState)
                {
                    var result = await ThirdParty.Api.GzHealthCode.HealthCodeUtil.HealthCodeVerify("请出示广州健康码");
                    string caseKey = await ThirdParty.Api.GzHealthCode.HealthCodeUtil.FindGzHealthCodeCaseKey(result.GzCodeID, "3");
                    if (!string.IsNullOrEmpty(caseKey))
                    {
                        LoadYaoPinDatas(patientCode: caseKey);
                    }
                    else
                    {
                        Messager?.Warning("无匹配的处方信息");
                    }
                }
                else
                {
                    Messager?.Warning("非发药状态下不允许操作");
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }

        /// <summary>
        /// Gets the patient through YBCommUtil.EleCertificateFindPatient and reloads the list with
        /// its IDNo as PatientId. patientCode stays empty, so the automatic submit of the
        /// health-code path stays off.
        /// </summary>
        internal void YbQrCodeFaYao(object obj)
        {
            try
            {
                YBPatient patient = YBCommUtil.EleCertificateFindPatient();
                LoadYaoPinDatas(patientId: patient.IDNo);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }

        /// <summary>
        /// Reopens binding for the selected prescription after the same selection and sync checks
        /// as OnCommandSubmit. Empty detail and item codes fetch every existing tracing code for
        /// the settlement, and only a confirmed dialog replaces YfTracingCodeDatas.
        /// </summary>
        internal async void TracingRebinding(object obj)
        {
            try
            {
                this.Loading?.Show();
                var row = PrescriptionRow;
                if (row == null)
                {
                    return;
                }
                List<MzYaoFangPrescriptionDetail> yfPrDetail = PrescriptionDetailDatas;
                if (yfPrDetail == null || yfPrDetail.Count == 0)
                {
                    WdWinUtils.Alert(Messager, "处方与明细数据不同步，请刷新数据之后重试", Constant.IconType.Error);
                    return;
                }
                if (!row.Id.Equals(yfPrDetail[0].SettlementCode))
                {
                    WdWinUtils.Alert(Messager, "处方与明细数据不同步，请刷新数据之后重试", Constant.IconType.Error);
                    return;
                }
                var yfTracings = await ServiceRequestV2.Get("MenZhen.FaYao.GetTracingCodes")
                    .Arg("PatientCode", row.RegisterId)
                    .Arg("SettlmentId", row.Id)
                    .Arg("YaoPinDetailCode", "")
                    .Arg("ItemCode", "")
                    .RequestList<YfTracingCode>();
                List<YfTracingCode> result = TracingBindingOrRepeat(row.RegisterId, row.PatientName, this.PrescriptionDetailDatas, yfTracings);
                if (result != null)
                {
                    this.YfTracingCodeDatas = result;
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, Constant.IconType.Error);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// Builds the rows to bind from the details and any existing codes, and returns null
        /// without a dialog when there are none. Otherwise it opens a modal dialog whose close
        /// action keeps the rows on success and sets DialogResult, which closes the window.
        /// ShowDialog blocks until then, so the return value reflects the user's choice.
        /// </summary>
        private List<YfTracingCode> TracingBindingOrRepeat(string patientCode, string patientName, List<MzYaoFangPrescriptionDetail> datas, List<YfTracingCode> yfTracings = null)
        {
            // A typed null, so the lambda below can assign the list to this captured local.
            var result = (List<YfTracingCode>)null;
            var tracingDatas = YfSendDrugBindTracingModal.TracingBindingOrRepeat(patientCode, patientName, datas, yfTracings);
            if (tracingDatas.Count == 0)
            {
                return result;
            }
            YfSendDrugBindTracingFragment fragment = new YfSendDrugBindTracingFragment(tracingDatas, 1, true);
            fragment.Model.Title = "扫码绑定或重复使用";
            FragmentDialogWindow dialog = new FragmentDialogWindow(fragment, null);
            fragment.Model.OnDialogCloseAction = succ =>
            {
                if (succ)
                {
                    result = tracingDatas;
                }
                dialog.DialogResult = succ;
            };
            dialog.ShowDialog();
            return result;
        }
    }
}
