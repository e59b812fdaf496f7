using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    /// <summary>
    /// 住院患者通用显示对象
    /// </summary>
    public class ZhuYuanRegisterInfo : DictionaryModel
    {
        /// <summary>
        /// Backs BedNumber outside the keyed store, so anything that works through the store's keys
        /// does not see this value.
        /// </summary>
        private int bs;

        /// <summary>
        /// Sets no entries. The properties that cast GetValue directly need a value of the
        /// matching type in their keys before they are read.
        /// </summary>
        public ZhuYuanRegisterInfo()
        {
        }
        /// <summary>
        /// 住院编码
        /// </summary>
        /// <value>住院编码</value>
        [JsonProperty("zyCode")]
        public string ZyCode
        {
            // Each getter and setter pair must use the same key string. A mismatch makes the
            // setter write one entry and the getter read another, with no error.
            get { return GetString("zyCode"); }
            set { SetValue(value, "zyCode"); }
        }
        /// <summary>
        /// 门诊号
        /// </summary>
        /// <value>门诊号</value>
        [JsonProperty("yiLiaoIdNo")]
        public string YiLiaoIdNo
        {
            get { return GetString("yiLiaoIdNo"); }
            set { SetValue(value, "yiLiaoIdNo"); }
        }
        /// <summary>
        /// 患者姓名
        /// </summary>
        /// <value>患者姓名</value>
        [JsonProperty("name")]
        public string Name
        {
            get { return GetString("name"); }
            set { SetValue(value, "name"); }
        }
        /// <summary>
        /// 床位号
        /// </summary>
        /// <value>床位号</value>
        [JsonProperty("bedNo")]
        public string BedNo
        {
            get { return GetString("bedNo"); }
            set { SetValue(value, "bedNo"); }
        }
        /// <summary>
        /// 床位数
        /// </summary>
        /// <value>床位数</value>
        public int BedNumber
        {
            // Kept in the field bs rather than through SetValue, so this property behaves
            // differently from every other property in the class.
            get { return bs; }
            set { bs = value; }
        }
        /// <summary>
        /// Gets or sets the register identifier.
        /// </summary>
        /// <value>The register identifier.</value>
        [JsonProperty("registerId")]
        public string RegisterId
        {
            get { return GetString("registerId"); }
            set { SetValue(value, "registerId"); }
        }

        /// <summary>
        /// Gets or sets the enter time.
        /// </summary>
        /// <value>The enter time.</value>
        [JsonProperty("enterTime")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime EnterTime
        {
            // JSON reads and writes go through JavaDateTimeConvert instead of Newtonsoft's default
            // date handling. RuKeDate uses the same converter, so change both together.
            get { return GetDateTime("enterTime"); }
            set { SetValue(value, "enterTime"); }
        }
        /// <summary>
        /// Gets or sets the ru ke date.
        /// </summary>
        /// <value>The ru ke date.</value>
        [JsonProperty("ruKeDate")]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RuKeDate
        {
            // Casting to DateTime? lets a null entry read back as null. A boxed DateTime also
            // unboxes, but a stored string or long throws InvalidCastException.
            get { return (DateTime?)GetValue("ruKeDate"); }
            set { SetValue(value, "ruKeDate"); }
        }
        /// <summary>
        /// 入科科室ID
        /// </summary>
        /// <value>入科科室ID</value>
        [JsonProperty("enterDeptId")]
        public string EnterDeptId
        {
            get { return GetString("enterDeptId"); }
            set { SetValue(value, "enterDeptId"); }
        }
        /// <summary>
        /// 入科科室名称
        /// </summary>
        /// <value>入科科室名称</value>
        [JsonProperty("enterDeptName")]
        public string EnterDeptName
        {
            get { return GetString("enterDeptName"); }
            set { SetValue(value, "enterDeptName"); }
        }
        /// <summary>
        /// 护理等级
        /// </summary>
        /// <value>护理等级</value>
        [JsonProperty("nurseLevel")]
        public string NurseLevel
        {
            // NurseLevel and NurseLevelName are two separate keys. Setting the code does not fill
            // in the name, so both must be set to stay in step.
            get { return GetString("nurseLevel"); }
            set { SetValue(value, "nurseLevel"); }
        }
        /// <summary>
        /// 护理等级
        /// </summary>
        /// <value>护理等级</value>
        [JsonProperty("nurseLevelName")]
        public string NurseLevelName
        {
            get { return GetString("nurseLevelName"); }
            set { SetValue(value, "nurseLevelName"); }
        }
        /// <summary>
        /// 主管医生
        /// </summary>
        /// <value>主管医生</value>
        [JsonProperty("zyDoctorId")]
        public string ZyDoctorId
        {
            // The doctor id and name are stored apart, and nothing here keeps them consistent.
            get { return GetString("zyDoctorId"); }
            set { SetValue(value, "zyDoctorId"); }
        }
        /// <summary>
        /// 主管医生
        /// </summary>
        /// <value>主管医生</value>
        [JsonProperty("zyDoctorName")]
        public string ZyDoctorName
        {
            get { return GetString("zyDoctorName"); }
            set { SetValue(value, "zyDoctorName"); }
        }
        /// <summary>
        /// 责任护士
        /// </summary>
        /// <value>责任护士</value>
        [JsonProperty("bedNurseId")]
        public string BedNurseId
        {
            get { return GetString("bedNurseId"); }
            set { SetValue(value, "bedNurseId"); }
        }
        /// <summary>
        /// 责任护士
        /// </summary>
        /// <value>责任护士</value>
        [JsonProperty("bedNurseName")]
        public string BedNurseName
        {
            get { return GetString("bedNurseName"); }
            set { SetValue(value, "bedNurseName"); }
        }
        /// <summary>
        /// 账户余额
        /// </summary>
        /// <value>账户余额</value>
        [JsonProperty("money")]
        public decimal Money
        {
            get { return GetDecimal("money"); }
            set { SetValue(value, "money"); }
        }
        /// <summary>
        /// 已交预存
        /// </summary>
        /// <value>已交预存</value>
        [JsonProperty("deposit")]
        public decimal? Deposit
        {
            // A null entry reads back as null rather than 0. Money instead reads through
            // GetDecimal, so the two fields do not treat a missing value the same way.
            get { return (decimal?)GetValue("deposit"); }
            set { SetValue(value, "deposit"); }
        }
        /// <summary>
        /// 性别
        /// </summary>
        /// <value>性别</value>
        [JsonProperty("sex")]
        public string Sex
        {
            // Sex and SexName are separate entries, like the other code and name pairs in this
            // class.
            get { return GetString("sex"); }
            set { SetValue(value, "sex"); }
        }
        /// <summary>
        /// 性别
        /// </summary>
        /// <value>性别</value>
        [JsonProperty("sexName")]
        public string SexName
        {
            get { return GetString("sexName"); }
            set { SetValue(value, "sexName"); }
        }
        /// <summary>
        /// Gets or sets the is settlement.
        /// </summary>
        /// <value>The is settlement.</value>
        [JsonProperty("isSettlement")]
        public int IsSettlement
        {
            // Read through GetInt, so what an unset entry gives depends on that helper rather
            // than on a direct unboxing cast.
            get { return GetInt("isSettlement"); }
            set { SetValue(value, "isSettlement"); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is audit.
        /// </summary>
        /// <value><c>1</c> if this instance is audit; otherwise, <c>0</c>.</value>
        [JsonProperty("isAudit")]
        public int IsAudit
        {
            // Read through GetInt in the same way as IsSettlement.
            get { return GetInt("isAudit"); }
            set { SetValue(value, "isAudit"); }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is out hospital.
        /// </summary>
        /// <value><c>true</c> if this instance is out hospital; otherwise, <c>false</c>.</value>
        public bool IsOutHospital
        {
            // True only for the pair settlement 1 and audit 0. Any other combination, such as 1
            // and 1, or 2 and 0, gives false. Both getters read through GetInt.
            get { return IsSettlement == 1 && IsAudit == 0; }
        }
        /// <summary>
        /// Gets or sets the telephone.
        /// </summary>
        /// <value>The telephone.</value>
        [JsonProperty("telephone")]
        public string Telephone
        {
            get { return GetString("telephone"); }
            set { SetValue(value, "telephone"); }
        }
        /// <summary>
        /// 医疗类别
        /// </summary>
        /// <value>医疗类别</value>
        [JsonProperty("medicalTypeCode")]
        public int? MedicalTypeCode
        {
            // A null entry gives null. A stored value must be a boxed int, since a boxed long
            // cannot unbox to int? and throws.
            get { return (int?)GetValue("medicalTypeCode"); }
            set { SetValue(value, "medicalTypeCode"); }
        }
        /// <summary>
        /// 医疗类别
        /// </summary>
        /// <value>医疗类别</value>
        [JsonProperty("medicalTypeName")]
        public string MedicalTypeName
        {
            get { return GetString("medicalTypeName"); }
            set { SetValue(value, "medicalTypeName"); }
        }
        /// <summary>
        /// 入院诊断
        /// </summary>
        /// <value>The name of the enter diag.</value>
        [JsonProperty("enterDiagName")]
        public string EnterDiagName
        {
            get { return GetString("enterDiagName"); }
            set { SetValue(value, "enterDiagName"); }
        }

        /// <summary>
        /// 病情
        /// </summary>
        /// <value>病情</value>
        [JsonProperty("bingQing")]
        public string BingQing
        {
            get { return GetString("bingQing"); }
            set { SetValue(value, "bingQing"); }
        }
        /// <summary>
        /// 病情
        /// </summary>
        /// <value>病情</value>
        [JsonProperty("bingQingName")]
        public string BingQingName
        {
            get { return GetString("bingQingName"); }
            set { SetValue(value, "bingQingName"); }
        }
        /// <summary>
        /// 年龄
        /// </summary>
        /// <value>年龄</value>
        public string AgeInfo
        {
            // Carries no JsonProperty, unlike the fields above, so its JSON name and inclusion
            // follow the serializer's defaults rather than the store key.
            get { return GetString("ageInfo"); }
            set { SetValue(value, "ageInfo"); }
        }
        /// <summary>
        /// Gets or sets the age year.
        /// </summary>
        /// <value>The age year.</value>
        [JsonProperty("ageYear")]
        public int AgeYear
        {
            // The year, month and day parts are each stored on their own. Nothing here keeps them
            // in step with AgeInfo.
            get { return GetInt("ageYear"); }
            set { SetValue(value, "ageYear"); }
        }
        /// <summary>
        /// Gets or sets the age month.
        /// </summary>
        /// <value>The age month.</value>
        [JsonProperty("ageMonth")]
        public int AgeMonth
        {
            get { return GetInt("ageMonth"); }
            set { SetValue(value, "ageMonth"); }
        }
        /// <summary>
        /// Gets or sets the age day.
        /// </summary>
        /// <value>The age day.</value>
        [JsonProperty("ageDay")]
        public int AgeDay
        {
            get { return GetInt("ageDay"); }
            set { SetValue(value, "ageDay"); }
        }
        /// <summary>
        /// Gets or sets the leave date.
        /// </summary>
        /// <value>The leave date.</value>
        [JsonProperty("leaveDate")]
        public string LeaveDate
        {
            // Held as a string with no date converter. It does not share EnterTime's JSON format
            // and is not parsed here.
            get { return GetString("leaveDate"); }
            set { SetValue(value, "leaveDate"); }
        }
        /// <summary>
        /// 患者姓名的名称码
        /// </summary>
        /// <value>患者姓名的名称码</value>
        [JsonProperty("wbCode")]
        public string WbCode
        {
            get { return GetString("wbCode"); }
            set { SetValue(value, "wbCode"); }
        }
        /// <summary>
        /// 未出就诊发生的欠款总金额。
        /// </summary>
        /// <value>未出就诊发生的欠款总金额。</value>
        [JsonProperty("leftMoeny")]
        public string LeftMoeny
        {
            // The key is spelled "leftMoeny" in both the JSON name and the store. Renaming it on
            // one side only breaks the match with existing JSON and with readers of the store.
            get { return GetString("leftMoeny"); }
            set { SetValue(value, "leftMoeny"); }
        }
        /// <summary>
        /// 药物过敏史
        /// </summary>
        /// <value>The allergy medicine.</value>
        [JsonProperty("allergyMedicine")]
        public string AllergyMedicine
        {
            get { return GetString("allergyMedicine"); }
            set { SetValue(value, "allergyMedicine"); }
        }
     
  
        /// <summary>
        /// 医保属性
        /// </summary>
        /// <value>医保属性</value>
        [JsonProperty("ybAttribute")]
        public string YbAttribute
        {
            get { return GetString("ybAttribute"); }
            set { SetValue(value, "ybAttribute"); }
        }
 

        /// <summary>
        /// Gets or sets the type of the psn.
        /// </summary>
        /// <value>The type of the psn.</value>
        [JsonProperty("psnType")]
        public string PsnType
        {
            get { return GetString("psnType"); }
            set { SetValue(value, "psnType"); }
        }
        /// <summary>
        /// 总住院天数
        /// </summary>
        /// <value>总住院天数</value>
        public int TotalDays
        {
            get { return GetInt("totalDays"); }
            set { SetValue(value, "totalDays"); }
        }
        /// <summary>
        /// 药品比例
        /// </summary>
        /// <value>药品比例</value>
        public string MedicinalRate
        {
            get { return GetString("medicinalRate"); }
            set { SetValue(value, "medicinalRate"); }
        }
        /// <summary>
        /// Gets or sets the patient attribute information.
        /// </summary>
        /// <value>The patient attribute information.</value>
        public string PatientAttrInfo
        {
            get { return GetString("patientAttrInfo"); }
            set { SetValue(value, "patientAttrInfo"); }
        }

        /// <summary>
        /// Gets or sets the patient attrs.
        /// </summary>
        /// <value>The patient attrs.</value>
        public List<YbTyScxx> PatientAttrs
        {
            // The stored value must be a List<YbTyScxx> or null. A list of any other element type
            // throws InvalidCastException on read.
            get { return (List<YbTyScxx>)GetValue("patientAttrs"); }
            set { SetValue(value, "patientAttrs"); }
        }
        /// <summary>
        /// 是否被选中
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            // Read through GetBool, so what an unset entry gives depends on that helper, not on a
            // cast here.
            get { return GetBool("isSelected"); }
            set { SetValue(value, "isSelected"); }
        }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        /// <value>The selected value.</value>
        public string SelectedValue
        {
            get { return GetString("selectedValue"); }
            set { SetValue(value, "selectedValue"); }
        }
        /// <summary>
        /// Gets or sets the state of the message.
        /// </summary>
        /// <value>The state of the message.</value>
        public string MessageState
        {
            get { return GetString("messageState"); }
            set { SetValue(value, "messageState"); }
        }


        /// <summary>
        /// Gets or sets the state of the message.
        /// </summary>
        /// <value>The state of the message.</value>
        public string MsgState
        {
            // Uses the key "msgState", separate from "messageState" above. Setting one never
            // changes the other.
            get { return GetString("msgState"); }
            set { SetValue(value, "msgState"); }
        }
        /// <summary>
        /// Gets or sets the state of the message twinkle.
        /// </summary>
        /// <value>The state of the message twinkle.</value>
        public string MessageStateTwinkle
        {
            // A key of its own, apart from messageState. Neither getter derives one from the
            // other.
            get { return GetString("messageStateTwinkle"); }
            set { SetValue(value, "messageStateTwinkle"); }
        }


        /// <summary>
        /// Gets or sets the message state of the row.
        /// </summary>
        /// <value>The message state of the row.</value>
        public string MsgRowState
        {
            get { return GetString("msgRowState"); }
            set { SetValue(value, "msgRowState"); }
        }


        /// <summary>
        /// Gets or sets the message information.
        /// </summary>
        /// <value>The message information.</value>
        public string MessageInfo
        {
            get { return GetString("messageInfo"); }
            set { SetValue(value, "messageInfo"); }
        }

        /// <summary>
        /// Gets or sets the type of the execute.
        /// </summary>
        /// <value>The type of the execute.</value>
        public int ExecuteType
        {
            // Read through GetInt, like IsSettlement and IsAudit.
            get { return GetInt("executeType"); }
            set { SetValue(value, "executeType"); }
        }

        public string IdNo
        {
            get { return GetString("idNo"); }
            set { SetValue(value, "idNo"); }
        }


        /// <summary>
        /// Gets or sets the id no type.
        /// </summary>
        /// <value>The id no type.</value>
        public string IdNoType
        {
            get { return GetString("idNoType"); }
            set { SetValue(value, "idNoType"); }
        }


        /// <summary>
        /// Gets or sets the patient identifier.
        /// </summary>
        /// <value>The patient identifier.</value>
        public Int64 PatientId
        {
            // Read through GetLong, so a stored int or long is handled by that helper rather than
            // by a direct unboxing cast.
            get { return GetLong("patientId"); }
            set { SetValue(value, "patientId"); }
        }

        /// <summary>
        /// 最近一次体温
        /// </summary>
        public string BodyTemperature
        {
            get { return GetString("bodyTemperature"); }
            set { SetValue(value, "bodyTemperature"); }
        }

        /// <summary>
        /// 最近一次检查病人消息的时间
        /// </summary>
        public DateTime LastCheckMsgPatientDate
        {
            get { return GetDateTime("lastCheckMsgPatientDate"); }
            set { SetValue(value, "lastCheckMsgPatientDate"); }
        }

        /// <summary>
        /// 病人已加载的医嘱
        /// </summary>
        public List<PatientYiZhuRec> viewYiZhuRecs
        {
            get { return (List<PatientYiZhuRec>)GetValue("viewYiZhuRecs"); }
            set { SetValue(value, "viewYiZhuRecs"); }
        }
    }
}
