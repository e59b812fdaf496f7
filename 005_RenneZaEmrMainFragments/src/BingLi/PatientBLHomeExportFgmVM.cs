/*
 * Holds the state and commands behind a view model for searching, paging and exporting patient
 * record homepages, with DIP, DRG and insurance upload actions. The constructor creates all 18
 * commands as ActionCommand wrappers around handler methods and sets the page size. It then
 * selects quarter index 1, and that setter fills Begin and End. Bindable properties keep their
 * values in the base class's keyed store through GetValue/SetValue with a string key. Static
 * tables translate Chinese labels and source codes into output codes and hold field defaults per
 * CSV style. A doctor list is loaded once, when the type is initialized.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.Common.Command;
using RenneZa.Common.Converter;
using System.Diagnostics.Eventing.Reader;
using Renneza.Service.Client;
using RenneZa.Controls;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using Microsoft.Win32.SafeHandles;
using System.Windows.Threading;
using System.Net.Http.Headers;
using RenneZa.His.Models.Db;
using System.Windows.Media.TextFormatting;
using RenneZa.Emr.Main.Fragments.BingLi;
using System.Net.Http;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Plain auto property outside the keyed store, so setting it goes through no SetValue
        /// call.
        /// </summary>
        public string ExportPatientName { get; set; }

        /// <summary>
        /// Splits a Chinese address into named groups with lazy quantifiers, so each group ends at
        /// the first suffix that fits. sheng is a province (省), a two-character autonomous region
        /// (自治区) or city (市), or one of four municipality names. shi ends in prefecture, league,
        /// city or county. xian, zhen (town or township) and cun (village) are optional. else takes
        /// all remaining text. For example, "&lt;A&gt;省&lt;B&gt;市&lt;C&gt;区&lt;D&gt;" gives sheng
        /// "&lt;A&gt;省", shi "&lt;B&gt;市", xian "&lt;C&gt;区" and else "&lt;D&gt;", while zhen and
        /// cun stay unmatched.
        /// </summary>
        public static readonly string AddressRegex = @"(?<sheng>.+?省|..自治区|..市|上海|北京|天津|重庆)(?<shi>.+?州|.+?盟|市辖区|.+?市|.+?县)(?<xian>.+?区|.+?市|.+?县|市辖区)?(?<zhen>.+?街道|.+?镇|.+?乡)?(?<cun>.+?村)?(?<else>.+)";
        private static readonly string _HospitalName;
        private static readonly string _DefaultAddress;


        /// <summary>
        /// Style keys that select among the field lists and default tables below; the GZ_ variants
        /// have their own arrays and default maps.
        /// </summary>
        public const string CSV_STYLE_GZ_N041 = "GZ_N041", CSV_STYLE_GZ_N042 = "GZ_N042", CSV_STYLE_GZ_N043 = "GZ_N043";
        public const string CSV_STYLE_N041 = "N041", CSV_STYLE_N042 = "N042", CSV_STYLE_N043 = "N043";
        public const string CSV_STYLE_HQMS = "HQMS", CSV_STYLE_HQMS_CH = "HQMS_CH";
        public const string CSV_STYLE_TCMMS = "TCMMS", CSV_STYLE_TCMMS_YZ = "TCMMS_YZ";

        private static string[] _N041Fields;
        private static Dictionary<string, string> _N041NotNullFieldMap;
        private static string _codeFields;
        /// <summary>
        /// Maps underscore-wrapped field keys to fixed fallback strings for the N041 style. A
        /// repeated key in this or any other Dictionary initializer here would throw during static
        /// initialization and make the whole type unusable.
        /// </summary>
        private readonly static Dictionary<string, string> _N041NotNullFieldDefault = new Dictionary<string, string>()
        {
            { "_BA02A_", "1" },
            { "_BA02B_", "1" },
            { "_BA02C_", "1" },
            { "_BA02D_", "1" },
            { "_BA02E_", "1" },
        };


        private static string[] _GZ_N041Fields;
        private static Dictionary<string, string> _GZ_N041NotNullFieldMap;
        /// <summary>
        /// Same key shape as the N041 defaults but with a different set, including a multi-digit
        /// value for _BA11_, so the two styles must not share one table.
        /// </summary>
        private readonly static Dictionary<string, string> _GZ_N041NotNullFieldDefault = new Dictionary<string, string>()
        {
            { "_BA02A_", "1" },
            { "_BA02B_", "1" },
            { "_BA02J_", "1" },
            { "_BA02K_", "2" },
            { "_BA11_", "24001" },
        };


        private static string[] _N042Fields;
        private static Dictionary<string, string> _N042NotNullFieldMap;

        private static string[] _GZ_N042Fields;
        private static Dictionary<string, string> _GZ_N042NotNullFieldMap;
        /// <summary>
        /// Only two fallback entries for the GZ_N042 style; the N042 and N043 styles have no
        /// default table alongside their arrays.
        /// </summary>
        private readonly static Dictionary<string, string> _GZ_N042NotNullFieldDefault = new Dictionary<string, string>()
        {
            { "_BA02B_", "1" },
            { "_BA02D_", "450900010" },
        };

        private static string[] _N043Fields;
        private static Dictionary<string, string> _N043NotNullFieldMap;


        private static string[] _GZ_N043Fields;
        private static Dictionary<string, string> _GZ_N043NotNullFieldMap;




        /// <summary>
        /// Field names in this set are to be kept as text. HashSet.Add ignores the repeated entries
        /// in this initializer without error, leaving 15 distinct names.
        /// </summary>
        private readonly static HashSet<string> _StringFields = new HashSet<string>()
        {
            "BA02K",
            "BA11",
            "BA30A",
            "BA32",
            "BA69",
            "BA87C",
            "BA48A",
            "BA46",
            "BA87D",
            "BA48B",
            "BA46",
            "BA87E",
            "BA48A",
            "BA47",
            "BA87D",
            "BA48B",
            "BA47",
            "BA87E",
            "BA48A",
            "BA47",
            "BA87D",
            "BA48B",
            "BA47",
            "BA87E",
            "BA48A",
            "CERTINUMBER_1",
            "CERTINUMBER_2",
            "QTZGDJY",
        };

        /// <summary>
        /// Translates one code set into another as strings, for example "1" to "09" and "4" to
        /// "14". Lookups of a key not listed here throw KeyNotFoundException unless TryGetValue is
        /// used.
        /// </summary>
        private static readonly Dictionary<string, string> DIP_MZFS_MAP = new Dictionary<string, string>()
        {
            { "219", "1" },
            {"1","09"},
            {"2","10"},
            {"3","12"},
            {"4","14"},
            {"9","25"},
        };

        /// <summary>
        /// Maps Chinese title grades to level codes: full senior 1, associate senior 2,
        /// intermediate 3. Both assistant (助级) and junior (员级) map to "4", so the mapping cannot be
        /// reversed uniquely.
        /// </summary>
        private static readonly Dictionary<string, string> JOB_TITLE_MAP = new Dictionary<string, string>()
        {
            {"正高","1" },
            {"副高" ,"2"},
            {"中级" ,"3"},
            {"助级" ,"4"},
            {"员级" ,"4"},
        };

        /// <summary>
        /// Maps Chinese column headers of the patient sheet, such as inpatient number (住院号) or name
        /// (患者姓名), to field codes. Lookups match the exact header text.
        /// </summary>
        private static readonly Dictionary<string, string> DRG_PATIENT_INPUT_MAP = new Dictionary<string, string>()
        {//inpatient.xlsx 患者信息
            {"住院号" ,"RYID"},
            {"医疗机构编号" ,"YLJGID"},
            {"患者姓名" ,"HZXM"},
            {"出生日期" ,"CSRQ"},
            {"性别" ,"XBDM"},
            {"医疗付款方式代码" ,"YLFYZF"},
            {"身份证号" ,"SFZH"},
            {"民族代码" ,"MZDM"},
            {"籍贯地区代码" ,"JGDM"},
            {"婚姻状况代码" ,"HYZKDM"},
            {"出生地地区代码" ,"CSDDM"},
            {"户口登记类型代码" ,"HKDJLXDM"},
            {"出生地地址" ,"CSDDZ"},
            {"现住址地区代码" ,"XZZDQDM"},
            {"职业代码" ,"ZYDM"},
            {"联系人姓名" ,"LXRXM"},
            {"现住址" ,"XZZ"},
            {"联系人地址" ,"LXRDZ"},
            {"联系人电话" ,"LXRDH"},
            {"住院次数" ,"ZYCS"},


        };
        /// <summary>
        /// Cost-sheet counterpart of the patient header map. It shares the RYID and YLJGID keys, so
        /// rows from both sheets carry the same two identifying codes.
        /// </summary>
        private static readonly Dictionary<string, string> DRG_COST_INPUT_MAP = new Dictionary<string, string>()
        {//inpatient_fy.xlsx 患者费用信息
            {"住院号" ,"RYID"},
            {"医疗机构编号" ,"YLJGID"},
            {"就诊医师科室代码" ,"KSBM"},
            {"结算日期/时间" ,"JSSJ"},
            {"医师代码" ,"YSDM"},
            {"医师名称" ,"YSMC"},
            {"结算序号" ,"JSXH"},
            {"费用类别代码" ,"FYLBDM"},
            {"费用总额" ,"FYJE"},
            {"费用自付总额" ,"FYZFJE"},
        };

        /// <summary>
        /// Maps Chinese admission-circumstance labels to two-digit codes. The codes are strings, so
        /// the leading zero in "02" is kept.
        /// </summary>
        public static readonly Dictionary<string, string> enter_type_map = new Dictionary<string, string>()
        {
            { "育婴房", "11"},
            { "跨省", "31"},
            { "患者在院暂时回家", "32"},
            { "死亡后回家", "33"},
            { "社会捐献者", "34"},
            { "直系亲属探望死亡对象", "35"},
            { "直系亲属离开死亡对象", "36"},
            { "职工因意外伤亡但拒绝处理", "37"},
            { "身份不明", "38"},
            { "其他情况", "39"},
            { "院内死亡", "40"},
            { "离院后死亡", "41"},
            { "院内救治无效死亡", "42"},
            { "重症未愈转院", "02"},
        };
        /// <summary>
        /// Leave-circumstance labels to codes. Some labels, such as 育婴房 and 身份不明, also appear in
        /// enter_type_map, and 身份不明 maps to a different code here.
        /// </summary>
        public static readonly Dictionary<string, string> leave_type_map = new Dictionary<string, string>()
        {
            { "育婴房", "11"},
            { "死亡后回家", "33"},
            { "健康状况发生变化", "31"},
            { "犯人改判无罪", "32"},
            { "院外死亡", "40"},
            { "器官移交死亡", "41"},
            { "医学科研移交死亡", "42"},
            { "法定传染病转出死亡", "43"},
            { "慢性病随访死亡", "45"},
            { "无人身份死亡", "44"},
            { "职工疾病", "46"},
            { "死亡随访", "47"},
            { "职工工伤", "48"},
            { "非职工意外伤亡", "49"},
            { "直系亲属愿意外伤亡", "50"},
            { "身份不明", "51"},
            { "卫生行政部门责成", "52"},
            { "其他情况", "99"},
        };
        /// <summary>
        /// Discharge outcome labels to codes 1 to 5: cured, improved, not cured, died, other.
        /// </summary>
        public static readonly Dictionary<string, string> chu_yuan_result_map = new Dictionary<string, string>()
        {
            { "治愈", "1"},
            { "好转", "2"},
            { "未愈", "3"},
            { "死亡", "4"},
            { "其他", "5"},
        };

        /// <summary>
        /// Points to a service on the local loopback interface. The field is static but not
        /// readonly, so one assignment changes it for every instance.
        /// </summary>
        private static string DRG_SERVICE_HOST = "http://127.0.0.1:8664";
        private static string[] _KC21Fields;
        private string[] selectedFields;
        private static string[] _KC24Fields;
        private static string[] _KC22Fields;

        /// <summary>
        /// HQMS style state: the field list, required-field map, a further lookup table and fixed
        /// defaults.
        /// </summary>
        private static string[] _HQMSFields;
        private static Dictionary<string, string> _HQMSNotNullFieldMap;
        private static Dictionary<string, string> _HQMS_JI_GUAN_MAP;
        /// <summary>
        /// Both HQMS placeholders default to "0".
        /// </summary>
        private static readonly Dictionary<string, string> _HqmsNotNullFieldDefault = new Dictionary<string, string>()
        {
            {"_BASE_INFO_FLAG_","0" },
            {"_BASE_INFO_STATE_","0" }
        };

        private KeyValueConverter kvt = null;
        private GyHospitalDipInfo gyHospitalDipInfo = null;
        /// <summary>
        /// Runs during type initialization, before first use of the class, with the hospital code
        /// read at that moment. The list is shared by all instances and is not reloaded later. An
        /// exception thrown here would surface as a TypeInitializationException.
        /// </summary>
        private static List<His.Common.HisCache.CachedDoctor> cachedDoctors = HisLocalCacheUtil.LoadDoctorList(RenneZa.His.Common.His.his.HospitalCode);

        /// <summary>
        /// Sets up the default state of a new instance.
        /// </summary>
        public PatientBLHomeExportFgmVM()
        {
            // Six entries. SelectedQuarter treats indices 2 to 5 as calendar quarters one to four.
            this.QuarterList = new List<string>() { "按日查询", "按月查询", "第一季度", "第二季度", "第三季度", "第四季度" };
            // Assigning through the setter fills Begin and End; index 1 sets them to the previous
            // calendar month.
            this.SelectedQuarter = 1;
            this.PageSize = 100;
            // Every command is built with the same 500 argument and bound to a handler of this
            // class.
            this.SearchCommand = new ActionCommand(OnSearchCommand, 500);
            this.ExportCommand = new ActionCommand(OnExportCommand, 500);
            this.CommandPage = new ActionCommand(OnCommandPage, 500);
            this.ImportCommand = new ActionCommand(OnImportCommand, 500);
            this.EditCommand = new ActionCommand(OnEditCommand, 500);
            this.DipUploadCommand = new ActionCommand(OnDipUploadCommand, 500);
            this.DipDeleteCommand = new ActionCommand(OnDipDeleteCommand, 500);
            this.DipUploadQueryCommand = new ActionCommand(OnDipUploadQueryCommand, 500);
            this.DipExportCommand = new ActionCommand(OnDipExportCommand, 500);
            this.SellectAllCommand = new ActionCommand(OnSellectAllCommand, 500);
            this.CleanCommand = new ActionCommand(OnCleanCommand, 500);
            this.DRGUploadCommand = new ActionCommand(OnDRGUploadCommand, 500);
            this.DRGDeleteCommand = new ActionCommand(OnDRGDeleteCommand, 500);
            this.DipManageCommand = new ActionCommand(OnDipManageCommand, 500);
            this.YbUploadCommand = new ActionCommand(OnYbUploadCommand, 500);
            this.CopyDipApiAddressCommand = new ActionCommand(OnCopyDipApiAddressCommand, 500);
            this.GxDipMgrCommand = new ActionCommand(OnGxDipMgrCommand, 500);
            // The settings command is bound to EditSettingsDialog rather than an On-prefixed
            // handler.
            this.SettingsCommand = new ActionCommand(EditSettingsDialog, 500);
        }




        public ICommand SearchCommand
        {
            // Command properties read and write the keyed store under their own names; getter and
            // setter must use the same key.
            get { return (ICommand)this.GetValue("SearchCommand"); }
            set { this.SetValue(value, "SearchCommand"); }
        }
        public ICommand ExportCommand
        {
            get { return (ICommand)this.GetValue("ExportCommand"); }
            set { this.SetValue(value, "ExportCommand"); }
        }
        public ICommand ImportCommand
        {
            get { return (ICommand)this.GetValue("ImportCommand"); }
            set { this.SetValue(value, "ImportCommand"); }
        }
        public ICommand CommandPage
        {
            get { return (ICommand)this.GetValue("CommandPage"); }
            set { this.SetValue(value, "CommandPage"); }
        }
        public ICommand EditCommand
        {
            get { return (ICommand)this.GetValue("EditCommand"); }
            set { this.SetValue(value, "EditCommand"); }
        }
        public ICommand SettingsCommand
        {
            get { return (ICommand)this.GetValue("SettingsCommand"); }
            set { this.SetValue(value, "SettingsCommand"); }
        }
        /// <summary>
        /// 科室列表
        /// </summary>
        public Dictionary<object, object> KeShiMap
        {
            // The cast means a value stored under this key must be a Dictionary<object, object>,
            // or the getter throws InvalidCastException.
            get { return (Dictionary<object, object>)this.GetValue("KeShiMap"); }
            set { this.SetValue(value, "KeShiMap"); }
        }
        /// <summary>
        /// 科室ID
        /// </summary>
        public string KeShiId
        {
            get { return (string)this.GetValue("KeShiId"); }
            set { this.SetValue(value, "KeShiId"); }
        }
        /// <summary>
        /// 医师ID
        /// </summary>
        public string DoctorParams
        {
            get { return this.GetString("DoctorParams"); }
            set { this.SetValue(value, "DoctorParams"); }
        }
        /// <summary>
        /// 医师ID
        /// </summary>
        public string DoctorId
        {
            get { return this.GetString("DoctorId"); }
            set { this.SetValue(value, "DoctorId"); }
        }
        /// <summary>
        /// 病例列表
        /// </summary>
        public List<dynamic> PatientList
        {
            // Rows are dynamic, so member access on them is resolved at run time.
            get { return (List<dynamic>)this.GetValue("PatientList"); }
            set { this.SetValue(value, "PatientList"); }
        }
        /// <summary>
        /// 病例id
        /// </summary>
        public dynamic Patient
        {
            // Unlike the other getters, this one returns the stored value without a cast.
            get { return this.GetValue("Patient"); }
            set
            {
                // The value is stored before the handler runs, so the handler reads the new
                // Patient through the getter. The dynamic cast passes the value to ShowPatient (.5)
                // as a dynamic patient row, as the DIP page does on selection.
                this.SetValue(value, "Patient");
                this.ShowPatient(value);
            }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? Begin
        {
            // A nullable cast, so a null stored value reads back as no date.
            get { return (DateTime?)this.GetValue("Begin"); }
            set { this.SetValue(value, "Begin"); }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? End
        {
            get { return (DateTime?)this.GetValue("End"); }
            set { this.SetValue(value, "End"); }
        }
        /// <summary>
        /// Auto property outside the keyed store, like ExportPatientName.
        /// </summary>
        public Fragment Fragment { get; set; }
        /// <summary>
        /// 季度List
        /// </summary>
        public List<string> QuarterList
        {
            // The list order gives the index meanings used by SelectedQuarter.
            get { return (List<string>)this.GetValue("QuarterList"); }
            set { this.SetValue(value, "QuarterList"); }
        }
        /// <summary>
        /// 季度索引
        /// </summary>
        public int SelectedQuarter
        {
            get { return this.GetInt("SelectedQuarter"); }
            set
            {
                // The index is stored before Begin and End are derived from it.
                this.SetValue(value, "SelectedQuarter");
                // Indices 2 to 5 choose quarters of the current year. Index 6 or above would yield
                // a month above 12, and the DateTime constructor would throw
                // ArgumentOutOfRangeException.
                if (value >= 2)
                {
                    // Zero-based quarter: index 3 gives quarter 1, so the range starts in month 4
                    // and ends in month 6.
                    var quarter = value - 2;
                    var year = DateTime.Now.Year;
                    this.Begin = new DateTime(year, quarter * 3 + 1, 1);
                    // Takes the first day of the quarter's last month, adds a month and steps back
                    // a day to reach its end. For quarter 3, December 1 plus one month is January
                    // 1, minus one day is December 31.
                    this.End = new DateTime(year, quarter * 3 + 3, 1).AddMonths(1).AddDays(-1);
                }
                // Indices 0 and 1 pick month ranges. Indices at or above 2 were handled above and
                // match no case here.
                switch (value)
                {
                    case 0://按月查询
                        // Index 0 covers the current month, from its first day to its last, for
                        // example March 1 to March 31.
                        this.Begin = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                        this.End = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1);
                        break;
                    case 1://上个月
                        // Index 1 covers the previous month. In January, adding -1 month crosses
                        // into December of the previous year, so the year carries correctly.
                        this.Begin = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                        // The day before this month's first day is the last day of the previous
                        // month, so February's length and leap years need no special case.
                        this.End = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddDays(-1);
                        break;
                }
            }
        }
        /// <summary>
        /// 病人费用类型
        /// </summary>
        public Dictionary<object, object> CostTypeMap
        {
            get { return (Dictionary<object, object>)this.GetValue("CostTypeMap"); }
            set { this.SetValue(value, "CostTypeMap"); }
        }
        /// <summary>
        /// 医师列表
        /// </summary>
        public Dictionary<object, object> DoctorMap
        {
            get { return (Dictionary<object, object>)this.GetValue("DoctorMap"); }
            set { this.SetValue(value, "DoctorMap"); }
        }
        /// <summary>
        /// 护士列表
        /// </summary>
        public Dictionary<object, object> NurseMap
        {
            get { return (Dictionary<object, object>)this.GetValue("NurseMap"); }
            set { this.SetValue(value, "NurseMap"); }
        }
        /// <summary>
        /// 性别列表
        /// </summary>
        public Dictionary<object, object> SexMap
        {
            get { return (Dictionary<object, object>)this.GetValue("SexMap"); }
            set { this.SetValue(value, "SexMap"); }
        }

        public bool IsExportHeader
        {
            // Plain flag in the keyed store, read through GetBool.
            get { return GetBool("IsExportHeader"); }
            set { SetValue(value, "IsExportHeader"); }
        }

        public string HospName
        {
            get { return GetString("HospName"); }
            set { SetValue(value, "HospName"); }
        }

        public string WJWID
        {
            get { return GetString("WJWID"); }
            set { SetValue(value, "WJWID"); }
        }

        public string YLJGID
        {
            get { return GetString("YLJGID"); }
            set { SetValue(value, "YLJGID"); }
        }

        public string DefaultAddress
        {
            get { return GetString("DefaultAddress"); }
            set { SetValue(value, "DefaultAddress"); }
        }

        public Dictionary<string, string> CsvStyleMap
        {
            // Expression-bodied getter over the same store; the cast requires a Dictionary<string,
            // string> under this key.
            get => (Dictionary<string, string>)GetValue("CsvStyleMap");
            set { SetValue(value, "CsvStyleMap"); }
        }
    }
}
