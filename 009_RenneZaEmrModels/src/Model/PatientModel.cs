/*
 * Holds one patient record as typed C# properties whose values live in the DictionaryModel base
 * rather than in fields of this class. Every property follows one pattern. The getter reads the
 * base store by a string key spelled like the property's own name, either through a typed helper
 * (GetString, GetInt, GetLong, GetBool, GetDateTime) or through GetValue plus a cast for nullable
 * and decimal types. The setter hands the value and the same key to SetValue. Newtonsoft.Json
 * reads and writes the object through these properties, so a JSON field name, a property and a
 * dictionary key line up only because their text matches. No call order is required; the base
 * store is the only state, and nothing here copies one entry into another.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Model
{
    /// <summary>
    /// Declares no fields and no constructor, so every value a PatientModel carries passes through
    /// the base class's keyed store. Adding a patient attribute means adding a property of the same
    /// shape. Its getter uses a Get helper or a GetValue cast, its setter calls SetValue with the
    /// same key, and it carries [JsonProperty] like its neighbours so Newtonsoft.Json writes it
    /// under the property name.
    /// </summary>
    public class PatientModel : DictionaryModel
    {
        /// <summary>
        ///病人Id
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // The literal "Id" here must match the one in the setter below. If the two ever
            // differ, the getter reads an entry the setter never writes, and the property silently
            // stops round-tripping. Id and PatientId, further down, use separate keys, so
            // assigning one leaves the other as it was.
            get { return GetLong("Id"); }
            // SetValue takes the value first and the key second. Every setter in this class keeps
            // that order, so a new property should follow it rather than the key-only form the
            // getter uses.
            set { SetValue(value, "Id"); }
        }
        /// <summary>
        ///院区
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            // HospCode and HospitalCode, further down, are stored under different keys. Nothing in
            // this class fills one from the other, so code that reads one of them sees only what
            // was written to that same key.
            get { return GetString("HospCode"); }
            set { SetValue(value, "HospCode"); }
        }
        /// <summary>
        ///医疗类别键值
        /// </summary>
        [JsonProperty]
        public string PayType
        {
            // [JsonProperty] is given no name, so Newtonsoft.Json uses the property name and this
            // travels as "PayType" in JSON. Renaming the property would change that JSON name but
            // not the dictionary key "PayType". The key changes only if both string literals are
            // edited too.
            get { return GetString("PayType"); }
            set { SetValue(value, "PayType"); }
        }
        /// <summary>
        ///病案号
        /// </summary>
        [JsonProperty]
        public string CaseCode
        {
            get { return GetString("CaseCode"); }
            set { SetValue(value, "CaseCode"); }
        }
        /// <summary>
        ///病人唯一编号，如：门诊编号，住院编号，体检编号等
        /// </summary>
        [JsonProperty]
        public string PatientCode
        {
            get { return GetString("PatientCode"); }
            set { SetValue(value, "PatientCode"); }
        }
        /// <summary>
        ///入院次数
        /// </summary>
        [JsonProperty]
        public int ZyTimes
        {
            // ZyTimes is a plain int read through GetInt, so the property can never be null.
            // ZyCount, further down, is an int? read by casting GetValue and can be null. The two
            // sit under different keys and are not kept in step by any code here.
            get { return GetInt("ZyTimes"); }
            set { SetValue(value, "ZyTimes"); }
        }
        /// <summary>
        ///床位号
        /// </summary>
        [JsonProperty]
        public string BedCode
        {
            // BedCode, BedNo, RuYuanBedId and ChuYuanBedId are four separate string entries.
            // Writing one leaves the other three untouched, so callers have to agree on which key
            // holds the current bed.
            get { return GetString("BedCode"); }
            set { SetValue(value, "BedCode"); }
        }
        /// <summary>
        ///姓名
        /// </summary>
        [JsonProperty]
        public string Name
        {
            // Name, PyCode and WbCode are independent entries. Nothing here derives the two code
            // strings from Name, so assigning a new Name leaves PyCode and WbCode holding whatever
            // was set before.
            get { return GetString("Name"); }
            set { SetValue(value, "Name"); }
        }
        /// <summary>
        ///姓名拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            get { return GetString("PyCode"); }
            set { SetValue(value, "PyCode"); }
        }
        /// <summary>
        ///姓名五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode
        {
            get { return GetString("WbCode"); }
            set { SetValue(value, "WbCode"); }
        }
        /// <summary>
        ///年龄（单位：岁）
        /// </summary>
        [JsonProperty]
        public int Age
        {
            // Age is a plain int, while AgeMonth and AgeDay are int? and AgeMonthDay and BabyAge
            // are strings, each under its own key. For example, setting Age to 3 changes only the
            // "Age" entry; none of the other age fields is recomputed from it.
            get { return GetInt("Age"); }
            set { SetValue(value, "Age"); }
        }
        /// <summary>
        ///性别
        /// </summary>
        [JsonProperty]
        public string Sex
        {
            // Sex and SexName, near the end, are separate string entries. The class does no
            // mapping between a code and its display name, so both must be written if both are
            // read.
            get { return GetString("Sex"); }
            set { SetValue(value, "Sex"); }
        }
        /// <summary>
        ///出生日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BirthDate
        {
            // The cast to DateTime? takes GetValue's result as it comes, so if GetValue returns
            // null the property reads as null. Birthday, further down, is a second date entry
            // under a different key, and setting BirthDate does not change it.
            get { return (DateTime?)GetValue("BirthDate"); }
            set { SetValue(value, "BirthDate"); }
        }
        /// <summary>
        ///出生地点
        /// </summary>
        [JsonProperty]
        public string BirthPlace
        {
            get { return GetString("BirthPlace"); }
            set { SetValue(value, "BirthPlace"); }
        }
        /// <summary>
        ///民族
        /// </summary>
        [JsonProperty]
        public string EthnicGroup
        {
            get { return GetString("EthnicGroup"); }
            set { SetValue(value, "EthnicGroup"); }
        }
        /// <summary>
        ///国籍
        /// </summary>
        [JsonProperty]
        public string Nationality
        {
            get { return GetString("Nationality"); }
            set { SetValue(value, "Nationality"); }
        }
        /// <summary>
        ///证件类型
        /// </summary>
        [JsonProperty]
        public string IdType
        {
            get { return GetString("IdType"); }
            set { SetValue(value, "IdType"); }
        }
        /// <summary>
        ///身份证号（或相关证件号码）
        /// </summary>
        [JsonProperty]
        public string IdNo
        {
            // IdNo, CardId and YiLiaoIdNo are three distinct string entries. The class neither
            // copies nor compares them, so a record can hold different values in each.
            get { return GetString("IdNo"); }
            set { SetValue(value, "IdNo"); }
        }
        /// <summary>
        ///职业
        /// </summary>
        [JsonProperty]
        public string Occupation
        {
            // Occupation and Profession, further down, are stored under separate keys and are not
            // synchronised. Writing one leaves the other as it was.
            get { return GetString("Occupation"); }
            set { SetValue(value, "Occupation"); }
        }
        /// <summary>
        ///婚姻
        /// </summary>
        [JsonProperty]
        public string Marital
        {
            get { return GetString("Marital"); }
            set { SetValue(value, "Marital"); }
        }
        /// <summary>
        ///工作单位名称
        /// </summary>
        [JsonProperty]
        public string EmpName
        {
            get { return GetString("EmpName"); }
            set { SetValue(value, "EmpName"); }
        }
        /// <summary>
        ///工作单位电话
        /// </summary>
        [JsonProperty]
        public string EmpTel
        {
            get { return GetString("EmpTel"); }
            set { SetValue(value, "EmpTel"); }
        }
        /// <summary>
        ///工作单位邮编
        /// </summary>
        [JsonProperty]
        public string EmpPostcode
        {
            get { return GetString("EmpPostcode"); }
            set { SetValue(value, "EmpPostcode"); }
        }
        /// <summary>
        ///联系人姓名
        /// </summary>
        [JsonProperty]
        public string Contacts
        {
            get { return GetString("Contacts"); }
            set { SetValue(value, "Contacts"); }
        }
        /// <summary>
        ///联系人关系
        /// </summary>
        [JsonProperty]
        public string ContactsType
        {
            get { return GetString("ContactsType"); }
            set { SetValue(value, "ContactsType"); }
        }
        /// <summary>
        ///联系人地址
        /// </summary>
        [JsonProperty]
        public string ContactsAddress
        {
            get { return GetString("ContactsAddress"); }
            set { SetValue(value, "ContactsAddress"); }
        }
        /// <summary>
        ///联系人电话
        /// </summary>
        [JsonProperty]
        public string ContactsTel
        {
            // ContactsTel, Tel and Telephone are three separate string entries. The class gives no
            // precedence between them; each reads back only what was written under its own key.
            get { return GetString("ContactsTel"); }
            set { SetValue(value, "ContactsTel"); }
        }
        /// <summary>
        ///户口地址
        /// </summary>
        [JsonProperty]
        public string HkAddress
        {
            get { return GetString("HkAddress"); }
            set { SetValue(value, "HkAddress"); }
        }
        /// <summary>
        ///户口地址邮箱
        /// </summary>
        [JsonProperty]
        public string HkPostcode
        {
            get { return GetString("HkPostcode"); }
            set { SetValue(value, "HkPostcode"); }
        }
        /// <summary>
        ///户口地址电话
        /// </summary>
        [JsonProperty]
        public string HkTel
        {
            get { return GetString("HkTel"); }
            set { SetValue(value, "HkTel"); }
        }
        /// <summary>
        ///入院时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RuYuanDate
        {
            // RuYuanDate is a non-nullable DateTime read through GetDateTime, so it always yields
            // a DateTime value. ChuYuanDate, a little further down, is DateTime? and can read as
            // null. EnterTime and InqzDate are two more date entries under their own keys and are
            // not filled from this one.
            get { return GetDateTime("RuYuanDate"); }
            set { SetValue(value, "RuYuanDate"); }
        }
        /// <summary>
        ///入院类型
        /// </summary>
        [JsonProperty]
        public string RuYuanType
        {
            get { return GetString("RuYuanType"); }
            set { SetValue(value, "RuYuanType"); }
        }
        /// <summary>
        ///ID_DEPT_STAY
        /// </summary>
        [JsonProperty]
        public long DeptId
        {
            // DeptId is a long read through GetLong, while EnterDeptId and LeaveDeptId further
            // down are strings. An id held in one form is not converted into the other by this
            // class.
            get { return GetLong("DeptId"); }
            set { SetValue(value, "DeptId"); }
        }
        /// <summary>
        ///出院时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ChuYuanDate
        {
            // Nullable, like LeaveTime further down, which is a separate entry. Assigning one of
            // these dates does not set the other.
            get { return (DateTime?)GetValue("ChuYuanDate"); }
            set { SetValue(value, "ChuYuanDate"); }
        }
        /// <summary>
        ///出院状态
        /// </summary>
        [JsonProperty]
        public string ChuYuanStatus
        {
            // ChuYuanStatus, LeaveStatus, RuYuanStatus and EnterStatus are all free strings under
            // different keys. The class does not check them against any code list or against
            // Status.
            get { return GetString("ChuYuanStatus"); }
            set { SetValue(value, "ChuYuanStatus"); }
        }
        /// <summary>
        ///死亡原因
        /// </summary>
        [JsonProperty]
        public string Deadreson
        {
            get { return GetString("Deadreson"); }
            set { SetValue(value, "Deadreson"); }
        }
        /// <summary>
        ///科主任
        /// </summary>
        [JsonProperty]
        public long? KzrDoctorId
        {
            // Of the five doctor ids, only ZyDoctorId is a plain long read by GetLong.
            // KzrDoctorId, ZrDoctorId, ZzDoctorId and SxDoctorId are long? read by casting
            // GetValue, so only these four can come back null.
            get { return (long?)GetValue("KzrDoctorId"); }
            set { SetValue(value, "KzrDoctorId"); }
        }
        /// <summary>
        ///主任医师
        /// </summary>
        [JsonProperty]
        public long? ZrDoctorId
        {
            get { return (long?)GetValue("ZrDoctorId"); }
            set { SetValue(value, "ZrDoctorId"); }
        }
        /// <summary>
        ///主治医师
        /// </summary>
        [JsonProperty]
        public long? ZzDoctorId
        {
            get { return (long?)GetValue("ZzDoctorId"); }
            set { SetValue(value, "ZzDoctorId"); }
        }
        /// <summary>
        ///医师ID
        /// </summary>
        [JsonProperty]
        public long ZyDoctorId
        {
            // ZyDoctorName, near the end, is a separate string entry. Setting this id does not
            // look up or change the stored name.
            get { return GetLong("ZyDoctorId"); }
            set { SetValue(value, "ZyDoctorId"); }
        }
        /// <summary>
        ///实习医生
        /// </summary>
        [JsonProperty]
        public long? SxDoctorId
        {
            get { return (long?)GetValue("SxDoctorId"); }
            set { SetValue(value, "SxDoctorId"); }
        }
        /// <summary>
        ///护理ID
        /// </summary>
        [JsonProperty]
        public string NurseIds
        {
            // NurseIds is a single string entry. This class does no splitting or joining, so any
            // list format inside it is set by whoever writes it.
            get { return GetString("NurseIds"); }
            set { SetValue(value, "NurseIds"); }
        }
        /// <summary>
        ///病人状态：正常=1，病危（在院）=2，危重（在院）=3，离院（临时）=4，出院=5，死亡=6，封存=7
        /// </summary>
        [JsonProperty]
        public int Status
        {
            // Status and PatientStatus, near the end, are both plain ints under different keys.
            // Setting Status to 5 leaves PatientStatus unchanged, and the reverse also holds.
            get { return GetInt("Status"); }
            set { SetValue(value, "Status"); }
        }
        /// <summary>
        ///病例状态：未完成=0，申请修改=1，已修改=2，已完成=3，归档=4，封存=5
        /// </summary>
        [JsonProperty]
        public int CaseStatus
        {
            // The setter passes any int through without a range check. A value outside the listed
            // codes, such as 9, is stored like any other. The class checks no transitions between
            // codes, and changing CaseStatus does not touch Status.
            get { return GetInt("CaseStatus"); }
            set { SetValue(value, "CaseStatus"); }
        }
        /// <summary>
        ///操作人Id
        /// </summary>
        [JsonProperty]
        public long OpUserId
        {
            // OpUserId and OpUserName are assigned separately. Setting the id does not fill in the
            // name.
            get { return GetLong("OpUserId"); }
            set { SetValue(value, "OpUserId"); }
        }
        /// <summary>
        ///操作人姓名
        /// </summary>
        [JsonProperty]
        public string OpUserName
        {
            get { return GetString("OpUserName"); }
            set { SetValue(value, "OpUserName"); }
        }
        /// <summary>
        ///病人状态更新时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime UpdateTime
        {
            // No setter in this class refreshes UpdateTime. It changes only when it is assigned
            // directly, so code that edits other fields must set it itself if it is meant to track
            // those edits.
            get { return GetDateTime("UpdateTime"); }
            set { SetValue(value, "UpdateTime"); }
        }
        /// <summary>
        ///病例当前是否属于月子病人
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsPuerpera
        {
            // A bool? read by cast, so it has three states: true, false, and null when GetValue
            // returns null. The JavaBoolConvert attribute governs only how Newtonsoft.Json reads
            // and writes the JSON value; it plays no part in this getter.
            get { return (bool?)GetValue("IsPuerpera"); }
            set { SetValue(value, "IsPuerpera"); }
        }
        /// <summary>
        ///his_id
        /// </summary>
        [JsonProperty]
        public string HisId
        {
            get { return GetString("HisId"); }
            set { SetValue(value, "HisId"); }
        }
        /// <summary>
        ///病情 危<危重<病危 
        /// </summary>
        [JsonProperty]
        public string BingQing
        {
            // BingQing is free text under its own key. IfWz, a bool? further down, is not derived
            // from it, and neither is Status.
            get { return GetString("BingQing"); }
            set { SetValue(value, "BingQing"); }
        }
        /// <summary>
        ///月 
        /// </summary>
        [JsonProperty]
        public int? AgeMonth
        {
            get { return (int?)GetValue("AgeMonth"); }
            set { SetValue(value, "AgeMonth"); }
        }
        /// <summary>
        ///住院天数 yyyy.hh.dd
        /// </summary>
        [JsonProperty]
        public int? AgeDay
        {
            get { return (int?)GetValue("AgeDay"); }
            set { SetValue(value, "AgeDay"); }
        }
        /// <summary>
        ///转科
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfJrlj
        {
            get { return (bool?)GetValue("IfJrlj"); }
            set { SetValue(value, "IfJrlj"); }
        }
        /// <summary>
        ///离院原因
        /// </summary>
        [JsonProperty]
        public string Ljtcyy
        {
            get { return GetString("Ljtcyy"); }
            set { SetValue(value, "Ljtcyy"); }
        }
        /// <summary>
        ///是否临床管理
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsClinicalManage
        {
            // A plain bool read through GetBool, so unlike IsPuerpera it has only two states.
            // IsZyzj, IsZyzlsb, IsZyzljs, IsBzsh and IfSz share this shape; the remaining
            // bool-typed properties here are bool? and read by casting GetValue.
            get { return GetBool("IsClinicalManage"); }
            set { SetValue(value, "IsClinicalManage"); }
        }
        /// <summary>
        ///是否中转接
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsZyzj
        {
            get { return GetBool("IsZyzj"); }
            set { SetValue(value, "IsZyzj"); }
        }

        /// <summary>
        ///是否中转离开
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsZyzlsb
        {
            get { return GetBool("IsZyzlsb"); }
            set { SetValue(value, "IsZyzlsb"); }
        }
        /// <summary>
        ///是否转移接收
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsZyzljs
        {
            get { return GetBool("IsZyzljs"); }
            set { SetValue(value, "IsZyzljs"); }
        }
        /// <summary>
        ///是否本市户口
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsBzsh
        {
            get { return GetBool("IsBzsh"); }
            set { SetValue(value, "IsBzsh"); }
        }
        /// <summary>
        ///是否为婴儿
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsBaby
        {
            // IsBaby is a bool? under its own key. BabyAge, BabyBirthWeight and BabyWeight are
            // stored separately and are not cleared or set when this flag changes.
            get { return (bool?)GetValue("IsBaby"); }
            set { SetValue(value, "IsBaby"); }
        }
        /// <summary>
        ///病人Id
        /// </summary>
        [JsonProperty]
        public long PatientId
        {
            // PatientId is a separate long entry from Id. Both are plain longs, and nothing in
            // this class requires them to be equal.
            get { return GetLong("PatientId"); }
            set { SetValue(value, "PatientId"); }
        }
        /// <summary>
        ///同发生日外伤原因 损伤、中毒的外部原因代码2
        /// </summary>
        [JsonProperty]
        public string DamgIntxExtRea
        {
            get { return GetString("DamgIntxExtRea"); }
            set { SetValue(value, "DamgIntxExtRea"); }
        }
        /// <summary>
        ///药物过敏史(无=1,不详=9)||多选
        /// </summary>
        [JsonProperty]
        public string AllergyMedicine
        {
            // The multi-choice codes are held in one string, and the class does not parse them.
            // IsAllergy, further down, is a separate bool? and is not derived from this text.
            get { return GetString("AllergyMedicine"); }
            set { SetValue(value, "AllergyMedicine"); }
        }
        /// <summary>
        ///hbsag
        /// </summary>
        [JsonProperty]
        public string Hbsag
        {
            get { return GetString("Hbsag"); }
            set { SetValue(value, "Hbsag"); }
        }
        /// <summary>
        ///hcyAb
        /// </summary>
        [JsonProperty]
        public string HcyAb
        {
            get { return GetString("HcyAb"); }
            set { SetValue(value, "HcyAb"); }
        }
        /// <summary>
        ///hivAb
        /// </summary>
        [JsonProperty]
        public string HivAb
        {
            get { return GetString("HivAb"); }
            set { SetValue(value, "HivAb"); }
        }
        /// <summary>
        ///血型
        /// </summary>
        [JsonProperty]
        public string BloodGroup
        {
            // BloodGroup, Rh and BldCat are independent string entries. Writing one neither checks
            // nor updates the others.
            get { return GetString("BloodGroup"); }
            set { SetValue(value, "BloodGroup"); }
        }
        /// <summary>
        ///门诊医生名称
        /// </summary>
        [JsonProperty]
        public string MzDoctor
        {
            get { return GetString("MzDoctor"); }
            set { SetValue(value, "MzDoctor"); }
        }
        /// <summary>
        ///门急诊诊断诊断编码
        /// </summary>
        [JsonProperty]
        public string MjzDiag
        {
            // MjzDiag, MjzDiagCh, MjzDiagCode and MjzDiagCodeCh are four separate string entries.
            // A code and its name must each be written under the key the reader uses.
            get { return GetString("MjzDiag"); }
            set { SetValue(value, "MjzDiag"); }
        }
        /// <summary>
        ///门急诊诊断诊断名称
        /// </summary>
        [JsonProperty]
        public string MjzDiagCh
        {
            get { return GetString("MjzDiagCh"); }
            set { SetValue(value, "MjzDiagCh"); }
        }
        /// <summary>
        ///入院诊断编码
        /// </summary>
        [JsonProperty]
        public string RuYuanDiag
        {
            // RuYuanDiag and EnterDiagCode, like RuYuanDiagCh and EnterDiagName, are parallel
            // pairs under different keys. Nothing here copies values across.
            get { return GetString("RuYuanDiag"); }
            set { SetValue(value, "RuYuanDiag"); }
        }
        /// <summary>
        ///入院状态 0 有 1 情况 2 不详
        /// </summary>
        [JsonProperty]
        public string RuYuanStatus
        {
            // The codes are kept as text, so a check must compare against "0", "1" or "2" as
            // strings. An int 0 boxed as object does not equal the string "0".
            get { return GetString("RuYuanStatus"); }
            set { SetValue(value, "RuYuanStatus"); }
        }
        /// <summary>
        ///入院诊断名称
        /// </summary>
        [JsonProperty]
        public string RuYuanDiagCh
        {
            get { return GetString("RuYuanDiagCh"); }
            set { SetValue(value, "RuYuanDiagCh"); }
        }
        /// <summary>
        ///住院时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? InqzDate
        {
            // InqzDate, EnterTime and RuYuanDate are three independent date entries. Only
            // RuYuanDate is non-nullable.
            get { return (DateTime?)GetValue("InqzDate"); }
            set { SetValue(value, "InqzDate"); }
        }

        /// <summary>
        ///住院科室名称
        /// </summary>
        [JsonProperty]
        public string DeptName
        {
            // DeptName, ChuYuanDept and ZhuanKeDeptName are separate string entries. A change of
            // department written to one does not reach the others.
            get { return GetString("DeptName"); }
            set { SetValue(value, "DeptName"); }
        }
        /// <summary>
        ///医保编号
        /// </summary>
        [JsonProperty]
        public string YbNo
        {
            get { return GetString("YbNo"); }
            set { SetValue(value, "YbNo"); }
        }
        /// <summary>
        ///其他参保编号
        /// </summary>
        [JsonProperty]
        public string OtherYbNo
        {
            get { return GetString("OtherYbNo"); }
            set { SetValue(value, "OtherYbNo"); }
        }
        /// <summary>
        ///病史陈述时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime BsDate
        {
            // Non-nullable like RuYuanDate. BsDate always reads as a DateTime value and has no
            // null state through this property.
            get { return GetDateTime("BsDate"); }
            set { SetValue(value, "BsDate"); }
        }
        /// <summary>
        ///叩诊叩诊叩诊
        /// </summary>
        [JsonProperty]
        public string Kkcd
        {
            get { return GetString("Kkcd"); }
            set { SetValue(value, "Kkcd"); }
        }

        /// <summary>
        ///病史陈述人
        /// </summary>
        [JsonProperty]
        public string Bsspeak
        {
            get { return GetString("Bsspeak"); }
            set { SetValue(value, "Bsspeak"); }
        }
        /// <summary>
        ///出院科室名称
        /// </summary>
        [JsonProperty]
        public string ChuYuanDept
        {
            get { return GetString("ChuYuanDept"); }
            set { SetValue(value, "ChuYuanDept"); }
        }
        /// <summary>
        ///病理诊断诊断编码
        /// </summary>
        [JsonProperty]
        public string BingLiDiag
        {
            get { return GetString("BingLiDiag"); }
            set { SetValue(value, "BingLiDiag"); }
        }

        /// <summary>
        ///抢救次数
        /// </summary>
        [JsonProperty]
        public int? QjNum
        {
            // QjNum and SuccNum are independent int? entries. This class checks no relation
            // between the two counts.
            get { return (int?)GetValue("QjNum"); }
            set { SetValue(value, "QjNum"); }
        }
        /// <summary>
        ///成功次数
        /// </summary>
        [JsonProperty]
        public int? SuccNum
        {
            get { return (int?)GetValue("SuccNum"); }
            set { SetValue(value, "SuccNum"); }
        }
        /// <summary>
        ///是否属于死亡病例讨论
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IfSz
        {
            // IfSz is a plain bool, while IfSjbl, further down, is a bool? under a different key.
            // The two are read and written separately, and only IfSjbl can be null.
            get { return GetBool("IfSz"); }
            set { SetValue(value, "IfSz"); }
        }

        /// <summary>
        ///限制
        /// </summary>
        [JsonProperty]
        public string LimitSz
        {
            get { return GetString("LimitSz"); }
            set { SetValue(value, "LimitSz"); }
        }
        /// <summary>
        ///是(1)否(0)病理解剖
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? Autopsy
        {
            get { return (bool?)GetValue("Autopsy"); }
            set { SetValue(value, "Autopsy"); }
        }
        /// <summary>
        ///是否属于死亡病例讨论
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfSjbl
        {
            get { return (bool?)GetValue("IfSjbl"); }
            set { SetValue(value, "IfSjbl"); }
        }
        /// <summary>
        ///全面优良差
        /// </summary>
        [JsonProperty]
        public string DocQuality
        {
            get { return GetString("DocQuality"); }
            set { SetValue(value, "DocQuality"); }
        }
        /// <summary>
        ///社会医疗卡号
        /// </summary>
        [JsonProperty]
        public string HealthCardId
        {
            get { return GetString("HealthCardId"); }
            set { SetValue(value, "HealthCardId"); }
        }
        /// <summary>
        ///婴儿年龄
        /// </summary>
        [JsonProperty]
        public string BabyAge
        {
            get { return GetString("BabyAge"); }
            set { SetValue(value, "BabyAge"); }
        }
        /// <summary>
        ///出生体重(克)
        /// </summary>
        [JsonProperty]
        public int? BabyBirthWeight
        {
            // An int? holds whole numbers only, so a weight like 3250 is kept as given but a
            // fractional value cannot be. Weight, much further down, is a string entry and is not
            // tied to these two.
            get { return (int?)GetValue("BabyBirthWeight"); }
            set { SetValue(value, "BabyBirthWeight"); }
        }
        /// <summary>
        ///当前体重(克)
        /// </summary>
        [JsonProperty]
        public int? BabyWeight
        {
            get { return (int?)GetValue("BabyWeight"); }
            set { SetValue(value, "BabyWeight"); }
        }
        /// <summary>
        ///籍贯
        /// </summary>
        [JsonProperty]
        public string NativePlace
        {
            get { return GetString("NativePlace"); }
            set { SetValue(value, "NativePlace"); }
        }
        /// <summary>
        ///家庭住址
        /// </summary>
        [JsonProperty]
        public string Address
        {
            // Address, Tel and Postcode form one group. HkAddress, HkTel and HkPostcode, EmpTel
            // and EmpPostcode, and ContactsAddress and ContactsTel are other groups, each under
            // its own keys.
            get { return GetString("Address"); }
            set { SetValue(value, "Address"); }
        }
        /// <summary>
        ///联系人电话
        /// </summary>
        [JsonProperty]
        public string Tel
        {
            get { return GetString("Tel"); }
            set { SetValue(value, "Tel"); }
        }
        /// <summary>
        ///邮编
        /// </summary>
        [JsonProperty]
        public string Postcode
        {
            get { return GetString("Postcode"); }
            set { SetValue(value, "Postcode"); }
        }
        /// <summary>
        ///门急诊诊断诊断编码
        /// </summary>
        [JsonProperty]
        public string MjzDiagCode
        {
            get { return GetString("MjzDiagCode"); }
            set { SetValue(value, "MjzDiagCode"); }
        }
        /// <summary>
        ///病理诊断诊断编码
        /// </summary>
        [JsonProperty]
        public string BingLiDiagCode
        {
            get { return GetString("BingLiDiagCode"); }
            set { SetValue(value, "BingLiDiagCode"); }
        }
        /// <summary>
        ///非职业性损伤名称
        /// </summary>
        [JsonProperty]
        public string DamgIntxExtReaDiag
        {
            get { return GetString("DamgIntxExtReaDiag"); }
            set { SetValue(value, "DamgIntxExtReaDiag"); }
        }
        /// <summary>
        ///病人
        /// </summary>
        [JsonProperty]
        public string BingLiCode
        {
            get { return GetString("BingLiCode"); }
            set { SetValue(value, "BingLiCode"); }
        }
        /// <summary>
        ///有无药物过敏史
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsAllergy
        {
            get { return (bool?)GetValue("IsAllergy"); }
            set { SetValue(value, "IsAllergy"); }
        }
        /// <summary>
        ///离院类型{转住院，转外院，其它}
        /// </summary>
        public string ChuYuanType
        {
            get { return GetString("ChuYuanType"); }
            set { SetValue(value, "ChuYuanType"); }
        }
        /// <summary>
        ///转远程会诊带转入医院
        /// </summary>
        [JsonProperty]
        public string ReceiveHospital
        {
            get { return GetString("ReceiveHospital"); }
            set { SetValue(value, "ReceiveHospital"); }
        }
        /// <summary>
        ///实际住院天数注释后重新计算days_rinp
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? DaysRinpFlag31
        {
            // DaysRinpFlag31 is a bool? and DaysRinpPup31 a string, under separate keys. Setting
            // the flag does not require or fill in the text.
            get { return (bool?)GetValue("DaysRinpFlag31"); }
            set { SetValue(value, "DaysRinpFlag31"); }
        }
        /// <summary>
        ///天数注释
        /// </summary>
        [JsonProperty]
        public string DaysRinpPup31
        {
            get { return GetString("DaysRinpPup31"); }
            set { SetValue(value, "DaysRinpPup31"); }
        }
        /// <summary>
        ///穿刺术时间
        /// </summary>
        [JsonProperty]
        public string RyqhmTime
        {
            // RyqhmTime and RyhhmTime are plain strings with no date converter. No parsing or
            // formatting happens here, so any time format is whatever the writer supplied.
            get { return GetString("RyqhmTime"); }
            set { SetValue(value, "RyqhmTime"); }
        }
        /// <summary>
        ///穿刺长度
        /// </summary>
        [JsonProperty]
        public string RyhhmTime
        {
            get { return GetString("RyhhmTime"); }
            set { SetValue(value, "RyhhmTime"); }
        }
        /// <summary>
        ///术前两麻醉方法
        /// </summary>
        [JsonProperty]
        public string Fhmzzy
        {
            get { return GetString("Fhmzzy"); }
            set { SetValue(value, "Fhmzzy"); }
        }
        /// <summary>
        ///inout术中
        /// </summary>
        [JsonProperty]
        public string Fhinout
        {
            get { return GetString("Fhinout"); }
            set { SetValue(value, "Fhinout"); }
        }
        /// <summary>
        ///手术前后1/2 1/3 1/4
        /// </summary>
        [JsonProperty]
        public string FhBeforeAfter
        {
            get { return GetString("FhBeforeAfter"); }
            set { SetValue(value, "FhBeforeAfter"); }
        }
        /// <summary>
        ///预防抗菌
        /// </summary>
        [JsonProperty]
        public string Fhlcbl
        {
            get { return GetString("Fhlcbl"); }
            set { SetValue(value, "Fhlcbl"); }
        }
        /// <summary>
        ///换药一天几婀娜
        /// </summary>
        [JsonProperty]
        public string Fhfsbl
        {
            get { return GetString("Fhfsbl"); }
            set { SetValue(value, "Fhfsbl"); }
        }
        /// <summary>
        ///疼痛 0-5
        /// </summary>
        [JsonProperty]
        public string JxDoctor
        {
            get { return GetString("JxDoctor"); }
            set { SetValue(value, "JxDoctor"); }
        }
        /// <summary>
        ///Sxpz_red
        /// </summary>
        [JsonProperty]
        public string Rh
        {
            get { return GetString("Rh"); }
            set { SetValue(value, "Rh"); }
        }
        /// <summary>
        ///术中机械通气时间
        /// </summary>
        [JsonProperty]
        public double? Sxpzred
        {
            // Read by casting GetValue to double?. If GetValue hands back a boxed number of
            // another type, such as an int, the unboxing cast to double? fails at run time. A
            // value written through this setter is passed in as a double?.
            get { return (double?)GetValue("Sxpzred"); }
            set { SetValue(value, "Sxpzred"); }
        }
        /// <summary>
        ///术中输血所有量
        /// </summary>
        [JsonProperty]
        public double? SxpzsmAll
        {
            // SxpzsmAll is not computed from SxpzBlood, SxpzallBlood or Sxpzother. Each is its own
            // double? entry and must be set directly.
            get { return (double?)GetValue("SxpzsmAll"); }
            set { SetValue(value, "SxpzsmAll"); }
        }
        /// <summary>
        ///术中输血成分血量
        /// </summary>
        [JsonProperty]
        public double? SxpzBlood
        {
            get { return (double?)GetValue("SxpzBlood"); }
            set { SetValue(value, "SxpzBlood"); }
        }
        /// <summary>
        ///术中输血成分血全量
        /// </summary>
        [JsonProperty]
        public double? SxpzallBlood
        {
            get { return (double?)GetValue("SxpzallBlood"); }
            set { SetValue(value, "SxpzallBlood"); }
        }
        /// <summary>
        ///术中输血其他
        /// </summary>
        [JsonProperty]
        public double? Sxpzother
        {
            get { return (double?)GetValue("Sxpzother"); }
            set { SetValue(value, "Sxpzother"); }
        }
        /// <summary>
        ///1 术后情绪问题
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? Ryqjwyzl
        {
            get { return (bool?)GetValue("Ryqjwyzl"); }
            set { SetValue(value, "Ryqjwyzl"); }
        }
        /// <summary>
        ///治疗方式{中医治疗，西医治疗,保守治疗,中西医结合治疗}
        /// </summary>
        [JsonProperty]
        public string ZhiLiaoType
        {
            get { return GetString("ZhiLiaoType"); }
            set { SetValue(value, "ZhiLiaoType"); }
        }
        /// <summary>
        ///中转中接
        /// </summary>
        [JsonProperty]
        public string Zzzyzj
        {
            get { return GetString("Zzzyzj"); }
            set { SetValue(value, "Zzzyzj"); }
        }
        /// <summary>
        ///是否卧床
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? Blight
        {
            get { return (bool?)GetValue("Blight"); }
            set { SetValue(value, "Blight"); }
        }
        /// <summary>
        ///会诊意见
        /// </summary>
        [JsonProperty]
        public string Consultation
        {
            get { return GetString("Consultation"); }
            set { SetValue(value, "Consultation"); }
        }
        /// <summary>
        ///转归中医病名
        /// </summary>
        [JsonProperty]
        public string TranDiagnosisNose
        {
            get { return GetString("TranDiagnosisNose"); }
            set { SetValue(value, "TranDiagnosisNose"); }
        }
        /// <summary>
        ///手术两麻醉 fhmzzy
        /// </summary>
        [JsonProperty]
        public string FhmzzyZy
        {
            get { return GetString("FhmzzyZy"); }
            set { SetValue(value, "FhmzzyZy"); }
        }
        /// <summary>
        ///手术两麻醉推拿两方法
        /// </summary>
        [JsonProperty]
        public string FhinoutZy
        {
            get { return GetString("FhinoutZy"); }
            set { SetValue(value, "FhinoutZy"); }
        }
        /// <summary>
        ///手术难度(A优异,B高,C有难,D一般)
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfAdvantage
        {
            get { return (bool?)GetValue("IfAdvantage"); }
            set { SetValue(value, "IfAdvantage"); }
        }
        /// <summary>
        ///手术难度(A优异,B高,C有难,D一般)
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfDifficulty
        {
            get { return (bool?)GetValue("IfDifficulty"); }
            set { SetValue(value, "IfDifficulty"); }
        }
        /// <summary>
        ///上级或转入 icu('1', '上级医院'),wz('2','本院外转');
        /// </summary>
        [JsonProperty]
        public string IfIcu
        {
            // Kept as a string, so the listed codes compare as text ("1", "2"), not as numbers.
            get { return GetString("IfIcu"); }
            set { SetValue(value, "IfIcu"); }
        }
        /// <summary>
        ///抢救方式
        /// </summary>
        [JsonProperty]
        public string Salvemethod
        {
            get { return GetString("Salvemethod"); }
            set { SetValue(value, "Salvemethod"); }
        }
        /// <summary>
        ///是否是危重病人
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfWz
        {
            get { return (bool?)GetValue("IfWz"); }
            set { SetValue(value, "IfWz"); }
        }
        /// <summary>
        ///是(1)否(0)会诊
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfJz
        {
            get { return (bool?)GetValue("IfJz"); }
            set { SetValue(value, "IfJz"); }
        }
        /// <summary>
        ///术后并发和症状
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IfYnqk
        {
            get { return (bool?)GetValue("IfYnqk"); }
            set { SetValue(value, "IfYnqk"); }
        }
        /// <summary>
        ///blscore
        /// </summary>
        [JsonProperty]
        public double? Blscore
        {
            // A double? cast from GetValue, with the same rule as Sxpzred: the stored value must
            // unbox as a double for the cast to succeed.
            get { return (double?)GetValue("Blscore"); }
            set { SetValue(value, "Blscore"); }
        }
        /// <summary>
        ///质控医生
        /// </summary>
        [JsonProperty]
        public long? QcDoctorId
        {
            // QcDoctorId is a long? while QcNurse and Coder are strings. The three are set
            // independently, and QcDate is not stamped when any of them changes.
            get { return (long?)GetValue("QcDoctorId"); }
            set { SetValue(value, "QcDoctorId"); }
        }
        /// <summary>
        ///质控护士
        /// </summary>
        [JsonProperty]
        public string QcNurse
        {
            get { return GetString("QcNurse"); }
            set { SetValue(value, "QcNurse"); }
        }
        /// <summary>
        ///ID_PERS_coder编码员
        /// </summary>
        [JsonProperty]
        public string Coder
        {
            get { return GetString("Coder"); }
            set { SetValue(value, "Coder"); }
        }
        /// <summary>
        ///质控时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? QcDate
        {
            get { return (DateTime?)GetValue("QcDate"); }
            set { SetValue(value, "QcDate"); }
        }
        /// <summary>
        ///治疗类型 侧后前副之卧选视囊下
        /// </summary>
        [JsonProperty]
        public string CureType
        {
            get { return GetString("CureType"); }
            set { SetValue(value, "CureType"); }
        }
        /// <summary>
        ///段入院床位号
        /// </summary>
        [JsonProperty]
        public string RuYuanBedId
        {
            get { return GetString("RuYuanBedId"); }
            set { SetValue(value, "RuYuanBedId"); }
        }
        /// <summary>
        ///出院床位号
        /// </summary>
        [JsonProperty]
        public string ChuYuanBedId
        {
            get { return GetString("ChuYuanBedId"); }
            set { SetValue(value, "ChuYuanBedId"); }
        }
        /// <summary>
        ///门诊
        /// </summary>
        [JsonProperty]
        public string MjzDiagCodeCh
        {
            get { return GetString("MjzDiagCodeCh"); }
            set { SetValue(value, "MjzDiagCodeCh"); }
        }
        /// <summary>
        ///支付类型（单位：元）
        /// </summary>
        [JsonProperty]
        public string HiPaymtd
        {
            get { return GetString("HiPaymtd"); }
            set { SetValue(value, "HiPaymtd"); }
        }
        /// <summary>
        ///Ipt_med_type
        /// </summary>
        [JsonProperty]
        public string IptMedType
        {
            get { return GetString("IptMedType"); }
            set { SetValue(value, "IptMedType"); }
        }
        /// <summary>
        ///Nwb_adm_type
        /// </summary>
        [JsonProperty]
        public string NwbAdmType
        {
            get { return GetString("NwbAdmType"); }
            set { SetValue(value, "NwbAdmType"); }
        }
        /// <summary>
        ///Bld_cat
        /// </summary>
        [JsonProperty]
        public string BldCat
        {
            get { return GetString("BldCat"); }
            set { SetValue(value, "BldCat"); }
        }
        /// <summary>
        ///Bld_vol
        /// </summary>
        [JsonProperty]
        public long? BldAmt
        {
            // BldAmt is a long?, so only whole amounts are held. Its unit sits apart in BldUnt;
            // the two are separate entries and are not checked against each other.
            get { return (long?)GetValue("BldAmt"); }
            set { SetValue(value, "BldAmt"); }
        }
        /// <summary>
        ///Bld_unt
        /// </summary>
        [JsonProperty]
        public string BldUnt
        {
            get { return GetString("BldUnt"); }
            set { SetValue(value, "BldUnt"); }
        }
        /// <summary>
        ///Acp_optins_code
        /// </summary>
        [JsonProperty]
        public string AcpOptinsCode
        {
            get { return GetString("AcpOptinsCode"); }
            set { SetValue(value, "AcpOptinsCode"); }
        }
        /// <summary>
        ///Vent_used_dura
        /// </summary>
        [JsonProperty]
        public string VentUsedDura
        {
            get { return GetString("VentUsedDura"); }
            set { SetValue(value, "VentUsedDura"); }
        }
        /// <summary>
        ///Hu_e_
        /// </summary>
        [JsonProperty]
        public int? HuliLv1
        {
            // HuliLv0 to HuliLv3 are four independent int? entries. This class does not total them
            // or compare them with any day count.
            get { return (int?)GetValue("HuliLv1"); }
            set { SetValue(value, "HuliLv1"); }
        }
        /// <summary>
        ///Hu_e_1
        /// </summary>
        [JsonProperty]
        public int? HuliLv2
        {
            get { return (int?)GetValue("HuliLv2"); }
            set { SetValue(value, "HuliLv2"); }
        }
        /// <summary>
        ///Hu_e_2
        /// </summary>
        [JsonProperty]
        public int? HuliLv3
        {
            get { return (int?)GetValue("HuliLv3"); }
            set { SetValue(value, "HuliLv3"); }
        }
        /// <summary>
        ///Hu_e_0
        /// </summary>
        [JsonProperty]
        public int? HuliLv0
        {
            get { return (int?)GetValue("HuliLv0"); }
            set { SetValue(value, "HuliLv0"); }
        }
        /// <summary>
        ///Yb_cost_detail_no
        /// </summary>
        [JsonProperty]
        public string YbCostDetailNo
        {
            get { return GetString("YbCostDetailNo"); }
            set { SetValue(value, "YbCostDetailNo"); }
        }
        /// <summary>
        ///In_bingfang_id
        /// </summary>
        [JsonProperty]
        public string InBingfangId
        {
            get { return GetString("InBingfangId"); }
            set { SetValue(value, "InBingfangId"); }
        }
        /// <summary>
        ///Out_bingfang_id
        /// </summary>
        [JsonProperty]
        public string OutBingfangId
        {
            get { return GetString("OutBingfangId"); }
            set { SetValue(value, "OutBingfangId"); }
        }
        /// <summary>
        ///Sp_psn_type
        /// </summary>
        [JsonProperty]
        public string SpPsnType
        {
            get { return GetString("SpPsnType"); }
            set { SetValue(value, "SpPsnType"); }
        }
        /// <summary>
        ///Register_id
        /// </summary>
        [JsonProperty]
        public string RegisterId
        {
            get { return GetString("RegisterId"); }
            set { SetValue(value, "RegisterId"); }
        }
        /// <summary>
        ///住院时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? EnterTime
        {
            get { return (DateTime?)GetValue("EnterTime"); }
            set { SetValue(value, "EnterTime"); }
        }
        /// <summary>
        ///住院科室ID
        /// </summary>
        [JsonProperty]
        public string EnterDeptId
        {
            get { return GetString("EnterDeptId"); }
            set { SetValue(value, "EnterDeptId"); }
        }
        /// <summary>
        ///联系人电话
        /// </summary>
        [JsonProperty]
        public string Telephone
        {
            get { return GetString("Telephone"); }
            set { SetValue(value, "Telephone"); }
        }
        /// <summary>
        ///入院诊断编码
        /// </summary>
        [JsonProperty]
        public string EnterDiagCode
        {
            get { return GetString("EnterDiagCode"); }
            set { SetValue(value, "EnterDiagCode"); }
        }
        /// <summary>
        ///发票总金额余额
        /// </summary>
        [JsonProperty]
        public long? Money
        {
            // Money, like the other amount properties typed long?, holds whole numbers only.
            // Deposit, WarrantFee and DiscountReduction are decimal and can carry fractions such
            // as 12.50.
            get { return (long?)GetValue("Money"); }
            set { SetValue(value, "Money"); }
        }

        /// <summary>
        ///结算标志 0 未结算1 半次结算2 完全结算
        /// </summary>
        [JsonProperty]
        public long? IsZaiYuan
        {
            // IsZaiYuan, LeaveJiaoNa and IsSettlement are long? with no converter, so their 0, 1
            // and 2 values move through JSON and the store as numbers, not as booleans.
            get { return (long?)GetValue("IsZaiYuan"); }
            set { SetValue(value, "IsZaiYuan"); }
        }
        /// <summary>
        ///离院时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? LeaveTime
        {
            get { return (DateTime?)GetValue("LeaveTime"); }
            set { SetValue(value, "LeaveTime"); }
        }
        /// <summary>
        ///离院诊断编码
        /// </summary>
        [JsonProperty]
        public string LeaveDiagCode
        {
            get { return GetString("LeaveDiagCode"); }
            set { SetValue(value, "LeaveDiagCode"); }
        }
        /// <summary>
        ///当前是否为在院状态0 离院1 在院
        /// </summary>
        [JsonProperty]
        public long? LeaveJiaoNa
        {
            get { return (long?)GetValue("LeaveJiaoNa"); }
            set { SetValue(value, "LeaveJiaoNa"); }
        }
        /// <summary>
        ///是否已经离院状态0 未离院1 已离院
        /// </summary>
        [JsonProperty]
        public long? IsSettlement
        {
            get { return (long?)GetValue("IsSettlement"); }
            set { SetValue(value, "IsSettlement"); }
        }
        /// <summary>
        ///PersonCode
        /// </summary>
        [JsonProperty]
        public string PersonCode
        {
            get { return GetString("PersonCode"); }
            set { SetValue(value, "PersonCode"); }
        }
        /// <summary>
        ///PsnType
        /// </summary>
        [JsonProperty]
        public string PsnType
        {
            get { return GetString("PsnType"); }
            set { SetValue(value, "PsnType"); }
        }
        /// <summary>
        ///医疗身份证号
        /// </summary>
        [JsonProperty]
        public string YiLiaoIdNo
        {
            get { return GetString("YiLiaoIdNo"); }
            set { SetValue(value, "YiLiaoIdNo"); }
        }
        /// <summary>
        ///XmlAdd 2
        ///UPADTE 1
        ///XmlUPdate 3
        ///Void
        /// </summary>
        [JsonProperty]
        public string UploadStatus
        {
            // UploadStatus is a string, so the listed codes are compared as text, for example "2"
            // rather than 2.
            get { return GetString("UploadStatus"); }
            set { SetValue(value, "UploadStatus"); }
        }
        /// <summary>
        ///CYD000000
        /// </summary>
        [JsonProperty]
        public string YbRegisterCode
        {
            get { return GetString("YbRegisterCode"); }
            set { SetValue(value, "YbRegisterCode"); }
        }
        /// <summary>
        ///是否废除
        /// </summary>
        [JsonProperty]
        public string IsVoided
        {
            // IsVoided is a string rather than a bool and has no JavaBoolConvert. Whatever text is
            // written is stored and returned unchanged.
            get { return GetString("IsVoided"); }
            set { SetValue(value, "IsVoided"); }
        }
        /// <summary>
        ///MedicalTypeCode
        /// </summary>
        [JsonProperty]
        public long? MedicalTypeCode
        {
            // A long? read by cast, so it can be null, unlike YbRecordType and IptMedType, which
            // carry their codes as strings.
            get { return (long?)GetValue("MedicalTypeCode"); }
            set { SetValue(value, "MedicalTypeCode"); }
        }
        /// <summary>
        ///IsAudit
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsAudit
        {
            // IsAudit, AuditDate and AuditUserId are written separately. Setting IsAudit to true
            // stamps neither a date nor a user.
            get { return (bool?)GetValue("IsAudit"); }
            set { SetValue(value, "IsAudit"); }
        }
        /// <summary>
        ///AuditDate
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? AuditDate
        {
            get { return (DateTime?)GetValue("AuditDate"); }
            set { SetValue(value, "AuditDate"); }
        }
        /// <summary>
        ///AuditUserId
        /// </summary>
        [JsonProperty]
        public string AuditUserId
        {
            get { return GetString("AuditUserId"); }
            set { SetValue(value, "AuditUserId"); }
        }
        /// <summary>
        ///LeaveRefund
        /// </summary>
        [JsonProperty]
        public long LeaveRefund
        {
            // LeaveRefund is a plain long read through GetLong, so it can never be null. Most of
            // the other amounts near it are long? and can be.
            get { return GetLong("LeaveRefund"); }
            set { SetValue(value, "LeaveRefund"); }
        }
        /// <summary>
        ///医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }
        /// <summary>
        ///医院补贴金额
        /// </summary>
        [JsonProperty]
        public long? YbReimburse
        {
            get { return (long?)GetValue("YbReimburse"); }
            set { SetValue(value, "YbReimburse"); }
        }
        /// <summary>
        ///其它诊断编码
        /// </summary>
        [JsonProperty]
        public string OtherDiagName
        {
            // OtherDiagName and OtherDiagCode, further down, are separate entries. Neither is
            // looked up from the other.
            get { return GetString("OtherDiagName"); }
            set { SetValue(value, "OtherDiagName"); }
        }
        /// <summary>
        ///EnterStatus
        /// </summary>
        [JsonProperty]
        public string EnterStatus
        {
            get { return GetString("EnterStatus"); }
            set { SetValue(value, "EnterStatus"); }
        }
        /// <summary>
        ///IsCardIntact
        /// </summary>
        [JsonProperty]
        public string IsCardIntact
        {
            get { return GetString("IsCardIntact"); }
            set { SetValue(value, "IsCardIntact"); }
        }
        /// <summary>
        ///LeaveStatus
        /// </summary>
        [JsonProperty]
        public string LeaveStatus
        {
            get { return GetString("LeaveStatus"); }
            set { SetValue(value, "LeaveStatus"); }
        }
        /// <summary>
        ///LeaveDeptId
        /// </summary>
        [JsonProperty]
        public string LeaveDeptId
        {
            get { return GetString("LeaveDeptId"); }
            set { SetValue(value, "LeaveDeptId"); }
        }
        /// <summary>
        ///结算时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? SettlementTime
        {
            // SettlementTime and YbSettlementDate, further down, are two distinct nullable dates.
            // Setting one does not set the other.
            get { return (DateTime?)GetValue("SettlementTime"); }
            set { SetValue(value, "SettlementTime"); }
        }
        /// <summary>
        ///结算人员Id
        /// </summary>
        [JsonProperty]
        public string SettlementPersonId
        {
            get { return GetString("SettlementPersonId"); }
            set { SetValue(value, "SettlementPersonId"); }
        }
        /// <summary>
        ///账户支付
        /// </summary>
        [JsonProperty]
        public long? AccountPay
        {
            // AccountPay, BasicOverall, LargeOverall, OtherReimburse, BaoNei and BaoWai are
            // independent long? entries. SettledTotalReimburse, further down, is its own entry;
            // this class does not add these amounts into it.
            get { return (long?)GetValue("AccountPay"); }
            set { SetValue(value, "AccountPay"); }
        }
        /// <summary>
        ///统筹基金支付
        /// </summary>
        [JsonProperty]
        public long? BasicOverall
        {
            get { return (long?)GetValue("BasicOverall"); }
            set { SetValue(value, "BasicOverall"); }
        }
        /// <summary>
        ///大病保险统筹金支付
        /// </summary>
        [JsonProperty]
        public long? LargeOverall
        {
            get { return (long?)GetValue("LargeOverall"); }
            set { SetValue(value, "LargeOverall"); }
        }
        /// <summary>
        ///其他基金（单位：元）
        /// </summary>
        [JsonProperty]
        public long? OtherReimburse
        {
            get { return (long?)GetValue("OtherReimburse"); }
            set { SetValue(value, "OtherReimburse"); }
        }
        /// <summary>
        ///医疗机构内个人负担
        /// </summary>
        [JsonProperty]
        public long? BaoNei
        {
            get { return (long?)GetValue("BaoNei"); }
            set { SetValue(value, "BaoNei"); }
        }
        /// <summary>
        ///医疗机构外个人负担
        /// </summary>
        [JsonProperty]
        public long? BaoWai
        {
            get { return (long?)GetValue("BaoWai"); }
            set { SetValue(value, "BaoWai"); }
        }
        /// <summary>
        ///手术代码
        /// </summary>
        [JsonProperty]
        public string SurgeryCode
        {
            get { return GetString("SurgeryCode"); }
            set { SetValue(value, "SurgeryCode"); }
        }
        /// <summary>
        ///床位号
        /// </summary>
        [JsonProperty]
        public string BedNo
        {
            get { return GetString("BedNo"); }
            set { SetValue(value, "BedNo"); }
        }
        /// <summary>
        ///优惠减免
        /// </summary>
        [JsonProperty]
        public decimal DiscountReduction
        {
            // Unlike the nullable reads in this class, this property has no null case. If GetValue
            // yields null for this key, the getter gives zero.
            get { return (decimal?)GetValue("DiscountReduction") ?? 0m; }
            // The setter takes a non-nullable decimal, so this property can never write null. Once
            // it has been assigned, for example 0m, the getter returns that stored decimal, which
            // reads the same as the unset case.
            set { SetValue(value, "DiscountReduction"); }
        }
        /// <summary>
        ///医保病历类型:3402 普通门诊，3404 急诊，3403 药店，3401 门诊慢特病
        /// </summary>
        [JsonProperty]
        public string YbRecordType
        {
            // The codes are stored as strings, so a match must use "3402", not the number 3402.
            get { return GetString("YbRecordType"); }
            set { SetValue(value, "YbRecordType"); }
        }
        /// <summary>
        ///备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }
        /// <summary>
        ///本次发票号
        /// </summary>
        [JsonProperty]
        public string InvoiceNo
        {
            get { return GetString("InvoiceNo"); }
            set { SetValue(value, "InvoiceNo"); }
        }
        /// <summary>
        ///參保人员身份证
        /// </summary>
        [JsonProperty]
        public string CardId
        {
            get { return GetString("CardId"); }
            set { SetValue(value, "CardId"); }
        }
        /// <summary>
        ///手术名称
        /// </summary>
        [JsonProperty]
        public string SurgeryName
        {
            get { return GetString("SurgeryName"); }
            set { SetValue(value, "SurgeryName"); }
        }
        /// <summary>
        ///入院诊断名称
        /// </summary>
        [JsonProperty]
        public string EnterDiagName
        {
            get { return GetString("EnterDiagName"); }
            set { SetValue(value, "EnterDiagName"); }
        }
        /// <summary>
        ///离院诊断名称
        /// </summary>
        [JsonProperty]
        public string LeaveDiagName
        {
            get { return GetString("LeaveDiagName"); }
            set { SetValue(value, "LeaveDiagName"); }
        }
        /// <summary>
        ///是否为协会人0 否1 是
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public int? AssistType
        {
            get { return (int?)GetValue("AssistType"); }
            set { SetValue(value, "AssistType"); }
        }
        /// <summary>
        ///医保结算编号
        /// </summary>
        [JsonProperty]
        public string YbSettlementNo
        {
            get { return GetString("YbSettlementNo"); }
            set { SetValue(value, "YbSettlementNo"); }
        }
        /// <summary>
        ///病案回收时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            get { return (DateTime?)GetValue("RecDate"); }
            set { SetValue(value, "RecDate"); }
        }
        /// <summary>
        ///门诊医生ID
        /// </summary>
        [JsonProperty]
        public long? MzDoctorId
        {
            get { return (long?)GetValue("MzDoctorId"); }
            set { SetValue(value, "MzDoctorId"); }
        }
        /// <summary>
        ///Deposit
        /// </summary>
        [JsonProperty]
        public decimal Deposit
        {
            // Same rule as DiscountReduction: a non-nullable decimal, so reading before a
            // decimal is stored under this key returns zero.
            get { return (decimal?)GetValue("Deposit") ?? 0m; }
            // Like DiscountReduction, this property can only write a decimal, never null.
            // Assigning 0m and never assigning both read back as 0m through this getter.
            set { SetValue(value, "Deposit"); }
        }
        /// <summary>
        ///WarrantFee
        /// </summary>
        [JsonProperty]
        public decimal WarrantFee
        {
            // Non-nullable decimal like Deposit; a null stored value reads as zero.
            get { return (decimal?)GetValue("WarrantFee") ?? 0m; }
            set { SetValue(value, "WarrantFee"); }
        }
        /// <summary>
        ///DiseaseClassify
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public int? DiseaseClassify
        {
            get { return (int?)GetValue("DiseaseClassify"); }
            set { SetValue(value, "DiseaseClassify"); }
        }
        /// <summary>
        ///CenterNo
        /// </summary>
        [JsonProperty]
        public string CenterNo
        {
            get { return GetString("CenterNo"); }
            set { SetValue(value, "CenterNo"); }
        }
        /// <summary>
        ///体重
        /// </summary>
        [JsonProperty]
        public string Weight
        {
            get { return GetString("Weight"); }
            set { SetValue(value, "Weight"); }
        }
        /// <summary>
        ///分娩时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ChildBirthTime
        {
            get { return (DateTime?)GetValue("ChildBirthTime"); }
            set { SetValue(value, "ChildBirthTime"); }
        }
        /// <summary>
        ///家长姓名
        /// </summary>
        [JsonProperty]
        public string ParentName
        {
            get { return GetString("ParentName"); }
            set { SetValue(value, "ParentName"); }
        }
        /// <summary>
        ///Note1
        /// </summary>
        [JsonProperty]
        public string Note1
        {
            get { return GetString("Note1"); }
            set { SetValue(value, "Note1"); }
        }
        /// <summary>
        ///护理等级
        /// </summary>
        [JsonProperty]
        public string NurseLevel
        {
            get { return GetString("NurseLevel"); }
            set { SetValue(value, "NurseLevel"); }
        }
        /// <summary>
        ///就诊编号
        /// </summary>
        [JsonProperty]
        public string ZyCode
        {
            get { return GetString("ZyCode"); }
            set { SetValue(value, "ZyCode"); }
        }
        /// <summary>
        ///出院主治诊断：名称
        /// </summary>
        [JsonProperty]
        public int? ZyCount
        {
            get { return (int?)GetValue("ZyCount"); }
            set { SetValue(value, "ZyCount"); }
        }
        /// <summary>
        ///职业
        /// </summary>
        [JsonProperty]
        public string Profession
        {
            get { return GetString("Profession"); }
            set { SetValue(value, "Profession"); }
        }
        /// <summary>
        ///出生日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Birthday
        {
            // A second birth-date entry, separate from BirthDate. Writing one leaves the other
            // unchanged, so a reader sees only the key it asks for.
            get { return (DateTime?)GetValue("Birthday"); }
            set { SetValue(value, "Birthday"); }
        }
        /// <summary>
        ///行政区划代码
        /// </summary>
        [JsonProperty]
        public string RegionCode
        {
            get { return GetString("RegionCode"); }
            set { SetValue(value, "RegionCode"); }
        }
        /// <summary>
        ///未结算金额
        /// </summary>
        [JsonProperty]
        public long? WeiJieTotalFee
        {
            get { return (long?)GetValue("WeiJieTotalFee"); }
            set { SetValue(value, "WeiJieTotalFee"); }
        }
        /// <summary>
        ///未结算预交金
        /// </summary>
        [JsonProperty]
        public decimal? WeiJieAdvancePayment
        {
            // Unlike Deposit and WarrantFee, this decimal property is nullable and has no ??
            // fallback. If GetValue returns null, the property reads as null rather than 0m.
            get { return (decimal?)GetValue("WeiJieAdvancePayment"); }
            set { SetValue(value, "WeiJieAdvancePayment"); }
        }
        /// <summary>
        ///Gw_info
        /// </summary>
        [JsonProperty]
        public string GwInfo
        {
            get { return GetString("GwInfo"); }
            set { SetValue(value, "GwInfo"); }
        }
        /// <summary>
        ///年龄含月
        /// </summary>
        [JsonProperty]
        public string AgeMonthDay
        {
            get { return GetString("AgeMonthDay"); }
            set { SetValue(value, "AgeMonthDay"); }
        }
        /// <summary>
        ///病人床位的医生
        /// </summary>
        [JsonProperty]
        public string BedNurseId
        {
            // BedNurseId is a single string entry, separate from NurseIds. Neither is derived from
            // the other.
            get { return GetString("BedNurseId"); }
            set { SetValue(value, "BedNurseId"); }
        }
        /// <summary>
        ///其他会诊诊断编码
        /// </summary>
        [JsonProperty]
        public string OtherMultiDiagCode
        {
            // OtherMultiDiagCode and OtherMultiDiagName are stored apart from OtherDiagCode and
            // OtherDiagName. The class does not merge the two sets.
            get { return GetString("OtherMultiDiagCode"); }
            set { SetValue(value, "OtherMultiDiagCode"); }
        }
        /// <summary>
        ///其他会诊名称
        /// </summary>
        [JsonProperty]
        public string OtherMultiDiagName
        {
            get { return GetString("OtherMultiDiagName"); }
            set { SetValue(value, "OtherMultiDiagName"); }
        }
        /// <summary>
        ///断定医疗付费来源编码
        /// </summary>
        [JsonProperty]
        public string DzdylfsCode
        {
            get { return GetString("DzdylfsCode"); }
            set { SetValue(value, "DzdylfsCode"); }
        }
        /// <summary>
        ///断定医疗付费来源名称
        /// </summary>
        [JsonProperty]
        public string DzdylfsName
        {
            get { return GetString("DzdylfsName"); }
            set { SetValue(value, "DzdylfsName"); }
        }
        /// <summary>
        ///重大疾病编码
        /// </summary>
        [JsonProperty]
        public string GreatDiseaseCode
        {
            get { return GetString("GreatDiseaseCode"); }
            set { SetValue(value, "GreatDiseaseCode"); }
        }
        /// <summary>
        ///重大疾病名称
        /// </summary>
        [JsonProperty]
        public string GreatDiseaseName
        {
            get { return GetString("GreatDiseaseName"); }
            set { SetValue(value, "GreatDiseaseName"); }
        }
        /// <summary>
        ///转诊编号
        /// </summary>
        [JsonProperty]
        public string ZhuanZhenNo
        {
            get { return GetString("ZhuanZhenNo"); }
            set { SetValue(value, "ZhuanZhenNo"); }
        }
        /// <summary>
        ///家床编号
        /// </summary>
        [JsonProperty]
        public string FamilyNo
        {
            get { return GetString("FamilyNo"); }
            set { SetValue(value, "FamilyNo"); }
        }
        /// <summary>
        ///转诊方式
        /// </summary>
        [JsonProperty]
        public string ZhuanZhenType
        {
            get { return GetString("ZhuanZhenType"); }
            set { SetValue(value, "ZhuanZhenType"); }
        }
        /// <summary>
        ///统筹补偿总金额
        /// </summary>
        [JsonProperty]
        public long? SettledTotalReimburse
        {
            get { return (long?)GetValue("SettledTotalReimburse"); }
            set { SetValue(value, "SettledTotalReimburse"); }
        }
        /// <summary>
        ///是否半终端结算
        /// </summary>
        [JsonProperty]
        public string IsHalfwaySettlement
        {
            // A string, not a bool, so it carries whatever text the writer sets. It has no
            // converter and no mapping to true or false.
            get { return GetString("IsHalfwaySettlement"); }
            set { SetValue(value, "IsHalfwaySettlement"); }
        }
        /// <summary>
        ///是否进入单病种
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsEnterCp
        {
            get { return (bool?)GetValue("IsEnterCp"); }
            set { SetValue(value, "IsEnterCp"); }
        }
        /// <summary>
        ///其他诊断编码
        /// </summary>
        [JsonProperty]
        public string OtherDiagCode
        {
            get { return GetString("OtherDiagCode"); }
            set { SetValue(value, "OtherDiagCode"); }
        }
        /// <summary>
        ///病人来源
        /// </summary>
        [JsonProperty]
        public int? Source
        {
            // Source is an int? and SourceCode a string, under separate keys. Neither is
            // translated into the other here.
            get { return (int?)GetValue("Source"); }
            set { SetValue(value, "Source"); }
        }
        /// <summary>
        ///病人来源编码
        /// </summary>
        [JsonProperty]
        public string SourceCode
        {
            get { return GetString("SourceCode"); }
            set { SetValue(value, "SourceCode"); }
        }
        /// <summary>
        ///险种：MH-医疗保险；DK-地方补贴
        /// </summary>
        [JsonProperty]
        public string InsureType
        {
            // The insurance type is kept as text, so checks compare against strings such as "MH"
            // or "DK". Case and spacing must match exactly.
            get { return GetString("InsureType"); }
            set { SetValue(value, "InsureType"); }
        }
        /// <summary>
        ///医保结算状态
        /// </summary>
        [JsonProperty]
        public int? YbSettlementStatus
        {
            // A nullable int read by cast. YbSettlementDate and YbSettlementNo are separate
            // entries and are not set when this status changes.
            get { return (int?)GetValue("YbSettlementStatus"); }
            set { SetValue(value, "YbSettlementStatus"); }
        }
        /// <summary>
        ///医保结算日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? YbSettlementDate
        {
            get { return (DateTime?)GetValue("YbSettlementDate"); }
            set { SetValue(value, "YbSettlementDate"); }
        }
        /// <summary>
        ///入科时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RuKeDate
        {
            get { return (DateTime?)GetValue("RuKeDate"); }
            set { SetValue(value, "RuKeDate"); }
        }
        /// <summary>
        ///上传时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UploadDate
        {
            get { return (DateTime?)GetValue("UploadDate"); }
            set { SetValue(value, "UploadDate"); }
        }
        /// <summary>
        ///上传人Id
        /// </summary>
        [JsonProperty]
        public string UploadUserId
        {
            get { return GetString("UploadUserId"); }
            set { SetValue(value, "UploadUserId"); }
        }
        /// <summary>
        ///上传的编号
        /// </summary>
        [JsonProperty]
        public string UploadId
        {
            get { return GetString("UploadId"); }
            set { SetValue(value, "UploadId"); }
        }
        /// <summary>
        ///病案最大次数限制
        /// </summary>
        [JsonProperty]
        public long? MaxLimit
        {
            // MaxLimit is only stored. No property here checks ZyTimes, ZyCount or any other count
            // against it.
            get { return (long?)GetValue("MaxLimit"); }
            set { SetValue(value, "MaxLimit"); }
        }
        /// <summary>
        ///病种编码
        /// </summary>
        [JsonProperty]
        public string BingZhongCode
        {
            get { return GetString("BingZhongCode"); }
            set { SetValue(value, "BingZhongCode"); }
        }
        /// <summary>
        ///病种名称
        /// </summary>
        [JsonProperty]
        public string BingZhongName
        {
            get { return GetString("BingZhongName"); }
            set { SetValue(value, "BingZhongName"); }
        }
        /// <summary>
        ///剩余病历原因
        /// </summary>
        [JsonProperty]
        public string ShengYuNo
        {
            get { return GetString("ShengYuNo"); }
            set { SetValue(value, "ShengYuNo"); }
        }
        /// <summary>
        ///剩余病历原因分类
        /// </summary>
        [JsonProperty]
        public string ShengYuType
        {
            get { return GetString("ShengYuType"); }
            set { SetValue(value, "ShengYuType"); }
        }
        /// <summary>
        ///剩余病历分类
        /// </summary>
        [JsonProperty]
        public string ShengYuSurgeryType
        {
            get { return GetString("ShengYuSurgeryType"); }
            set { SetValue(value, "ShengYuSurgeryType"); }
        }
        /// <summary>
        ///是否晚育
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsWanYu
        {
            get { return (bool?)GetValue("IsWanYu"); }
            set { SetValue(value, "IsWanYu"); }
        }
        /// <summary>
        ///剩余病历孕周
        /// </summary>
        [JsonProperty]
        public int? ShengYuWeeks
        {
            // ShengYuWeeks, ShengYuCount and ShengYuBabies are independent int? entries.
            // IsShengYuZaoChan is a separate bool? that is not derived from the week count.
            get { return (int?)GetValue("ShengYuWeeks"); }
            set { SetValue(value, "ShengYuWeeks"); }
        }
        /// <summary>
        ///剩余病历胎次
        /// </summary>
        [JsonProperty]
        public int? ShengYuCount
        {
            get { return (int?)GetValue("ShengYuCount"); }
            set { SetValue(value, "ShengYuCount"); }
        }
        /// <summary>
        ///剩余病历产次
        /// </summary>
        [JsonProperty]
        public int? ShengYuBabies
        {
            get { return (int?)GetValue("ShengYuBabies"); }
            set { SetValue(value, "ShengYuBabies"); }
        }
        /// <summary>
        ///是否属于剩余病历产次
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsShengYuZaoChan
        {
            get { return (bool?)GetValue("IsShengYuZaoChan"); }
            set { SetValue(value, "IsShengYuZaoChan"); }
        }
        /// <summary>
        ///病种分类
        /// </summary>
        [JsonProperty]
        public string BingZhongType
        {
            get { return GetString("BingZhongType"); }
            set { SetValue(value, "BingZhongType"); }
        }
        /// <summary>
        ///准确的入院证实诊断
        /// </summary>
        [JsonProperty]
        public string RuYuanZhengDuan
        {
            get { return GetString("RuYuanZhengDuan"); }
            set { SetValue(value, "RuYuanZhengDuan"); }
        }
        /// <summary>
        ///电子病历系统
        /// </summary>
        [JsonProperty]
        public string DataType
        {
            get { return GetString("DataType"); }
            // The properties after DataType are compressed onto single lines but follow the same
            // getter and SetValue pattern. Their JSON name, property name and key literal also
            // match in the same way.
            set { SetValue(value, "DataType"); }
        }
        /// <summary>
        ///主治医师姓名
        /// </summary>
        [JsonProperty]
        public string ZzDoctorName { get { return GetString("ZzDoctorName"); } set { SetValue(value, "ZzDoctorName"); } }
        /// <summary>
        ///住院医师姓名
        /// </summary>
        [JsonProperty]
        public string ZyDoctorName { get { return GetString("ZyDoctorName"); } set { SetValue(value, "ZyDoctorName"); } }
        /// <summary>
        ///性别名称
        /// </summary>
        [JsonProperty]
        public string SexName { get { return GetString("SexName"); } set { SetValue(value, "SexName"); } }
        /// <summary>
        /// 病人状态
        /// </summary>
        [JsonProperty]
        public int PatientStatus { get { return GetInt("PatientStatus"); } set { SetValue(value, "PatientStatus"); } }
        /// <summary>
        /// 病历是否超时，true = 是，false = 否。默认为否
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsQcOvertime { get { return (bool?)GetValue("IsQcOvertime"); } set { SetValue(value, "IsQcOvertime"); } }
        /// <summary>
        /// 归档目录名称
        /// </summary>
        [JsonProperty]
        public string ArchiveDirName { get { return GetString("ArchiveDirName"); } set { SetValue(value, "ArchiveDirName"); } }
        /// <summary>
        /// 专科类型的Id
        /// </summary>
        [JsonProperty]
        public long? ZhuanKeId { get { return (long?)GetValue("ZhuanKeId"); } set { SetValue(value, "ZhuanKeId"); } }
        /// <summary>
        /// 专科科室Id
        /// </summary>
        [JsonProperty]
        public long? ZhuanKeDeptId { get { return (long?)GetValue("ZhuanKeDeptId"); } set { SetValue(value, "ZhuanKeDeptId"); } }
        /// <summary>
        /// 专科科室名称
        /// </summary>
        [JsonProperty]
        public string ZhuanKeDeptName { get { return GetString("ZhuanKeDeptName"); } set { SetValue(value, "ZhuanKeDeptName"); } }
    }
}
