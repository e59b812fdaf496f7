/*
 * View model for an inpatient registration modal: it holds patient, cost-type, admission and
 * deposit fields and exposes the commands the dialog binds to. Most properties keep their values
 * in the base class store through GetValue and SetValue. Several setters also do more work. They
 * run validation, or they update dependent state. Setting PatientCostType recomputes IsZiFei,
 * narrows RuYuanTypeList from _RuYuanTypeList, picks the first RuYuanType and can clear the lock
 * flags. The constructor sets Mode, the cost domain, the command handlers and the ShareBed
 * parameter.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Util;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.His.YiBao.Service;
using RenneZa.Emr.Main.Fragments.BingLi;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Static table shared by every instance that maps field keys to Chinese display labels.
        /// The dictionary initializer would throw at type initialization if a key were repeated, so
        /// each key must stay unique.
        /// </summary>
        public static readonly Dictionary<String, String> FieldMap = new Dictionary<string, string>
        {
            { "currentPatientCostType","医疗类别"},
            {"Advances","住院预交金"},
            {"patientName","患者姓名" },
            {"sex","患者性别" },
            {"patientAge","年龄" },
            {"patientBirthday","出生日期" },
            {"idCard","身份证号" },
            {"contactorName","联系人姓名" },
            {"contactorPhone","联系人电话" },
            {"bed","床位" },
            {"ruYuanKeShi","入院科室" },
            {"ruYuanBingQu","入院住院号" },
            {"patientCostType","患者医疗类型" },
            {"ryType","入院类型" },
            {"siStartType","转院方式" },
        };

        /// <summary>
        /// Full, unfiltered admission-type list. The PatientCostType setter filters it into
        /// RuYuanTypeList. While this is null, that setter leaves both RuYuanTypeList and
        /// RuYuanType null.
        /// </summary>
        public List<BaseDjlx> _RuYuanTypeList { get; set; }
        //通过输入身份证查询到的病人pid
        int _PatientID;
        String _GzHealthCode;
        YBService YbService { get; set; }

        HashSet<String> _NotNullFieldSet = new HashSet<string>();
        /// <summary>
        /// Stored in the base view model's value store rather than a field. The getter casts the
        /// stored object, so a value of another type would throw InvalidCastException.
        /// </summary>
        public Dictionary<int, string> PatientCostTypeList
        {
            get { return (Dictionary<int, string>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<string, string> SexList
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<String, String> RuYuanKeShiList
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<String, String> RuYuanStatusList
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }
        public List<BaseDjlx> RuYuanTypeList
        {
            get { return (List<BaseDjlx>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Declared dynamic, so any member access on the selected department item is resolved at
        /// runtime, not compile time.
        /// </summary>
        public dynamic RuYuanKeShiItem
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(RuYuanKeShiItem)); }
        }

        public ICommand AddCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandGzHealthCodeRegister
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand SearchPatientCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CancelEditCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        string _ShareBed;

        /// <summary>
        /// Unlike the stored properties, this private value lives directly in _ShareBed. The
        /// constructor fills it once from a system parameter.
        /// </summary>
        String ShareBed
        {
            get { return _ShareBed; }
            set { _ShareBed = value; }
        }
        public bool IsZiFei
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public bool FuZhenYuYueEnable
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public String FuZhenYuYueTip
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string FuZhenYuYueId { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        String _FuZhenYuYueRegisterID = "";
        bool IsFromPatientCostType { get; set; }
        /// <summary>
        /// The getter unboxes the stored value to the DengJiType enum, and unboxing null throws.
        /// This is why the constructor assigns Mode before anything else.
        /// </summary>
        public DengJiType Mode
        {
            get { return (DengJiType)GetValue(); }
            set { SetValue(value); }
        }
        public bool YuJiaoJinFaPiaoEnable
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool IsAutoOpenYiBao
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        public String AutoOpenPatientCostType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public Boolean IsZhuYuanHaoOnlyOnce
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 检查是否是接诊转住院
        /// </summary>
        public bool IsJieZhuan
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 是否需要启用医保接口
        /// </summary>
        public bool LockYiBao
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool LockYiLiaoType
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The setter stores the value first, then derives IsZiFei from it. It then rebuilds
        /// RuYuanTypeList as a new list. For a self-pay value, only entries with Code "TP600006"
        /// are kept. Otherwise every entry is kept. Next it selects the first remaining code as
        /// RuYuanType, or null if none remain. Finally, the self-pay case clears both lock flags.
        /// Nothing sets the locks back to true here for other values.
        /// </summary>
        public int PatientCostType
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
                IsZiFei = YBCommUtil.IsZiFei(value);
                RuYuanTypeList = _RuYuanTypeList?.FindAll(c => {
                    if (YBCommUtil.IsZiFei(value)) {
                        return "TP600006".Equals(c.Code);
                    } else {
                        return true;
                    }
                });
                // For example, a self-pay value whose source list has no "TP600006" entry yields
                // an empty list, so RuYuanType becomes null.
                RuYuanType = RuYuanTypeList != null && RuYuanTypeList.Count > 0 ? RuYuanTypeList[0].Code : null;
                if (IsZiFei)
                {
                    LockYiBao = false;
                    LockYiLiaoType = false;
                }
            }
        }

        public decimal Advances
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Text entry for the deposit, kept in sync with the numeric Advances.
        /// </summary>
        [Validate]
        public String AdvancesStr
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                decimal tmp;
                // TryParse uses the current culture and returns false for null. For example,
                // "1500.50" sets Advances to 1500.50. "abc" or null sets Advances to 0 and records
                // the validation error under AdvancesStr.
                bool valid = Decimal.TryParse(value, out tmp);
                // The lambda captures the already computed result, so validation does not parse a
                // second time.
                Validate(() => { return valid; }, "预缴金必须是数字", "AdvancesStr");
                if (valid)
                {
                    Advances = tmp;
                }
                else
                {
                    Advances = 0;
                }
            }
        }

        public String BuChangType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public String ShangHaiType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [Validate]
        public DateTime? RuYuanDateTime
        {
            get { return (DateTime?)GetValue(); }
            set
            {
                SetValue(value);
                // Only null fails. Any DateTime value passes.
                Validate(() => { return value != null; }, "入院时间不能为空", "RuYuanDateTime");
            }
        }

        [Validate]
        public string PatientName
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // The name is stored before validation, so an invalid name is still kept while the
                // error is shown.
                Validate(() => { return IsRightPatientName(value); }, "请输入真实名字", "PatientName");
                // Called after SetValue, so the handler reads the new name.
                this.OnParticipantNameChanged();
            }
        }

        public string ZhuYuanNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string ZyCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        [Validate]
        public string Sex
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Only null fails. An empty string passes this check.
                Validate(() => { return value != null; }, "患者性别不能为空", "Sex");
            }
        }

        [Validate]
        public int Age
        {
            get { return GetInt(); }
            set
            {
                SetValue(value);
                // Validity is decided by IsPatientAgeRight with the new value. The age is stored
                // whether or not it passes.
                Validate(() => { return IsPatientAgeRight(value); }, "年龄必须对应出生日期", "Age");
            }
        }

        bool _updateByAge = false;

        PatientZhenDuanMgrFgmVM PatientZhenDuanMgrFgmVM;
        ZhuYuanDengJiFragment _Current;
        public YBContextVM YBPanelVM;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZhuYuanDengJiFragmentVM()
        {
            // Must come first because reading Mode while it is still unset would throw.
            Mode = DengJiType.New;
            // Assigns a new CostDomain instance to the inherited Domain property.
            this.Domain = new CostDomain();


            // Each command wraps a handler method. The second ActionCommand argument is 500 for
            // these commands and 2000 for save.
            AddCommand = new ActionCommand(OnAddCommand, 500);
            CommandGzHealthCodeRegister = new ActionCommand(obj => InitHealthCode(), 500);
            // The async lambda awaits OnSaveDengJi inside the command's action.
            SaveCommand = new ActionCommand(async obj => await OnSaveDengJi(), 2000);
            SearchPatientCommand = new ActionCommand(OnSearchPatientCommand, 500);
            CancelEditCommand = new ActionCommand(OnCancelEditCommand, 500);
            // Reads system parameter SYS_PA_100317 for this module, with "0" as the fallback
            // value.
            ShareBed = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100317, "0", false);
        }
    }
}
