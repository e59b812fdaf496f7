/*
 * Holds one inpatient's admission record as a dictionary-backed model: each property reads and
 * writes a value in the DictionaryModel base under a key equal to the property's own name, so the
 * class declares no fields of its own. Newtonsoft.Json maps the properties marked JsonProperty,
 * and dates and several flags are routed through converters from RenneZa.Common.Converter.
 * Non-nullable properties go through typed base getters (GetLong, GetInt, GetString, GetDateTime,
 * GetBool). Nullable ones cast the raw GetValue result, so they rely on the stored object being
 * null or a boxed value of exactly that type.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 患者基本信息
    /// </summary>
    public class PatientInfo : DictionaryModel
    {
        /// <summary>
        /// Id is read with GetLong rather than a nullable cast, so unlike the doctor ids further
        /// down it cannot report an absent value as null; what it yields for a missing key is
        /// decided by the base class.
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // The key string comes from nameof, so the getter and setter always use the same key;
            // renaming the property also renames the key the value is stored under.
            get { return GetLong(nameof(Id)); }
            // SetValue takes the value first and the key second; keep that argument order when
            // adding properties.
            set { SetValue(value, nameof(Id)); }
        }

        /// <summary>
        /// 住院号
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString(nameof(HospCode)); }
            set { SetValue(value, nameof(HospCode)); }
        }
        /// <summary>
        /// 支付方式  0-城镇职工 1-城镇居民 2-新型农村合作医疗 3-贫困救助 4-商业医疗保险 5-全公费 6-全自费 7-离休 8-红十字
        /// </summary>
        [JsonProperty]
        public string PayType
        {
            // The payment code is kept as text, not an int, so callers compare it against strings
            // such as "6" rather than the number 6.
            get { return GetString(nameof(PayType)); }
            set { SetValue(value, nameof(PayType)); }
        }
        /// <summary>
        /// CaseCode, PatientCode and HospCode are three separate string keys; setting one leaves
        /// the others unchanged.
        /// </summary>
        [JsonProperty]
        public string CaseCode
        {
            get { return GetString(nameof(CaseCode)); }
            set { SetValue(value, nameof(CaseCode)); }
        }
        [JsonProperty]
        public string PatientCode
        {
            get { return GetString(nameof(PatientCode)); }
            set { SetValue(value, nameof(PatientCode)); }
        }
        [JsonProperty]
        public int ZyTimes
        {
            // ZyTimes uses the non-nullable int getter, so a record with no stored count reads as
            // whatever GetInt returns for a missing key, never null.
            get { return GetInt(nameof(ZyTimes)); }
            set { SetValue(value, nameof(ZyTimes)); }
        }
        /// <summary>
        /// 床位
        /// </summary>
        [JsonProperty]
        public string BedCode
        {
            get { return GetString(nameof(BedCode)); }
            set { SetValue(value, nameof(BedCode)); }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }
        [JsonProperty]
        public string PyCode
        {
            // PyCode and WbCode are stored independently of Name; assigning Name does not
            // recompute them here.
            get { return GetString(nameof(PyCode)); }
            set { SetValue(value, nameof(PyCode)); }
        }
        [JsonProperty]
        public string WbCode
        {
            get { return GetString(nameof(WbCode)); }
            set { SetValue(value, nameof(WbCode)); }
        }
        /// <summary>
        /// 年龄
        /// </summary>
        [JsonProperty]
        public int Age
        {
            // Age is a whole-number int, while AgeMonth and AgeDay are separate nullable keys;
            // nothing in this class keeps the three consistent with each other or with BirthDate.
            get { return GetInt(nameof(Age)); }
            set { SetValue(value, nameof(Age)); }
        }
        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty]
        public string Sex
        {
            get { return GetString(nameof(Sex)); }
            set { SetValue(value, nameof(Sex)); }
        }
        /// <summary>
        /// 出生日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BirthDate
        {
            // The (DateTime?) cast on GetValue's object result returns null when null is stored
            // and unboxes a stored DateTime; a stored value of any other type, such as a string,
            // throws InvalidCastException at this line.
            get { return (DateTime?)GetValue(nameof(BirthDate)); }
            // Assigning null stores null under the key, which the getter above then reads back as
            // null.
            set { SetValue(value, nameof(BirthDate)); }
        }
        /// <summary>
        /// 出生地
        /// </summary>
        [JsonProperty]
        public string BirthPlace
        {
            get { return GetString(nameof(BirthPlace)); }
            set { SetValue(value, nameof(BirthPlace)); }
        }
        /// <summary>
        /// 民族
        /// </summary>
        [JsonProperty]
        public string EthnicGroup
        {
            get { return GetString(nameof(EthnicGroup)); }
            set { SetValue(value, nameof(EthnicGroup)); }
        }
        /// <summary>
        /// 国籍
        /// </summary>
        [JsonProperty]
        public string Nationality
        {
            get { return GetString(nameof(Nationality)); }
            set { SetValue(value, nameof(Nationality)); }
        }
        /// <summary>
        /// 证件类型，01:居民身份证 02:居民户口簿 03:居民户口 06:驾驶证 07:士兵证 10:港澳同胞通行证 13:中国护照 15台湾居民来往大陆通行
        /// 证16:外国人居留证 19有效国际旅行证件17:外国人护照18:其他法定有效证件
        /// </summary>
        [JsonProperty]
        public string IdType
        {
            // IdType is text, so two-digit codes like "01" keep their leading zero; an int would
            // make "01" and "1" indistinguishable.
            get { return GetString(nameof(IdType)); }
            set { SetValue(value, nameof(IdType)); }
        }
        /// <summary>
        /// 证件号码
        /// </summary>
        [JsonProperty]
        public string IdNo
        {
            // The document number is kept as a string, so it is not subject to numeric overflow or
            // loss of leading zeros.
            get { return GetString(nameof(IdNo)); }
            set { SetValue(value, nameof(IdNo)); }
        }
        /// <summary>
        /// 职业
        /// </summary>
        [JsonProperty]
        public string Occupation
        {
            get { return GetString(nameof(Occupation)); }
            set { SetValue(value, nameof(Occupation)); }
        }
        /// <summary>
        /// 婚否 婚姻状况代码。取值如下：10:未婚30:已婚40:丧偶90:其他待确认。该字段要求与就诊记录中登记的婚姻状况一致。
        /// </summary>
        [JsonProperty]
        public string Marital
        {
            // The requirement in the summary that this match the visit record is not enforced
            // here; the setter stores any string it is given.
            get { return GetString(nameof(Marital)); }
            set { SetValue(value, nameof(Marital)); }
        }
        /// <summary>
        /// 单位名称
        /// </summary>
        [JsonProperty]
        public string EmpName
        {
            get { return GetString(nameof(EmpName)); }
            set { SetValue(value, nameof(EmpName)); }
        }
        /// <summary>
        /// 单位电话
        /// </summary>
        [JsonProperty]
        public string EmpTel
        {
            get { return GetString(nameof(EmpTel)); }
            set { SetValue(value, nameof(EmpTel)); }
        }
        /// <summary>
        /// 单位邮编
        /// </summary>
        [JsonProperty]
        public string EmpPostcode
        {
            get { return GetString(nameof(EmpPostcode)); }
            set { SetValue(value, nameof(EmpPostcode)); }
        }
        /// <summary>
        /// 联系人姓名
        /// </summary>
        [JsonProperty]
        public string Contacts
        {
            get { return GetString(nameof(Contacts)); }
            set { SetValue(value, nameof(Contacts)); }
        }
        /// <summary>
        /// 联系人关系
        /// </summary>
        [JsonProperty]
        public string ContactsType
        {
            get { return GetString(nameof(ContactsType)); }
            set { SetValue(value, nameof(ContactsType)); }
        }
        /// <summary>
        /// 联系人地址
        /// </summary>
        [JsonProperty]
        public string ContactsAddress
        {
            get { return GetString(nameof(ContactsAddress)); }
            set { SetValue(value, nameof(ContactsAddress)); }
        }
        /// <summary>
        /// 联系人电话
        /// </summary>
        [JsonProperty]
        public string ContactsTel
        {
            get { return GetString(nameof(ContactsTel)); }
            set { SetValue(value, nameof(ContactsTel)); }
        }
        /// <summary>
        /// 户口地址
        /// </summary>
        [JsonProperty]
        public string HkAddress
        {
            get { return GetString(nameof(HkAddress)); }
            set { SetValue(value, nameof(HkAddress)); }
        }
        /// <summary>
        /// 户口地址邮编
        /// </summary>
        [JsonProperty]
        public string HkPostcode
        {
            get { return GetString(nameof(HkPostcode)); }
            set { SetValue(value, nameof(HkPostcode)); }
        }
        /// <summary>
        /// 户口地址电话
        /// </summary>
        [JsonProperty]
        public string HkTel
        {
            get { return GetString(nameof(HkTel)); }
            set { SetValue(value, nameof(HkTel)); }
        }
        /// <summary>
        /// 入院日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RuYuanDate
        {
            // RuYuanDate uses GetDateTime and is non-nullable, while ChuYuanDate below is
            // nullable, so only the discharge date can read back as null.
            get { return GetDateTime(nameof(RuYuanDate)); }
            set { SetValue(value, nameof(RuYuanDate)); }
        }
        /// <summary>
        /// 入院方式
        /// </summary>
        [JsonProperty]
        public string RuYuanType
        {
            get { return GetString(nameof(RuYuanType)); }
            set { SetValue(value, nameof(RuYuanType)); }
        }
        /// <summary>
        /// 科室Id
        /// </summary>
        [JsonProperty]
        public long DeptId
        {
            get { return GetLong(nameof(DeptId)); }
            set { SetValue(value, nameof(DeptId)); }
        }
        /// <summary>
        /// 出院日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ChuYuanDate
        {
            // The same cast rule as BirthDate applies: only null or a boxed DateTime may be stored
            // under this key.
            get { return (DateTime?)GetValue(nameof(ChuYuanDate)); }
            set { SetValue(value, nameof(ChuYuanDate)); }
        }
        /// <summary>
        /// 出院方式
        /// </summary>
        [JsonProperty]
        public string ChuYuanType
        {
            get { return GetString(nameof(ChuYuanType)); }
            set { SetValue(value, nameof(ChuYuanType)); }
        }
        /// <summary>
        /// 出院原因
        /// </summary>
        [JsonProperty]
        public string Deadreson
        {
            get { return GetString(nameof(Deadreson)); }
            set { SetValue(value, nameof(Deadreson)); }
        }
        /// <summary>
        /// 主任医师
        /// </summary>
        [JsonProperty]
        public long? KzrDoctorId
        {
            // KzrDoctorId, ZrDoctorId, ZzDoctorId and SxDoctorId are long? read by casting
            // GetValue, which needs a boxed long or null; a boxed int stored under one of these
            // keys makes the cast throw even though the number itself would fit.
            get { return (long?)GetValue(nameof(KzrDoctorId)); }
            set { SetValue(value, nameof(KzrDoctorId)); }
        }
        /// <summary>
        /// 主治医师
        /// </summary>
        [JsonProperty]
        public long? ZrDoctorId
        {
            get { return (long?)GetValue(nameof(ZrDoctorId)); }
            set { SetValue(value, nameof(ZrDoctorId)); }
        }
        /// <summary>
        /// 责任医师
        /// </summary>
        [JsonProperty]
        public long? ZzDoctorId
        {
            get { return (long?)GetValue(nameof(ZzDoctorId)); }
            set { SetValue(value, nameof(ZzDoctorId)); }
        }
        /// <summary>
        /// 经治医师Id
        /// </summary>
        [JsonProperty]
        public long ZyDoctorId
        {
            // ZyDoctorId is the one non-nullable doctor id, read with GetLong, so it has no null
            // state to signal an unassigned doctor.
            get { return GetLong(nameof(ZyDoctorId)); }
            set { SetValue(value, nameof(ZyDoctorId)); }
        }
        /// <summary>
        /// 实习进修医师
        /// </summary>
        [JsonProperty]
        public long? SxDoctorId
        {
            get { return (long?)GetValue(nameof(SxDoctorId)); }
            set { SetValue(value, nameof(SxDoctorId)); }
        }
        /// <summary>
        /// 护士Ids
        /// </summary>
        [JsonProperty]
        public string NurseIds
        {
            // NurseIds holds several ids in one string; this class neither splits it nor checks
            // its format.
            get { return GetString(nameof(NurseIds)); }
            set { SetValue(value, nameof(NurseIds)); }
        }
        /// <summary>
        /// 科室成员状态 0:待管理 1:管理毕 2：再次待管理
        /// </summary>
        [JsonProperty]
        public int Status
        {
            // Status and CaseStatus are independent ints; the codes listed in their summaries are
            // not validated, so any int value can be set and read back.
            get { return GetInt(nameof(Status)); }
            set { SetValue(value, nameof(Status)); }
        }
        /// <summary>
        /// 文书状态 0:首次待书写 1:文书已完成 2：再次待书写
        /// </summary>
        [JsonProperty]
        public int CaseStatus
        {
            get { return GetInt(nameof(CaseStatus)); }
            set { SetValue(value, nameof(CaseStatus)); }
        }
        /// <summary>
        /// 操作人ID
        /// </summary>
        [JsonProperty]
        public long OpUserId
        {
            // The operator id and name are separate keys; setting one does not update the other.
            get { return GetLong(nameof(OpUserId)); }
            set { SetValue(value, nameof(OpUserId)); }
        }
        /// <summary>
        /// 操作人姓名
        /// </summary>
        [JsonProperty]
        public string OpUserName
        {
            get { return GetString(nameof(OpUserName)); }
            set { SetValue(value, nameof(OpUserName)); }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime UpdateTime
        {
            // UpdateTime changes only when assigned; setting other properties does not refresh it
            // here.
            get { return GetDateTime(nameof(UpdateTime)); }
            set { SetValue(value, nameof(UpdateTime)); }
        }
        /// <summary>
        /// 是否哺乳期
		/// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool? IsPuerpera
        {
            // IsPuerpera combines JavaBoolConvert with a nullable bool; the cast accepts only a
            // boxed bool or null from the dictionary.
            get { return (bool?)GetValue(nameof(IsPuerpera)); }
            set { SetValue(value, nameof(IsPuerpera)); }
        }
        /// <summary>
        /// HIS系统ID
        /// </summary>
        [JsonProperty]
        public string HisId
        {
            get { return GetString(nameof(HisId)); }
            set { SetValue(value, nameof(HisId)); }
        }
        /// <summary>
		/// 病情
        /// </summary>
        [JsonProperty]
        public string BingQing
        {
            get { return GetString(nameof(BingQing)); }
            set { SetValue(value, nameof(BingQing)); }
        }
        /// <summary>
        /// 月龄
		/// </summary>
        [JsonProperty]
        public int? AgeMonth
        {
            // The (int?) cast requires a boxed int or null; a boxed long stored under this key
            // would throw at this line.
            get { return (int?)GetValue(nameof(AgeMonth)); }
            set { SetValue(value, nameof(AgeMonth)); }
        }
        /// <summary>
        /// 天龄
        /// </summary>
        [JsonProperty]
        public int? AgeDay
        {
            get { return (int?)GetValue(nameof(AgeDay)); }
            set { SetValue(value, nameof(AgeDay)); }
        }
        /// <summary>
        /// 是否绿色通道
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool? IfJrlj
        {
            // IfJrlj uses the same nullable-bool cast as IsPuerpera, so its stored value must be a
            // boxed bool or null.
            get { return (bool?)GetValue(nameof(IfJrlj)); }
            set { SetValue(value, nameof(IfJrlj)); }
        }
        /// <summary>
        /// 绿色通道原因
        /// </summary>
        [JsonProperty]
        public string Ljtcyy
        {
            // The reason text is a separate key; nothing ties it to IfJrlj being true.
            get { return GetString(nameof(Ljtcyy)); }
            set { SetValue(value, nameof(Ljtcyy)); }
        }
        /// <summary>
        /// 是否已进行会诊管理
        /// </summary>
        [JsonProperty]
        public int IsClinicalManage
        {
            // Despite its Is prefix, IsClinicalManage is an int with no converter, unlike the bool
            // flags that follow, so its JSON value maps straight to a number.
            get { return GetInt(nameof(IsClinicalManage)); }
            set { SetValue(value, nameof(IsClinicalManage)); }
        }
        /// <summary>
        /// 医师是否已点交
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsZyzj
        {
            // IsZyzj, IsZyzlsb, IsZyzljs and IsBzsh are non-nullable bools read with GetBool, so
            // an absent key reads as GetBool's result rather than null; their JSON still passes
            // through JavaBoolConvert.
            get { return GetBool(nameof(IsZyzj)); }
            set { SetValue(value, nameof(IsZyzj)); }
        }
        /// <summary>
        /// 医师是否已审批
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsZyzlsb
        {
            get { return GetBool(nameof(IsZyzlsb)); }
            set { SetValue(value, nameof(IsZyzlsb)); }
        }
        /// <summary>
        /// 医师是否已归档
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsZyzljs
        {
            get { return GetBool(nameof(IsZyzljs)); }
            set { SetValue(value, nameof(IsZyzljs)); }
        }
        /// <summary>
        /// 是否已被检查过
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsBzsh
        {
            // Here the two attributes are listed in the opposite order to the flags above;
            // attribute order has no effect on how Newtonsoft applies them.
            get { return GetBool(nameof(IsBzsh)); }
            set { SetValue(value, nameof(IsBzsh)); }
        }
        /// <summary>
        /// 是否是婴儿
        /// </summary>
        [JsonProperty]
        public string IsBaby
        {
            // IsBaby is a string with no bool converter, so its JSON value is kept as the given
            // text rather than mapped to true or false.
            get { return GetString(nameof(IsBaby)); }
            set { SetValue(value, nameof(IsBaby)); }
        }
    }
}
