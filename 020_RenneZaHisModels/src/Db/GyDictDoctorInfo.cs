/*
 * Holds one doctor or staff record as a dictionary-backed model. Every property reads and writes a
 * value in the DictionaryModel base class, keyed by the property's own name through nameof,
 * instead of keeping a backing field. Json.NET attributes mark each property for serialization,
 * and dates and yes/no flags pass through JavaDateTimeConvert and JavaBoolConvert. Reads take four
 * shapes: GetString for text, GetLong for the id, direct casts of GetValue for nullable dates, the
 * department number and byte arrays, and a nullable cast with a false default for flags. The base
 * store is the only state, shared by getters, setters and the serializer.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Because values live in the DictionaryModel store, adding a field means adding a property
    /// whose getter and setter pass the same nameof key. A getter and setter with different keys
    /// would write to one entry and read from another.
    /// </summary>
    public class GyDictDoctorInfo : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>		
        [JsonProperty]		
        public Int64 Id
        {
            get {
                // The key is the string "Id" that nameof produces, so renaming the property also
                // renames the key. Data or base-class logic keyed on the old name would then stop
                // matching. Unlike Dept, this read goes through GetLong and returns a non-nullable
                // Int64.
                return GetLong(nameof(this.Id));
            }
            set {
                // Here value is a non-nullable Int64, so this setter can never hand null to the
                // store, unlike the nullable properties further down.
                SetValue(value, nameof(this.Id));
            }
        }
        /// <summary>
        /// 姓名
        /// </summary>		
        [JsonProperty]		
        public string Name
        {
            get {
                // Text fields read through GetString rather than a cast, so GetString's handling
                // of a missing or non-string entry applies alike to every string property in the
                // class.
                return GetString(nameof(this.Name));
            }
            set {
                SetValue(value, nameof(this.Name));
            }
        }
        /// <summary>
        /// 拼音
        /// </summary>		
        [JsonProperty]		
        public string SpellCode
        {
            get {
                return GetString(nameof(this.SpellCode));
            }
            set {
                SetValue(value, nameof(this.SpellCode));
            }
        }
        /// <summary>
        /// 性别
        /// </summary>		
        [JsonProperty]		
        public string Sex
        {
            get {
                return GetString(nameof(this.Sex));
            }
            set {
                SetValue(value, nameof(this.Sex));
            }
        }
        /// <summary>
        /// 出生日期
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Birthday
        {
            get {
                // The explicit DateTime? cast unboxes. It yields null when GetValue returns null
                // and the date when it returns a boxed DateTime. A value of any other runtime
                // type, such as a date held as a string, throws InvalidCastException and is not
                // parsed.
                return (DateTime?)GetValue(nameof(this.Birthday));
            }
            set {
                // The JavaDateTimeConvert attribute above affects only JSON reading and writing.
                // Assigning this property directly in code bypasses it and stores the DateTime? as
                // given.
                SetValue(value, nameof(this.Birthday));
            }
        }
        /// <summary>
        /// 所属科室
        /// </summary>		
        [JsonProperty]		
        public Int64? Dept
        {
            get {
                // The same unboxing rule applies as for Birthday, but unboxing needs the exact
                // type. A stored boxed Int64 5L reads back as 5, while a boxed Int32 5 or a
                // decimal throws InvalidCastException.
                return (Int64?)GetValue(nameof(this.Dept));
            }
            set {
                SetValue(value, nameof(this.Dept));
            }
        }
        /// <summary>
        /// 职称
        /// </summary>		
        [JsonProperty]		
        public string Duty
        {
            get {
                return GetString(nameof(this.Duty));
            }
            set {
                SetValue(value, nameof(this.Duty));
            }
        }
        /// <summary>
        /// 医疗卫生机构代码
        /// </summary>		
        [JsonProperty]		
        public string HospitalCode
        {
            get {
                return GetString(nameof(this.HospitalCode));
            }
            set {
                SetValue(value, nameof(this.HospitalCode));
            }
        }
        /// <summary>
        /// 单位代码
        /// </summary>		
        [JsonProperty]		
        public string UnitCode
        {
            get {
                return GetString(nameof(this.UnitCode));
            }
            set {
                SetValue(value, nameof(this.UnitCode));
            }
        }
        /// <summary>
        /// 是否医生
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsDoctor
        {
            get {
                // An unset flag reads as false: a null from GetValue becomes a null bool?, and the
                // ?? supplies false. So whenever nothing is stored under "IsDoctor", the property
                // reports false, and callers cannot tell "never set" from "set to false".
                return (bool?)GetValue(nameof(this.IsDoctor)) ?? false;
            }
            set {
                // The setter always stores a concrete true or false, so after any assignment the
                // getter's null-to-false fallback no longer comes into play.
                SetValue(value, nameof(this.IsDoctor));
            }
        }
        /// <summary>
        /// 是否科主任
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsHead
        {
            get {
                // IsHead follows the same read pattern as IsDoctor. The two flags are kept under
                // separate keys, and this class does nothing to tie one to the other.
                return (bool?)GetValue(nameof(this.IsHead)) ?? false;
            }
            set {
                SetValue(value, nameof(this.IsHead));
            }
        }
        /// <summary>
        /// 是否启用
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsUse
        {
            get {
                // IsUse also defaults to false when no value is stored, so a record whose flag was
                // never filled reads as not in use to any code that checks this property.
                return (bool?)GetValue(nameof(this.IsUse)) ?? false;
            }
            set {
                SetValue(value, nameof(this.IsUse));
            }
        }
        /// <summary>
        /// 医生工号
        /// </summary>		
        [JsonProperty]		
        public string Doctor
        {
            get {
                return GetString(nameof(this.Doctor));
            }
            set {
                SetValue(value, nameof(this.Doctor));
            }
        }
        /// <summary>
        /// 手麻医生
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsOperator
        {
            get {
                // In JSON, IsOperator is mapped by JavaBoolConvert. In code it is a plain bool
                // with the same null-to-false read as the other flags.
                return (bool?)GetValue(nameof(this.IsOperator)) ?? false;
            }
            set {
                SetValue(value, nameof(this.IsOperator));
            }
        }
        /// <summary>
        /// HIS账号
        /// </summary>		
        [JsonProperty]		
        public string UserAccount
        {
            get {
                return GetString(nameof(this.UserAccount));
            }
            set {
                SetValue(value, nameof(this.UserAccount));
            }
        }
        /// <summary>
        /// 护理站编号
        /// </summary>		
        [JsonProperty]		
        public string NhOperateCode
        {
            get {
                return GetString(nameof(this.NhOperateCode));
            }
            set {
                SetValue(value, nameof(this.NhOperateCode));
            }
        }
        /// <summary>
        /// 护理站名称
        /// </summary>		
        [JsonProperty]		
        public string NhOperateName
        {
            get {
                return GetString(nameof(this.NhOperateName));
            }
            set {
                SetValue(value, nameof(this.NhOperateName));
            }
        }
        /// <summary>
        /// 登记日期
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            get {
                // RecDate follows Birthday's date rules: it is nullable, is read by an unboxing
                // cast, and is converted by JavaDateTimeConvert only during JSON handling.
                return (DateTime?)GetValue(nameof(this.RecDate));
            }
            set {
                SetValue(value, nameof(this.RecDate));
            }
        }
        /// <summary>
        /// 身份证号
        /// </summary>		
        [JsonProperty]		
        public string IdNumber
        {
            get {
                return GetString(nameof(this.IdNumber));
            }
            set {
                SetValue(value, nameof(this.IdNumber));
            }
        }
        /// <summary>
        /// 执业类别代码
        /// </summary>		
        [JsonProperty]		
        public string PracticeType
        {
            get {
                return GetString(nameof(this.PracticeType));
            }
            set {
                SetValue(value, nameof(this.PracticeType));
            }
        }
        /// <summary>
        /// 执业级别代码
        /// </summary>		
        [JsonProperty]		
        public string PhysicianLevel
        {
            get {
                return GetString(nameof(this.PhysicianLevel));
            }
            set {
                SetValue(value, nameof(this.PhysicianLevel));
            }
        }
        /// <summary>
        /// 执业证书编号
        /// </summary>		
        [JsonProperty]		
        public string PracticeCertificateCode
        {
            get {
                return GetString(nameof(this.PracticeCertificateCode));
            }
            set {
                SetValue(value, nameof(this.PracticeCertificateCode));
            }
        }
        /// <summary>
        /// 毕业院校
        /// </summary>		
        [JsonProperty]		
        public string GraduateCollege
        {
            get {
                return GetString(nameof(this.GraduateCollege));
            }
            set {
                SetValue(value, nameof(this.GraduateCollege));
            }
        }
        /// <summary>
        /// 执业范围
        /// </summary>		
        [JsonProperty]		
        public string PracticeRange
        {
            get {
                return GetString(nameof(this.PracticeRange));
            }
            set {
                SetValue(value, nameof(this.PracticeRange));
            }
        }
        /// <summary>
        /// 发证日期
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? PracticeCertificateTime
        {
            get {
                // The certificate date follows the same nullable unboxing cast, so a stored value
                // of any type other than DateTime throws on read.
                return (DateTime?)GetValue(nameof(this.PracticeCertificateTime));
            }
            set {
                SetValue(value, nameof(this.PracticeCertificateTime));
            }
        }
        /// <summary>
        /// 处方权
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool PrescriptRight
        {
            get {
                // A false here may mean either an explicit false or no stored value, as with every
                // bool flag in this class.
                return (bool?)GetValue(nameof(this.PrescriptRight)) ?? false;
            }
            set {
                SetValue(value, nameof(this.PrescriptRight));
            }
        }
        /// <summary>
        /// 诊断内容
        /// </summary>		
        [JsonProperty]		
        public string PrimaryDiseaseContent
        {
            get {
                return GetString(nameof(this.PrimaryDiseaseContent));
            }
            set {
                SetValue(value, nameof(this.PrimaryDiseaseContent));
            }
        }
        /// <summary>
        /// 虚拟账号
        /// </summary>		
        [JsonProperty]		
        public string Xnhzh
        {
            get {
                return GetString(nameof(this.Xnhzh));
            }
            set {
                SetValue(value, nameof(this.Xnhzh));
            }
        }
        /// <summary>
        /// 虚拟账号密码
        /// </summary>		
        [JsonProperty]		
        public string Xnhmm
        {
            get {
                return GetString(nameof(this.Xnhmm));
            }
            set {
                SetValue(value, nameof(this.Xnhmm));
            }
        }
        /// <summary>
        /// PHOTO
        /// </summary>		
        [JsonProperty]		
        public byte[] Photo
        {
            get {
                // The byte[] cast is a reference conversion: null passes through as null, and a
                // non-array value throws InvalidCastException. With no converter attribute,
                // Json.NET writes and reads this array as a base64 string.
                return (byte[])GetValue(nameof(this.Photo));
            }
            set {
                SetValue(value, nameof(this.Photo));
            }
        }
        /// <summary>
        /// QM_PHOTO
        /// </summary>		
        [JsonProperty]		
        public byte[] QmPhoto
        {
            get {
                // QmPhoto follows the same rules as Photo, including null pass-through on read and
                // base64 text in JSON.
                return (byte[])GetValue(nameof(this.QmPhoto));
            }
            set {
                SetValue(value, nameof(this.QmPhoto));
            }
        }
        /// <summary>
        /// 医保中心的ID
        /// </summary>		
        [JsonProperty]		
        public string DbId
        {
            get {
                return GetString(nameof(this.DbId));
            }
            set {
                SetValue(value, nameof(this.DbId));
            }
        }
        /// <summary>
        /// 疾控账号（卫生区域局登录账号）
        /// </summary>		
        [JsonProperty]		
        public string PublicHealthUserName
        {
            get {
                return GetString(nameof(this.PublicHealthUserName));
            }
            set {
                SetValue(value, nameof(this.PublicHealthUserName));
            }
        }
        /// <summary>
        /// 疾控密码（卫生区域局登录密码）
        /// </summary>		
        [JsonProperty]		
        public string PublicHealthPassword
        {
            get {
                return GetString(nameof(this.PublicHealthPassword));
            }
            set {
                SetValue(value, nameof(this.PublicHealthPassword));
            }
        }
        /// <summary>
        /// 常用联系方式
        /// </summary>		
        [JsonProperty]		
        public string ContactWay
        {
            get {
                return GetString(nameof(this.ContactWay));
            }
            set {
                SetValue(value, nameof(this.ContactWay));
            }
        }
        /// <summary>
        /// 民族ID
        /// </summary>		
        [JsonProperty]		
        public string NationId
        {
            get {
                return GetString(nameof(this.NationId));
            }
            set {
                SetValue(value, nameof(this.NationId));
            }
        }
        /// <summary>
        /// 现有身份ID
        /// </summary>		
        [JsonProperty]		
        public string IdentityId
        {
            get {
                return GetString(nameof(this.IdentityId));
            }
            set {
                SetValue(value, nameof(this.IdentityId));
            }
        }
        /// <summary>
        /// 学历
        /// </summary>		
        [JsonProperty]		
        public string EducationBackground
        {
            get {
                return GetString(nameof(this.EducationBackground));
            }
            set {
                SetValue(value, nameof(this.EducationBackground));
            }
        }
        /// <summary>
        /// 参加工作日期
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? JoinWorkDate
        {
            get {
                // JoinWorkDate is read with the same nullable cast as the other dates. Its key is
                // separate from StartDate, and this class neither relates the two nor checks their
                // order.
                return (DateTime?)GetValue(nameof(this.JoinWorkDate));
            }
            set {
                SetValue(value, nameof(this.JoinWorkDate));
            }
        }
        /// <summary>
        /// 毕业学校
        /// </summary>		
        [JsonProperty]		
        public string GraduatedSchool
        {
            get {
                return GetString(nameof(this.GraduatedSchool));
            }
            set {
                SetValue(value, nameof(this.GraduatedSchool));
            }
        }
        /// <summary>
        /// 已否执业（1已执业，0未执业）
        /// </summary>		
        [JsonProperty]		
        public string PractisingFlag
        {
            get {
                // This flag is a string, not a bool with JavaBoolConvert, so callers compare text
                // values such as "1" and "0". The false default that the bool flags get does not
                // apply here; a missing value reads as whatever GetString yields.
                return GetString(nameof(this.PractisingFlag));
            }
            set {
                SetValue(value, nameof(this.PractisingFlag));
            }
        }
        /// <summary>
        /// 已否服务基层（1已服务，0未服务）
        /// </summary>		
        [JsonProperty]		
        public string ServiceFlag
        {
            get {
                return GetString(nameof(this.ServiceFlag));
            }
            set {
                SetValue(value, nameof(this.ServiceFlag));
            }
        }
        /// <summary>
        /// 监护级别
        /// </summary>		
        [JsonProperty]		
        public string MonitorLevel
        {
            get {
                return GetString(nameof(this.MonitorLevel));
            }
            set {
                SetValue(value, nameof(this.MonitorLevel));
            }
        }
        /// <summary>
        /// 毒药使用权限 0允许 1不允许
        /// </summary>		
        [JsonProperty]		
        public string PoisonFlag
        {
            get {
                // Per its summary, "0" grants the right here, the opposite of PractisingFlag and
                // ServiceFlag where "1" means yes. Reusing the "1 means yes" test from those
                // fields would invert this check.
                return GetString(nameof(this.PoisonFlag));
            }
            set {
                SetValue(value, nameof(this.PoisonFlag));
            }
        }
        /// <summary>
        /// 医生科室代码
        /// </summary>		
        [JsonProperty]		
        public string YbDeptCode
        {
            get {
                return GetString(nameof(this.YbDeptCode));
            }
            set {
                SetValue(value, nameof(this.YbDeptCode));
            }
        }
        /// <summary>
        /// 工号
        /// </summary>		
        [JsonProperty]		
        public string JobNumber
        {
            get {
                // JobNumber and Doctor are stored under separate keys, so setting one leaves the
                // other unchanged. Code that expects them to match has to set both.
                return GetString(nameof(this.JobNumber));
            }
            set {
                SetValue(value, nameof(this.JobNumber));
            }
        }
        /// <summary>
        /// 工作状态
        /// </summary>		
        [JsonProperty]		
        public string WorkState
        {
            get {
                return GetString(nameof(this.WorkState));
            }
            set {
                SetValue(value, nameof(this.WorkState));
            }
        }
        /// <summary>
        /// 入职日期（现在岗位）
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? StartDate
        {
            get {
                // StartDate is another nullable date with the same cast and converter behaviour as
                // the fields above. A null assignment is accepted because the property type is
                // DateTime?.
                return (DateTime?)GetValue(nameof(this.StartDate));
            }
            set {
                SetValue(value, nameof(this.StartDate));
            }
        }
        /// <summary>
        /// 现在岗位
        /// </summary>		
        [JsonProperty]		
        public string NowProfessionName
        {
            get {
                return GetString(nameof(this.NowProfessionName));
            }
            set {
                SetValue(value, nameof(this.NowProfessionName));
            }
        }
        /// <summary>
        /// 所学专业
        /// </summary>		
        [JsonProperty]		
        public string StudySpecialty
        {
            get {
                return GetString(nameof(this.StudySpecialty));
            }
            set {
                SetValue(value, nameof(this.StudySpecialty));
            }
        }
        /// <summary>
        /// 从事专业
        /// </summary>		
        [JsonProperty]		
        public string Specialty
        {
            get {
                return GetString(nameof(this.Specialty));
            }
            set {
                SetValue(value, nameof(this.Specialty));
            }
        }
        /// <summary>
        /// 专业技术资格等级
        /// </summary>		
        [JsonProperty]		
        public string SpecialtyLevel
        {
            get {
                return GetString(nameof(this.SpecialtyLevel));
            }
            set {
                SetValue(value, nameof(this.SpecialtyLevel));
            }
        }
        /// <summary>
        /// 人员分类
        /// </summary>		
        [JsonProperty]		
        public string Category
        {
            get {
                return GetString(nameof(this.Category));
            }
            set {
                SetValue(value, nameof(this.Category));
            }
        }
        /// <summary>
        /// 医师执业证代码
        /// </summary>		
        [JsonProperty]		
        public string CertificateCode
        {
            get {
                return GetString(nameof(this.CertificateCode));
            }
            set {
                SetValue(value, nameof(this.CertificateCode));
            }
        }
        /// <summary>
        /// 发票账号
        /// </summary>		
        [JsonProperty]		
        public string FpUser
        {
            get {
                return GetString(nameof(this.FpUser));
            }
            set {
                SetValue(value, nameof(this.FpUser));
            }
        }
        /// <summary>
        /// 发票密码
        /// </summary>		
        [JsonProperty]		
        public string FpPassword
        {
            get {
                return GetString(nameof(this.FpPassword));
            }
            set {
                SetValue(value, nameof(this.FpPassword));
            }
        }
        /// <summary>
        /// 发票账号(单位)
        /// </summary>		
        [JsonProperty]		
        public string Fptzh
        {
            get {
                return GetString(nameof(this.Fptzh));
            }
            set {
                SetValue(value, nameof(this.Fptzh));
            }
        }
        /// <summary>
        /// 医生五笔代码
        /// </summary>		
        [JsonProperty]		
        public string WbCode
        {
            get {
                return GetString(nameof(this.WbCode));
            }
            set {
                SetValue(value, nameof(this.WbCode));
            }
        }
        /// <summary>
        /// 医生公卫系统账号
        /// </summary>		
        [JsonProperty]		
        public string AreaCommanAccount
        {
            get {
                return GetString(nameof(this.AreaCommanAccount));
            }
            set {
                SetValue(value, nameof(this.AreaCommanAccount));
            }
        }
        /// <summary>
        /// 公卫系统密码
        /// </summary>		
        [JsonProperty]		
        public string AreaCommanPassword
        {
            get {
                return GetString(nameof(this.AreaCommanPassword));
            }
            set {
                SetValue(value, nameof(this.AreaCommanPassword));
            }
        }
        /// <summary>
        /// 标识符
        /// </summary>		
        [JsonProperty]		
        public string Uuid
        {
            get {
                return GetString(nameof(this.Uuid));
            }
            set {
                SetValue(value, nameof(this.Uuid));
            }
        }
        /// <summary>
        /// 是否主管医生
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsCharger
        {
            get {
                // IsCharger reads like the other flags: a null from GetValue becomes false, and
                // its JSON form goes through JavaBoolConvert.
                return (bool?)GetValue(nameof(this.IsCharger)) ?? false;
            }
            set {
                SetValue(value, nameof(this.IsCharger));
            }
        }
        /// <summary>
        /// USbkey标识符
        /// </summary>		
        [JsonProperty]		
        public string CaKeyId
        {
            get {
                return GetString(nameof(this.CaKeyId));
            }
            set {
                SetValue(value, nameof(this.CaKeyId));
            }
        }
        /// <summary>
        /// This explicit parameterless constructor sets no values, so each property starts from
        /// whatever DictionaryModel's own construction leaves in the store. Json.NET can use it to
        /// create an instance and then fill fields through the setters.
        /// </summary>
        public GyDictDoctorInfo()
        {
        }
    }
}
