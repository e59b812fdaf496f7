/*
 * Holds the state behind a patient record editing screen. Most settable values go through the base
 * class's GetValue/SetValue store, while a few references sit in plain fields. The constructor
 * marks the screen editable and builds the query strings for the lookups from His.Common.His.his
 * values. It also creates the report helper and wires SaveCommand and SearchUICommand. Changing
 * the selected tab, paper size or template flag reruns FillReportContent or LoadPatientDipGroup
 * right after storing the new value. Choosing a validation result jumps to its field through
 * OnSearchUICommand.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BribeFen.TValidate;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common.Helper;
using RenneZa.His.Dip.Fragments;
using RenneZa.His.YiBao.Dip.HljYxDip;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeFgmVM : ModalViewModel
    {
        /// <summary>
        /// Static, so one rule configuration is shared by every instance of this view model rather
        /// than held per screen.
        /// </summary>
        private static DictRuleConf HOME_RULE_CONF;

        public bool IsEdit
        {
            get => GetBool(nameof(IsEdit));
            set => SetValue(value, nameof(IsEdit));
        }


        private long _patientId;

        /// <summary>
        /// The setter is private, so only code inside this class can change the id.
        /// </summary>
        public long PatientId
        {
            get => _patientId;
            private set => _patientId = value;
        }

        public string MenJiZhenZhenDuanParams
        {
            get => GetString(nameof(MenJiZhenZhenDuanParams));
            set => SetValue(value, nameof(MenJiZhenZhenDuanParams));
        }
        public string BingLiZhenDuanParams
        {
            get => GetString(nameof(BingLiZhenDuanParams));
            set => SetValue(value, nameof(BingLiZhenDuanParams));
        }
        public string ZhuYuanDoctorParams
        {
            get => GetString(nameof(ZhuYuanDoctorParams));
            set => SetValue(value, nameof(ZhuYuanDoctorParams));
        }

        public string CoderParams
        {
            get => GetString(nameof(CoderParams));
            set => SetValue(value, nameof(CoderParams));
        }

        public string TraumaOrPoisoningParams
        {
            get => GetString(nameof(TraumaOrPoisoningParams));
            set => SetValue(value, nameof(TraumaOrPoisoningParams));
        }

        public ICommand SaveCommand
        {
            get => (ICommand)GetValue(nameof(SaveCommand));
            set => SetValue(value, nameof(SaveCommand));
        }
        public ICommand SearchUICommand
        {
            get => (ICommand)GetValue(nameof(SearchUICommand));
            set => SetValue(value, nameof(SearchUICommand));
        }

        /// <summary>
        /// Fragment and Report sit in plain backing fields rather than in the base class's value
        /// store used by most other properties here.
        /// </summary>
        private Fragment _fragment;
        public Fragment Fragment
        {
            get => _fragment;
            set => _fragment = value;
        }

        private ReportHelper _report;
        public ReportHelper Report
        {
            get => _report;
            set => _report = value;
        }

        /// <summary>
        /// The value is stored before the switch runs, so the called methods see the new index.
        /// Index 1 calls FillReportContent and index 3 calls LoadPatientDipGroup; any other index
        /// is only stored. The switch runs on every set, so setting 1 again refills the report.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return GetInt(nameof(TabSelectedIndex)); }
            set
            {
                SetValue(value, nameof(TabSelectedIndex));
                switch (value)
                {
                    case 1:
                        FillReportContent();
                        break;
                    case 3:
                        {
                            LoadPatientDipGroup();
                            break;
                        }
                }

            }
        }

        /// <summary>
        /// Storing first and then calling FillReportContent lets the refill see the new paper
        /// setting; UseChinaTemplate below follows the same order.
        /// </summary>
        public bool PrintPaperSize16K
        {
            get => GetBool(nameof(PrintPaperSize16K));
            set { SetValue(value, nameof(PrintPaperSize16K)); FillReportContent(); }
        }

        public bool UseChinaTemplate
        {
            get => GetBool(nameof(UseChinaTemplate));
            set { SetValue(value, nameof(UseChinaTemplate)); FillReportContent(); }
        }

        /// <summary>
        /// 门急诊诊断和出院诊断需要校验参数
        /// </summary>
        public string MenJiZhenZhenDuanChParams
        {
            get => GetString(nameof(MenJiZhenZhenDuanChParams));
            set => SetValue(value, nameof(MenJiZhenZhenDuanChParams));
        }


        public string EmptyValueDefault
        {
            get => GetString(nameof(EmptyValueDefault));
            set => SetValue(value, nameof(EmptyValueDefault));
        }
        public bool IsIgnoreEmptyValue
        {
            get => GetBool(nameof(IsIgnoreEmptyValue));
            set => SetValue(value, nameof(IsIgnoreEmptyValue));
        }
        public IUISearchInterface UISearcher { get; internal set; }

        /// <summary>
        /// Public fields rather than store-backed properties, so they are read and assigned
        /// directly.
        /// </summary>
        public PatientZhenDuanMgrFgmVM ZhenDuanVM;
        public PatientSurgeryMgrFgmVM SurgeryVM;

        private PatientCaseModel _patientCase;
        private object _caseState;

        /// <summary>
        /// Pairs each lookup key with another key: Name and Code point at each other, code-desc,
        /// CodeGb and CodeBall map to themselves, and PyJm and WbJm both map to Code.
        /// </summary>
        public Dictionary<string, string> ZhenDuanResultMap { get; } = new Dictionary<string, string>()
        {
            { "code-desc", "code-desc" },
            { "CodeGb", "CodeGb" },
            { "CodeBall", "CodeBall" },
            { "Name", "Code" },
            { "Code", "Name" },
            { "PyJm", "Code" },
            { "WbJm", "Code" },
        };
        /// <summary>
        /// Display labels for the keys of ZhenDuanResultMap, except PyJm and WbJm, which have no
        /// entry here.
        /// </summary>
        public Dictionary<string, string> ZhenDuanResultNameMap { get; } = new Dictionary<string, string>()
        {
            { "code-desc", "编码-名称" },
            { "CodeGb", "国标编码" },
            { "CodeBall", "标准编码" },
            { "Name", "编码" },
            { "Code", "名称" },
        };

        public PatientBLHomeFgmVM()
        {
            // IsEdit starts true, so a freshly built view model is in edit mode until something
            // clears it.
            IsEdit = true;

            // The braces after domain= are literal text, because the string is not interpolated;
            // only the his values are spliced in. With WsjCode A and HospitalCode B the result
            // reads domain={PatientZhenDuanDJ}&WsjCode=A&HospitalCode=B&ZhenDuanType=ruYuanJl. The
            // trauma, Ch and BingLi strings below follow the same pattern with their own domain
            // names and trailing keys.
            MenJiZhenZhenDuanParams = "domain={PatientZhenDuanDJ}&WsjCode=" + His.Common.His.his.WsjCode + "&HospitalCode=" + His.Common.His.his.HospitalCode + "&ZhenDuanType=ruYuanJl";
            // Unlike the other strings, this one begins with the bare department id and no key
            // name: a DepartmentIdInt of 12 gives 12&ZhenDuanZhu=1.
            ZhuYuanDoctorParams = His.Common.His.his.DepartmentIdInt + "&ZhenDuanZhu=1";
            // CoderParams is just the hospital code, with no key names or separators added.
            CoderParams = His.Common.His.his.HospitalCode;
            TraumaOrPoisoningParams = "domain={PatientZhenDuanWZDQZQS}&WsjCode=" + His.Common.His.his.WsjCode + "&HospitalCode=" + His.Common.His.his.HospitalCode + "&ZhenDuanZhu=1";
            MenJiZhenZhenDuanChParams = "domain={PatientZhenDuanDC}&WsjCode=" + His.Common.His.his.WsjCode + "&HospitalCode=" + His.Common.His.his.HospitalCode + "&ZhenDuanType=ruYuanJl";
            BingLiZhenDuanParams = "domain={PatientZhenDuanBRZDCH}&WsjCode=" + His.Common.His.his.WsjCode + "&HospitalCode=" + His.Common.His.his.HospitalCode + "&ZhenDuanType=ruYuanJl";
            IsShowRule = false;

            Report = ReportHelper.New();
            SaveCommand = new ActionCommand(OnSaveCommand, 500);
            SearchUICommand = new ActionCommand(OnSearchUICommand, 500);
            // ValidateList starts as an empty list rather than null, so it can be enumerated
            // before any validation has run.
            ValidateList = new List<TRuleResult<IDictionary<string, object>>>();
        }

        public bool IsShowRule
        {
            get => GetBool(nameof(IsShowRule));
            set => SetValue(value, nameof(IsShowRule));
        }
        public object RuleObject
        {
            get => GetValue(nameof(RuleObject));
            // The cast to dynamic makes the SetValue overload be picked at run time from the
            // value's actual type instead of from object.
            set => SetValue((dynamic)value, nameof(RuleObject));
        }
        public List<TRuleValidation> RuleValidations { get; set; } = new List<TRuleValidation>();
        public bool IsExpandeValidate
        {
            get => GetBool(nameof(IsExpandeValidate));
            set => SetValue(value, nameof(IsExpandeValidate));
        }

        public RenneZa.ThirdParty.Interface.WnDip.WnDipApi WnDipApi
        {
            get => (RenneZa.ThirdParty.Interface.WnDip.WnDipApi)GetValue(nameof(WnDipApi));
            set => SetValue(value, nameof(WnDipApi));
        }
        public RenneZa.ThirdParty.Interface.GxDip.GxDipApi GxDipApi
        {
            get => (RenneZa.ThirdParty.Interface.GxDip.GxDipApi)GetValue(nameof(GxDipApi));
            set => SetValue(value, nameof(GxDipApi));
        }
        public YxDipApi YxDipApi
        {
            get => (YxDipApi)GetValue(nameof(YxDipApi));
            set => SetValue(value, nameof(YxDipApi));
        }

        //当前选中的病案校验
        public List<TRuleResult<IDictionary<string, object>>> ValidateList
        {
            get => (List<TRuleResult<IDictionary<string, object>>>)GetValue(nameof(ValidateList));
            set => SetValue(value, nameof(ValidateList));
        }
        public TRuleResult<IDictionary<string, object>> SelectedValidate
        {
            get => (TRuleResult<IDictionary<string, object>>)GetValue(nameof(SelectedValidate));
            set
            {
                // The value is stored before the jump. The jump happens only for a non-null result
                // whose field name is non-empty. Context and FieldRule themselves are not checked,
                // so a null in either throws here.
                SetValue(value, nameof(SelectedValidate));
                if (value != null && !string.IsNullOrEmpty(value.Context.FieldRule.FieldName))
                {
                    OnSearchUICommand(value.Context.FieldRule.FieldName);
                }
            }
        }

        public bool ShowSeltInfo
        {
            get => GetBool(nameof(ShowSeltInfo));
            set => SetValue(value, nameof(ShowSeltInfo));
        }
        public PatientDipGroupFgmVM PatientDipGroupVM
        {
            get => (PatientDipGroupFgmVM)GetValue(nameof(PatientDipGroupVM));
            set => SetValue(value, nameof(PatientDipGroupVM));
        }
        #region YB
        public PatientYbSeltInfoFgmVm SeltInfoFgmVm;
        public Dictionary<string, string> SexList
        {
            get => (Dictionary<string, string>)GetValue(nameof(SexList));
            set => SetValue(value, nameof(SexList));
        }
        public Dictionary<string, string> NationalityList
        {
            get => (Dictionary<string, string>)GetValue(nameof(NationalityList));
            set => SetValue(value, nameof(NationalityList));
        }
        public Dictionary<string, string> EthnicGroupCodeList
        {
            get => (Dictionary<string, string>)GetValue(nameof(EthnicGroupCodeList));
            set => SetValue(value, nameof(EthnicGroupCodeList));
        }

        /// <summary>
        /// Unlike the list properties above it, kept in a private field outside the base store and
        /// keyed by long instead of string.
        /// </summary>
        private Dictionary<long, string> PsnAreacodeList;
        #endregion
    }
}
