/*
 * Backs a modal dialog for filling in or editing one patient surgery application. The constructor
 * builds a parameter string, the submit and cancel commands, the set of required fields (five
 * fixed names plus any listed in a system parameter) and the option lists behind the drop-downs.
 * SetPatientInfo or LoadData (also reached through SetExistingData) fills the properties, from
 * patient details or from a PatientSurgeryRec. OnSubmitCommand checks the fixed fields and then
 * the extra required ones, runs the ActionSubmited callback and closes Fragment. SaveInfo copies
 * the properties back onto a record, reading each doctor from a Selected* object that carries Id
 * and Name.
 */
using System;
using System.Dynamic;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;

using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.Surgery
{
    /// <summary>
    /// None of the bindable properties declares its own field: each one reads and writes through
    /// the base GetValue, GetString, GetLong and SetValue. Only the required-field set, the
    /// fragment and the callback are ordinary private fields.
    /// </summary>
    public class EditSurgeryApplyFgmVM : ModalViewModel
    {
        /// <summary>
        /// Names of properties that must be filled before submit. InitRequiredFeilds builds it once
        /// and OnSubmitCommand reads it. If initialisation throws before the set is assigned, it
        /// stays null and only the fixed checks in OnSubmitCommand run.
        /// </summary>
        private HashSet<string> requiredFeilds;

        /// <summary>
        /// One entry per required name, each a dynamic object with required = true and Name set to
        /// that name. The default set alone gives five entries, such as SurgeryName -&gt; {
        /// required: true, Name: "SurgeryName" }. It stays unassigned if InitRequiredFeilds fails.
        /// </summary>
        public IDictionary<string, object> CheckObject
        {
            get { return (IDictionary<string, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Steps run in this order: parameter string, commands, required fields, option lists. With
        /// WsjCode "W" and HospitalCode "H" on His.his, SurgeryParamsStr becomes "|W|H|".
        /// </summary>
        public EditSurgeryApplyFgmVM()
        {
            // 构建手术参数字符串
            SurgeryParamsStr = "|" + His.his.WsjCode + "|" + His.his.HospitalCode + "|";

            // Both commands end by calling Fragment.Close, so Fragment must be assigned before
            // either command can run.
            CommandSubmit = new ActionCommand(OnSubmitCommand, 500);
            CommandCancel = new ActionCommand(OnCancelCommand, 500);
            
            // 初始化必填字段列表
            InitRequiredFeilds();
            
            // 初始化 Dictionary 字段
            InitDictionary();
        }

        /// <summary>
        /// 初始化必填字段列表
        /// </summary>
        private void InitRequiredFeilds()
        {
            // A failure while reading the parameter or building CheckObject only raises an alert.
            // The constructor still completes and the view model is usable with whatever was
            // assigned before the failure.
            try
            {
                // 默认必填字段
                var defaultFeilds = "SurgeryName|SurgeryDate|SurgeryLevel|SurgeryDoctorId|AnesthesiaType";
                
                // 从参数读取，格式与 defaultFeilds 一样用 | 分割
                var paramFeilds = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100354, "");
                
                // A null, empty or whitespace-only parameter falls back to the five default names
                // alone.
                if (!string.IsNullOrWhiteSpace(paramFeilds))
                {
                    // Splitting on '|' and loading into a HashSet removes repeats:
                    // "Remark|ASA|Remark" gives { Remark, ASA }. The default string comparer is
                    // case-sensitive, so "remark" and "Remark" are kept as two names.
                    requiredFeilds = new HashSet<string>(paramFeilds.Split('|'));
                    // 取两者并集
                    foreach (var f in defaultFeilds.Split('|').ToList())
                    {
                        // Union worked through: the parameter "Remark|SurgeryName" plus the
                        // defaults gives Remark, SurgeryName, SurgeryDate, SurgeryLevel,
                        // SurgeryDoctorId and AnesthesiaType, six names, with SurgeryName added
                        // only once. The parameter can add names but can never drop a default.
                        if (!requiredFeilds.Contains(f))
                        {
                            requiredFeilds.Add(f);
                        }
                    }
                }
                else
                {
                    requiredFeilds = new HashSet<string>(defaultFeilds.Split('|'));
                }
                
                // The ExpandoObject is used through IDictionary so that member names can come from
                // runtime strings instead of being written as fixed identifiers.
                IDictionary<string, object> expand = new ExpandoObject();
                foreach (var feild in requiredFeilds)
                {
                    // Each label is a separate dynamic object, so the required flag and the Name
                    // can be read by member name from each entry.
                    dynamic label = new ExpandoObject();
                    label.required = true;
                    label.Name = feild;
                    expand[feild] = label;
                }
                
                // Assigned only after every entry is built, so CheckObject never holds a partly
                // filled dictionary.
                CheckObject = expand;
            }
            catch (Exception ex)
            {
                // Shows the fixed prefix followed by the exception text, then returns without
                // rethrowing.
                WdWinUtils.Alert("初始化必填字段失败: " + ex.Message, "错误");
            }
        }

        /// <summary>
        /// 手术申请号 (只读自动生成)
        /// </summary>
        public string ApplyNo
        {
            // Filled only by SetPatientInfo, as "SA" plus a timestamp. LoadData does not set it.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 申请时间
        /// </summary>
        public DateTime? ApplyDate
        {
            // Set to the current time by SetPatientInfo. LoadData does not touch it.
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 患者号.
        /// </summary>
        public string PatientId
        {
            // Held as text. SaveInfo turns it into a number with long.Parse, so it must contain
            // digits by then. LoadData fills it from the record's PatientId through ToString.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string PatientName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string PatientSex
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 年龄
        /// </summary>
        public string PatientAge
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 床号
        /// </summary>
        public string BedNo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 科室
        /// </summary>
        public string DeptName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术名称
        /// </summary>
        public string SurgeryName
        {
            // OnSubmitCommand checks this first. LoadData copies the record's Name into both this
            // and SurgeryNameInput, while SaveInfo writes back only SurgeryName.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 名称文本框 (编辑后的名称)
        /// </summary>
        public string SurgeryNameInput
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术编码
        /// </summary>
        public string SurgeryCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的手术
        /// </summary>
        public object SelectedSurgery
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedSurgery)); }
        }

        /// <summary>
        /// 手术时间
        /// </summary>
        public DateTime? SurgeryDate
        {
            // OnSubmitCommand rejects a null value. SaveInfo still substitutes the current time
            // for null and also copies this value into AnesthesiaBegin.
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术级别 (0=无, 1=一级, 2=二级, 3=三级, 4=四级)
        /// </summary>
        public string SurgeryLevel
        {
            // Holds a key of SurgeryLevelList. The "" placeholder key counts as not chosen in
            // OnSubmitCommand.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术类型
        /// </summary>
        public string SurgeryType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 危险等级 (优/好/一般/困难)
        /// </summary>
        public string DangerLevel
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否有阑尾
        /// </summary>
        public string Anyday
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 切口等级
        /// </summary>
        public string IncisionLevel
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 愈合等级
        /// </summary>
        public string HealingLevel
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 切口/院内 (切口/院内)
        /// </summary>
        public string IsInPlant
        {
            // Holds a key of IsInPlantList. SaveInfo maps "1" to 1 and every other value to 0, and
            // LoadData maps 1 back to "1" and every other value to "2".
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术医生
        /// </summary>
        public string Doctor
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术医生ID
        /// </summary>
        public long? SurgeryDoctorId
        {
            // The name SurgeryDoctorId is in the default required set, but OnSubmitCommand
            // validates SelectedSurgeryDoctor.Id instead. SaveInfo also takes the id from
            // SelectedSurgeryDoctor, not from this property.
            get { return GetLong(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的手术医生
        /// </summary>
        public object SelectedSurgeryDoctor
        {
            // Read only through dynamic members Id and Name, so any object exposing both works.
            // LoadData supplies an anonymous { Id, Name } object.
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedSurgeryDoctor)); }
        }

        /// <summary>
        /// 手术医生（技术等级）
        /// </summary>
        public string SurgeryDoctor
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的一助医生
        /// </summary>
        public object SelectedDoctor1
        {
            // Same Id/Name shape as the surgeon selection. OnSubmitCommand checks it only when
            // "SelectedDoctor1" is named in the required-field parameter.
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedDoctor1)); }
        }

        /// <summary>
        /// 一助医生ID
        /// </summary>
        public long? Doctor1Id
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 一助
        /// </summary>
        public string Doctor1
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的二助医生
        /// </summary>
        public object SelectedDoctor2
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedDoctor2)); }
        }

        /// <summary>
        /// 二助医生ID
        /// </summary>
        public long? Doctor2Id
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 二助
        /// </summary>
        public string Doctor2
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的三助医生
        /// </summary>
        public object SelectedDoctor3
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedDoctor3)); }
        }

        /// <summary>
        /// 三助医生ID
        /// </summary>
        public long? Doctor3Id
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 三助
        /// </summary>
        public string Doctor3
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 麻醉方式
        /// </summary>
        public string AnesthesiaType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的麻醉医生
        /// </summary>
        public object SelectedAnesthesiaDoctor
        {
            // Same Id/Name shape as the doctor selections. SaveInfo writes it to
            // AnesthesiaDoctorId and AnesthesiaDoctor only when it is not null.
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedAnesthesiaDoctor)); }
        }

        /// <summary>
        /// 麻醉医生ID
        /// </summary>
        public long? AnesthesiaDoctorId
        {
            get { return GetLong(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 麻醉医生
        /// </summary>
        public string AnesthesiaDoctor
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 术前诊断
        /// </summary>
        public string PreDiagnosis
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 术前诊断编码
        /// </summary>
        public string PreDiagnosisCode
        {
            // Stored together with PreDiagnosis in the record's PreZhenDuan as "code|name", and
            // split back apart by LoadData.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选中的术前诊断
        /// </summary>
        public object SelectedPreDiagnosis
        {
            // LoadData rebuilds it as an anonymous object with DiagnoseNum, Name and empty
            // DiagnoseCode and DiagnoseName. SaveInfo does not read it.
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedPreDiagnosis)); }
        }

        /// <summary>
        /// ASA分级
        /// </summary>
        public string ASA
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 麻醉用药
        /// </summary>
        public string AnesthesiaDrug
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 术前医嘱
        /// </summary>
        public string PreMedication
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 体位
        /// </summary>
        public string TiWei
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 输血方式 (无/异体血/自体血)
        /// </summary>
        public string TransfusionType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 预计失血 (ml)
        /// </summary>
        public string ExpectedBloodLoss
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 抗菌药使用
        /// </summary>
        public string AntibioticUse
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药物使用天数
        /// </summary>
        public string DrugDay
        {
            // Text that SaveInfo parses with int.Parse. Null or "" is saved as null, any other
            // value must be an integer.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药物过敏史
        /// </summary>
        public string DrugAllergy
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 食物过敏史
        /// </summary>
        public string FoodAllergy
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Comorbidities
        /// </summary>
        public string Comorbidities
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 传染病史
        /// </summary>
        public string InfectiousDisease
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 吸烟史
        /// </summary>
        public string SmokingHistory
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 饮酒史
        /// </summary>
        public string AlcoholHistory
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术史
        /// </summary>
        public string PreviousSurgeryHistory
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术参数字符串
        /// </summary>
        public string SurgeryParamsStr
        {
            // Built once in the constructor from His.his.WsjCode and His.his.HospitalCode, with
            // '|' before, between and after the two values.
            get { return GetString(); }
            set { SetValue(value); }
        }

        #region Dictionary 字段

        /// <summary>
        /// 手术级别列表 (0=无, 1=一级, 2=二级, 3=三级, 4=四级)
        /// </summary>
        public Dictionary<object, object> SurgeryLevelList
        {
            // Each list maps the stored key to the label shown. The property it pairs with holds
            // the key, not the label.
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 手术类型列表
        /// </summary>
        public Dictionary<object, object> SurgeryTypeList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 危险等级列表 (优/好/一般/困难)
        /// </summary>
        public Dictionary<object, object> DangerLevelList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否有阑尾列表
        /// </summary>
        public Dictionary<object, object> AnydayList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 切口等级列表
        /// </summary>
        public Dictionary<object, object> IncisionLevelList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 切口/院内列表 (切口/院内)
        /// </summary>
        public Dictionary<object, object> IsInPlantList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 麻醉方式列表
        /// </summary>
        public Dictionary<object, object> AnesthesiaTypeList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// ASA分级列表
        /// </summary>
        public Dictionary<object, object> ASAMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 体位列表
        /// </summary>
        public Dictionary<object, object> TiWeiList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 输血方式列表 (无/异体血/自体血)
        /// </summary>
        public Dictionary<object, object> TransfusionTypeList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 抗菌药使用列表
        /// </summary>
        public Dictionary<object, object> AntibioticUseList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 传染病史列表
        /// </summary>
        public Dictionary<object, object> InfectiousDiseaseList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 吸烟史列表
        /// </summary>
        public Dictionary<object, object> SmokingHistoryList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 饮酒史列表
        /// </summary>
        public Dictionary<object, object> AlcoholHistoryList
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        #endregion

        /// <summary>
        /// Both OnSubmitCommand and OnCancelCommand call Close on this, so whoever creates the view
        /// model must assign it first.
        /// </summary>
        public EditSurgeryApplyFgm Fragment
        {
            get { return fgm; }
            set { fgm = value; }
        }

        /// <summary>
        /// 科室医生参数
        /// </summary>
        public string DeptDoctorParam
        {
            // Set to His.his.DepartmentId by both SetPatientInfo and LoadData.
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 设置已有数据
        /// </summary>
        /// <param name="surgery"></param>
        public void SetExistingData(PatientSurgeryRec surgery)
        {
            // A null record is ignored. Otherwise this behaves exactly like LoadData, which
            // repeats the same null check.
            if (surgery == null)
                return;

            LoadData(surgery);
        }

        /// <summary>
        /// Called with this view model only after every check in OnSubmitCommand passes and before
        /// the fragment closes, so the handler can still read all properties. Null means nothing is
        /// called.
        /// </summary>
        public Action<EditSurgeryApplyFgmVM> ActionSubmited
        {
            get { return actionSubmited; }
            set { actionSubmited = value; }
        }

        public ICommand CommandSubmit
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandCancel
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        private void InitDictionary()
        {
            // Every list starts with "" -> "--请选择--". Choosing the placeholder sets the property
            // to "", which OnSubmitCommand's IsNullOrEmpty checks treat as missing for
            // SurgeryLevel and AnesthesiaType.
            SurgeryLevelList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "0", "无" },
                { "1", "一级" },
                { "2", "二级" },
                { "3", "三级" },
                { "4", "四级" }
            };

            SurgeryTypeList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "择期" },
                { "2", "急诊" },
                { "3", "限期" },
                { "4", "其他" }
            };

            DangerLevelList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "优" },
                { "2", "好" },
                { "3", "一般" },
                { "4", "困难" }
            };

            AnydayList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "有阑尾" },
                { "2", "无阑尾" },
                { "3", "其他" }
            };

            IncisionLevelList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "一级" },
                { "2", "二级" },
                { "3", "三级" },
                { "4", "四级" }
            };

            // Keys "1" and "2" match the mapping to and from the record's Inplant number in
            // SaveInfo and LoadData.
            IsInPlantList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "切口" },
                { "2", "院内" }
            };

            AnesthesiaTypeList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "局部麻醉" },
                { "2", "全身麻醉" },
                { "3", "神经阻滞" },
                { "4", "椎管内麻醉" },
                { "5", "复合麻醉" },
                { "6", "吸入麻醉" }
            };

            // Keys combine a class digit with an optional "E" suffix, for example "3E" shown as
            // "IIIE". "P" and "E" stand alone as their own keys.
            ASAMap = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "I" },
                { "2", "II" },
                { "3", "III" },
                { "4", "IV" },
                { "5", "V" },
                { "6", "VI" },
                { "P", "P" },
                { "E", "E" },
                { "1E", "IE" },
                { "2E", "IIE" },
                { "3E", "IIIE" },
                { "4E", "IVE" }
            };

            // Key and label are the same text, so TiWei holds and saves the displayed wording
            // itself.
            TiWeiList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "平卧位", "平卧位" },
                { "半卧位", "半卧位" },
                { "头高位", "头高位" },
                { "头低位", "头低位" },
                { "左侧卧位", "左侧卧位" },
                { "右侧卧位", "右侧卧位" },
                { "前倾卧位", "前倾卧位" },
                { "截石位", "截石位" }
            };

            TransfusionTypeList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "无" },
                { "2", "异体血" },
                { "3", "自体血" }
            };

            AntibioticUseList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "无" },
                { "2", "预防用药" },
                { "3", "治疗用药" },
                { "4", "I类切口预防" },
                { "5", "II类切口预防" },
                { "6", "III类切口预防" }
            };

            InfectiousDiseaseList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "无" },
                { "2", "乙肝" },
                { "3", "丙肝" },
                { "4", "HIV" },
                { "5", "梅毒" },
                { "6", "其他" },
                { "7", "有" }
            };

            SmokingHistoryList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "无" },
                { "2", "有" },
                { "3", "其他" }
            };

            AlcoholHistoryList = new Dictionary<object, object>
            {
                { "", "--请选择--" },
                { "1", "无" },
                { "2", "有" },
                { "3", "其他" }
            };
        }

        /// <summary>
        /// 提交命令
        /// </summary>
        private void OnSubmitCommand(object e)
        {
            // Checks run in a fixed order: name, date, level, surgeon, anesthesia type, then the
            // extra required names. The first failure shows a warning and returns without calling
            // the callback or closing. This method does not write to any record.
            if (string.IsNullOrEmpty(SurgeryName))
            {
                ShowErrorMsg("请选择手术名称", IconType.Warning);
                return;
            }

            var surgeryDate = SurgeryDate;
            if (surgeryDate == null)
            {
                ShowErrorMsg("请选择手术时间", IconType.Warning);
                return;
            }

            if (string.IsNullOrEmpty(SurgeryLevel))
            {
                ShowErrorMsg("请选择手术级别", IconType.Warning);
                return;
            }

            if (SelectedSurgeryDoctor == null)
            {
                ShowErrorMsg("请选择手术医生", IconType.Warning);
                return;
            }

            // Id is read dynamically and parsed through ToString, so a boxed long, an int or
            // numeric text all work. A null Id or an Id of 0 gets the same message as having no
            // selection.
            var doctorId = ((dynamic)SelectedSurgeryDoctor).Id;
            if (doctorId == null || long.Parse(doctorId.ToString()) == 0)
            {
                ShowErrorMsg("请选择手术医生", IconType.Warning);
                return;
            }

            if (string.IsNullOrEmpty(AnesthesiaType))
            {
                ShowErrorMsg("请选择麻醉方式", IconType.Warning);
                return;
            }

            // Covers only the names added through the system parameter. The five defaults were
            // already checked above.
            if (requiredFeilds != null)
            {
                // These five names are skipped here because the checks above cover them. For
                // SurgeryDoctorId, that means the SurgeryDoctorId property itself is never
                // consulted.
                var checkedFeilds = new HashSet<string> { "SurgeryName", "SurgeryDate", "SurgeryLevel", "SurgeryDoctorId", "AnesthesiaType" };
                foreach (var feild in requiredFeilds)
                {
                    if (checkedFeilds.Contains(feild))
                        continue;
                    // Looks up a public instance property by its exact, case-sensitive name. A
                    // name that matches no property is skipped without a message.
                    var prop = GetType().GetProperty(feild);
                    if (prop == null)
                        continue;
                    var value = prop.GetValue(this, null);
                    // Only null and "" count as empty. A string of spaces passes, and non-string
                    // values are checked only for null. For example, Remark = "" shows "请填写必填项:
                    // Remark" and stops the submit.
                    if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
                    {
                        ShowErrorMsg("请填写必填项: " + feild, IconType.Warning);
                        return;
                    }
                }
            }

            // The callback runs before Close so the handler sees the view model while the dialog
            // is still open.
            actionSubmited?.Invoke(this);
            Fragment.Close();
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        private void OnCancelCommand(object obj)
        {
            // Closes without calling ActionSubmited, so no caller is told about the edits and
            // nothing is saved by this method.
            Fragment.Close();
        }

        /// <summary>
        /// 设置患者基本信息
        /// </summary>
        public void SetPatientInfo(string patientId, string patientName, string patientSex, string patientAge, string bedNo, string deptName)
        {
            // Used for a new application: it fills the patient fields and then stamps ApplyDate
            // and ApplyNo. ApplyNo is "SA" followed by 14 digits running from year to second, so
            // two calls within the same second produce the same number.
            PatientId = patientId;
            PatientName = patientName;
            PatientSex = patientSex;
            PatientAge = patientAge;
            BedNo = bedNo;
            DeptName = deptName;
            DeptDoctorParam = His.his.DepartmentId;

            // 设置申请时间
            ApplyDate = DateTime.Now;
            
            // 生成手术申请号
            ApplyNo = "SA" + DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// 保存信息到 PatientSurgeryRec
        /// </summary>
        public void SaveInfo(PatientSurgeryRec surgery)
        {
            // A null record is left alone. Otherwise the listed fields on the passed record are
            // overwritten in place.
            if (surgery == null)
                return;
            
            surgery.HospCode = His.his.HospitalCode;
            // PatientId must hold digits at this point, because long.Parse throws on null or
            // non-numeric text.
            surgery.PatientId = long.Parse(PatientId);
            surgery.Code = SurgeryCode;
            surgery.Name = SurgeryName;
            surgery.SurgeryDate = SurgeryDate ?? DateTime.Now;
            surgery.SurgeryLevel = SurgeryLevel;
            surgery.SurgeryType = SurgeryType;
            surgery.DangerLevel = DangerLevel;
            surgery.IncisionLevel = IncisionLevel;
            surgery.AnesthesiaType = AnesthesiaType;

            // Each role is copied only when it has a selection. A null selection leaves that
            // role's existing values on the record unchanged, so it does not clear them.
            if (SelectedSurgeryDoctor != null)
            {
                surgery.DoctorId = ((dynamic)SelectedSurgeryDoctor).Id;
                surgery.Doctor = ((dynamic)SelectedSurgeryDoctor).Name;
            }
            if (SelectedDoctor1 != null)
            {
                surgery.Doctor1Id = ((dynamic)SelectedDoctor1).Id;
                surgery.Doctor1 = ((dynamic)SelectedDoctor1).Name;
            }
            if (SelectedDoctor2 != null)
            {
                surgery.Doctor2Id = ((dynamic)SelectedDoctor2).Id;
                surgery.Doctor2 = ((dynamic)SelectedDoctor2).Name;
            }
            if (SelectedDoctor3 != null)
            {
                surgery.Doctor3Id = ((dynamic)SelectedDoctor3).Id;
                surgery.Doctor3 = ((dynamic)SelectedDoctor3).Name;
            }
            if (SelectedAnesthesiaDoctor != null)
            {
                surgery.AnesthesiaDoctorId = ((dynamic)SelectedAnesthesiaDoctor).Id;
                surgery.AnesthesiaDoctor = ((dynamic)SelectedAnesthesiaDoctor).Name;
            }

            // Anesthesia begin is taken straight from SurgeryDate, so it stays null when
            // SurgeryDate is null, unlike surgery.SurgeryDate above.
            surgery.AnesthesiaBegin = SurgeryDate;
            // Joins code and name with '|': code "X1" and name "Y" give "X1|Y", and both null give
            // "|". LoadData splits this format back apart.
            surgery.PreZhenDuan = (PreDiagnosisCode ?? "") + "|" + (PreDiagnosis ?? "");
            surgery.TiWei = TiWei;
            surgery.Anyday = Anyday;
            // Round trip: "1" saves as 1 and loads back as "1"; "2", "" or null save as 0 and load
            // back as "2".
            surgery.Inplant = IsInPlant == "1" ? 1 : 0;
            surgery.DrugDay = string.IsNullOrEmpty(DrugDay) ? null : int.Parse(DrugDay);
            surgery.Remark = Remark;
        }

        /// <summary>
        /// 加载数据到界面
        /// </summary>
        public void LoadData(PatientSurgeryRec surgery)
        {
            if (surgery == null)
                return;

            // Sets the department from His.his, as SetPatientInfo does, before copying the
            // record's fields.
            DeptDoctorParam = His.his.DepartmentId;

            PatientId = surgery.PatientId.ToString();
            SurgeryCode = surgery.Code;
            SurgeryName = surgery.Name;
            SurgeryNameInput = surgery.Name;
            SurgeryDate = surgery.SurgeryDate;
            SurgeryLevel = surgery.SurgeryLevel;
            SurgeryType = surgery.SurgeryType;
            DangerLevel = surgery.DangerLevel;
            Anyday = surgery.Anyday;
            IncisionLevel = surgery.IncisionLevel;
            HealingLevel = surgery.HealingLevel;
            AnesthesiaType = surgery.AnesthesiaType;
            
            // Only a positive id creates a selection. A null or zero id leaves whatever selection
            // was already on the view model.
            if (surgery.DoctorId != null && surgery.DoctorId > 0)
            {
                // The anonymous object exposes Id and Name, the two members that OnSubmitCommand
                // and SaveInfo read through dynamic.
                SelectedSurgeryDoctor = new { Id = surgery.DoctorId, Name = surgery.Doctor };
            }
            if (surgery.Doctor1Id != null && surgery.Doctor1Id > 0)
            {
                SelectedDoctor1 = new { Id = surgery.Doctor1Id, Name = surgery.Doctor1 };
            }
            if (surgery.Doctor2Id != null && surgery.Doctor2Id > 0)
            {
                SelectedDoctor2 = new { Id = surgery.Doctor2Id, Name = surgery.Doctor2 };
            }
            if (surgery.Doctor3Id != null && surgery.Doctor3Id > 0)
            {
                SelectedDoctor3 = new { Id = surgery.Doctor3Id, Name = surgery.Doctor3 };
            }
            if (surgery.AnesthesiaDoctorId != null && surgery.AnesthesiaDoctorId > 0)
            {
                SelectedAnesthesiaDoctor = new { Id = surgery.AnesthesiaDoctorId, Name = surgery.AnesthesiaDoctor };
            }
            
            TiWei = surgery.TiWei;
            // Any Inplant other than 1, including null, shows as "2".
            IsInPlant = surgery.Inplant == 1 ? "1" : "2";
            DrugDay = surgery.DrugDay?.ToString();
            Remark = surgery.Remark;

            // Skipped for null or "", which leaves the diagnosis properties as they were.
            if (!string.IsNullOrEmpty(surgery.PreZhenDuan))
            {
                var parts = surgery.PreZhenDuan.Split('|');
                PreDiagnosisCode = parts.Count() > 0 ? parts[0] : "";
                // "X1|Y" gives code "X1" and name "Y". Text without '|', such as "Y", gives "Y"
                // for both code and name. "|" gives "" for both.
                PreDiagnosis = parts.Count() > 1 ? parts[1] : parts[0];
                SelectedPreDiagnosis = new { DiagnoseNum = PreDiagnosisCode, Name = PreDiagnosis, DiagnoseCode = "", DiagnoseName = "" };
            }
        }

        /// <summary>
        /// Plain backing field for Fragment, kept outside the GetValue/SetValue store.
        /// </summary>
        private EditSurgeryApplyFgm fgm;
        /// <summary>
        /// Plain backing field for ActionSubmited, invoked only by OnSubmitCommand.
        /// </summary>
        private Action<EditSurgeryApplyFgmVM> actionSubmited;
    }
}
