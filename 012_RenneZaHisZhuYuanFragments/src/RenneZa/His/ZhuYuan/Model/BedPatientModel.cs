/*
 * Describes one ward bed and the patient in it, with each item exposed as a typed property over
 * the key/value store inherited from DictionaryModel. Each getter reads one named key and the
 * matching setter writes that same key, so the property and the raw key refer to the same stored
 * value. The bed's own columns use lower-case underscore keys such as "bed_name", while the
 * patient, display and money items use keys such as "ZYCode" or "Balance". The nullable properties
 * (Age, Days, MedicalTypeCode, EnterTime, PatientId, Money, Deposit, Balance) cast the raw object
 * returned by GetValue. The stored value must therefore be null or exactly the boxed target type:
 * an int stored where decimal? is expected throws InvalidCastException.
 */
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.ZhuYuan.Model
{
    /// <summary>
    /// 床位病人信息Model
    /// </summary>
    public partial class BedPatientModel : DictionaryModel
    {
        /// <summary>
        /// 床位ID
        /// </summary>
        public long BedId
        {
            // BedId is stored under the key "id", not "BedId", so code that fills the model
            // through raw keys must use "id".
            get { return GetLong("id"); }
            set { SetValue(value, "id"); }
        }
        /// <summary>
        /// 床位名称
        /// </summary>
        public string BedName
        {
            get { return GetString("bed_name"); }
            set { SetValue(value, "bed_name"); }
        }
        /// <summary>
        /// 病区ID
        /// </summary>
        public long SickRoomId
        {
            // SickRoomId reads the key "nursing_unit_id". SickRoomName further down has its own
            // key "SickRoomName", so the ID and the name are set independently and nothing here
            // keeps them matched.
            get { return GetLong("nursing_unit_id"); }
            set { SetValue(value, "nursing_unit_id"); }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public int Status
        {
            // Status is an int read with GetInt from the key "status". This class does not define
            // which values it may take.
            get { return GetInt("status"); }
            set { SetValue(value, "status"); }
        }
        /// <summary>
        /// 登记号
        /// </summary>
        public string RegisterId
        {
            // RegisterId uses the key "patient_id", which is separate from the "PatientId" key
            // behind the nullable PatientId property below. Setting one leaves the other
            // unchanged.
            get { return GetString("patient_id"); }
            set { SetValue(value, "patient_id"); }
        }
        /// <summary>
        /// 科室ID
        /// </summary>
        public long DeptId
        {
            // DeptId uses the key "dept_id", in the same underscore style as the bed columns above
            // and the "hospital_code" key below.
            get { return GetLong("dept_id"); }
            set { SetValue(value, "dept_id"); }
        }
        /// <summary>
        /// 医院码
        /// </summary>
        public string HospitalCode { get { return GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }
        /// <summary>
        /// 病区名称
        /// </summary>
        public string SickRoomName { get { return GetString("SickRoomName"); } set { SetValue(value, "SickRoomName"); } }
        /// <summary>
        /// 住院号
        /// </summary>
        public string ZyCode { get { return GetString("ZYCode"); } set { SetValue(value, "ZYCode"); } }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get { return GetString("Name"); } set { SetValue(value, "Name"); } }
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get { return GetString("Sex"); } set { SetValue(value, "Sex"); } }
        /// <summary>
        /// 年龄
        /// </summary>
        public int? Age { get { return (int?)GetValue("Age"); } set { SetValue(value, "Age"); } }

        /// <summary>
        /// Stored under the key "AgeMonthDay", separate from the integer "Age" and the "AgeString"
        /// entries. None of the three is computed from another in this class.
        /// </summary>
        public string AgeMonthDay { get { return GetString("AgeMonthDay"); } set { SetValue(value, "AgeMonthDay"); } }
        /// <summary>
        /// 年龄(字符串)
        /// </summary>
        public string AgeString { get { return GetString("AgeString"); } set { SetValue(value, "AgeString"); } }
        /// <summary>
        /// 入院诊断
        /// </summary>
        public string EnterDiagName { get { return GetString("EnterDiagName"); } set { SetValue(value, "EnterDiagName"); } }
        /// <summary>
        /// 护理级别
        /// </summary>
        public string NurseLevel { get { return GetString("NurseLevel"); } set { SetValue(value, "NurseLevel"); } }
        /// <summary>
        /// 住院天数
        /// </summary>
        public int? Days { get { return (int?)GetValue("Days"); } set { SetValue(value, "Days"); } }
        /// <summary>
        /// 住院医生
        /// </summary>
        public string ZyDoctorName { get { return GetString("ZyDoctorName"); } set { SetValue(value, "ZyDoctorName"); } }
        /// <summary>
        /// 医疗代码
        /// </summary>
        public int? MedicalTypeCode { get { return (int?)GetValue("MedicalTypeCode"); } set { SetValue(value, "MedicalTypeCode"); } }
        /// <summary>
        /// 入科时间
        /// </summary>
        public DateTime? EnterTime { get { return (DateTime?)GetValue("EnterTime"); } set { SetValue(value, "EnterTime"); } }
        /// <summary>
        /// 病人ID
        /// </summary>
        public long? PatientId {get { return (long?)GetValue("PatientId"); } set { SetValue(value, "PatientId"); }}
        /// <summary>
        /// 病情状态
        /// </summary>
        public string BingQing { get { return GetString("BingQing"); } set { SetValue(value, "BingQing"); } }
        /// <summary>
        /// 是否空床
        /// </summary>
        public bool IsEmptyBed { get { return GetBool("IsEmptyBed"); } set { SetValue(value, "IsEmptyBed"); } }

        /// <summary>
        /// Title and TextInfo are plain strings under their own keys. Nothing in this class builds
        /// them from the other fields.
        /// </summary>
        public string Title { get { return GetString("Title"); } set { SetValue(value, "Title"); } }
        /// <summary>
        /// 用于显示的内容信息
        /// </summary>
        public string TextInfo { get { return GetString("TextInfo"); } set { SetValue(value, "TextInfo"); } }
        /// <summary>
        /// 医保名称
        /// </summary>
        public string YBName { get { return GetString("YBName"); } set { SetValue(value, "YBName"); } }

        /// <summary>
        /// IsSelected lives in the same dictionary as the bed and patient data and is read through
        /// GetBool, like IsEmptyBed.
        /// </summary>
        public bool IsSelected { get { return GetBool("IsSelected"); } set { SetValue(value, "IsSelected"); } }
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal? Money { get { return (decimal?)GetValue("Money"); } set { SetValue(value, "Money"); } }
        /// <summary>
        /// 费用
        /// </summary>
        public decimal? Deposit { get { return (decimal?)GetValue("Deposit"); } set { SetValue(value, "Deposit"); } }
        /// <summary>
        /// 余额
        /// </summary>
        public decimal? Balance { get { return (decimal?)GetValue("Balance"); } set { SetValue(value, "Balance"); } }
    }
}
