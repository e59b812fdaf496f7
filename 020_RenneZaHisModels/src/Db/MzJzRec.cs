/*
 * Exposes one record as typed properties over keyed storage inherited from DictionaryModel, so it
 * can be serialized with Newtonsoft.Json. Each property getter calls a base helper (GetString,
 * GetLong, GetInt, GetBool, or GetValue plus a cast) with an upper-case key. Each setter hands the
 * value and the same key to SetValue. Reads and writes of a property therefore meet in the same
 * entry only while both accessors name the same key. Properties whose JSON form needs special
 * handling carry JsonConverter attributes for bools and dates.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Nullable properties read through GetValue and an explicit cast, while non-nullable ones use
    /// the typed helpers. If GetValue returns a boxed object, a cast such as (long?) succeeds only
    /// when the stored value is null or exactly that type; for example, a boxed int stored under
    /// FZ_NO would throw InvalidCastException on read.
    /// </summary>
    public class MzJzRec : DictionaryModel
    {
        /// <summary>
        /// Every property carries JsonProperty with no name, so Newtonsoft uses the C# property
        /// name (FlowNo) as the JSON name, not the storage key (FLOW_NO). The key string is never
        /// seen in JSON output.
        /// </summary>
        [JsonProperty]
        public long FlowNo
        {
            get { return GetLong("FLOW_NO"); }
            // SetValue takes the value first and the key second, the reverse of how the getters
            // are written; swapping them in a new property would fail to compile for non-string
            // values and store under the wrong key for strings.
            set { SetValue(value, "FLOW_NO"); }
        }

        [JsonProperty]
        public string RegisterId
        {
            get { return GetString("REGISTER_ID"); }
            set { SetValue(value, "REGISTER_ID"); }
        }

        [JsonProperty]
        public string MzNo
        {
            get { return GetString("MZ_NO"); }
            set { SetValue(value, "MZ_NO"); }
        }

        [JsonProperty]
        public string CardId
        {
            get { return GetString("CARD_ID"); }
            set { SetValue(value, "CARD_ID"); }
        }

        [JsonProperty]
        public string YbCard
        {
            get { return GetString("YB_CARD"); }
            set { SetValue(value, "YB_CARD"); }
        }

        [JsonProperty]
        public string PersonCode
        {
            get { return GetString("PERSON_CODE"); }
            set { SetValue(value, "PERSON_CODE"); }
        }

        [JsonProperty]
        public string SickName
        {
            get { return GetString("SICK_NAME"); }
            set { SetValue(value, "SICK_NAME"); }
        }

        [JsonProperty]
        public string PyCode
        {
            get { return GetString("PY_CODE"); }
            set { SetValue(value, "PY_CODE"); }
        }

        [JsonProperty]
        public string WbCode
        {
            get { return GetString("WB_CODE"); }
            set { SetValue(value, "WB_CODE"); }
        }

        [JsonProperty]
        public string Sex
        {
            get { return GetString("SEX"); }
            set { SetValue(value, "SEX"); }
        }

        [JsonProperty]
        public int? Age
        {
            // Age can be null when the entry is absent or null, but a value stored as any type
            // other than int, such as a long, makes this unboxing cast throw.
            get { return (int?)GetValue("AGE"); }
            set { SetValue(value, "AGE"); }
        }

        [JsonProperty]
        public string AgeType
        {
            get { return GetString("AGE_TYPE"); }
            set { SetValue(value, "AGE_TYPE"); }
        }

        [JsonProperty]
        public string MedicalTypeCode
        {
            get { return GetString("MEDICAL_TYPE_CODE"); }
            set { SetValue(value, "MEDICAL_TYPE_CODE"); }
        }

        [JsonProperty]
        public string IdentifyType
        {
            get { return GetString("IDENTIFY_TYPE"); }
            set { SetValue(value, "IDENTIFY_TYPE"); }
        }

        [JsonProperty]
        public string IdentifyCode
        {
            get { return GetString("IDENTIFY_CODE"); }
            set { SetValue(value, "IDENTIFY_CODE"); }
        }

        [JsonProperty]
        public string Address
        {
            get { return GetString("ADDRESS"); }
            set { SetValue(value, "ADDRESS"); }
        }

        [JsonProperty]
        public string LinkMan
        {
            get { return GetString("LINK_MAN"); }
            set { SetValue(value, "LINK_MAN"); }
        }

        [JsonProperty]
        public string WorkUnit
        {
            get { return GetString("WORK_UNIT"); }
            set { SetValue(value, "WORK_UNIT"); }
        }

        [JsonProperty]
        public string TelPhone
        {
            get { return GetString("TEL_PHONE"); }
            set { SetValue(value, "TEL_PHONE"); }
        }

        [JsonProperty]
        public int? JzFlag
        {
            // Same casting rule as Age: the stored JZ_FLAG value must be an int or null for this
            // getter to succeed.
            get { return (int?)GetValue("JZ_FLAG"); }
            set { SetValue(value, "JZ_FLAG"); }
        }

        /// <summary>
        /// JSON reading and writing of this flag goes through JavaBoolConvert instead of
        /// Newtonsoft's default bool handling. Inside the object, it is kept through GetBool under
        /// IS_REVISIT.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsRevisit
        {
            get { return GetBool("IS_REVISIT"); }
            set { SetValue(value, "IS_REVISIT"); }
        }

        [JsonProperty]
        public long DeptId
        {
            // The key is spelled DEPTID with no underscore, unlike the other keys; getter and
            // setter must keep this exact spelling or they will address different entries.
            get { return GetLong("DEPTID"); }
            set { SetValue(value, "DEPTID"); }
        }

        [JsonProperty]
        public string VisCode
        {
            get { return GetString("VIS_CODE"); }
            set { SetValue(value, "VIS_CODE"); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HOSPITAL_CODE"); }
            set { SetValue(value, "HOSPITAL_CODE"); }
        }

        [JsonProperty]
        public long? FzNo
        {
            // Nullable long read by cast, so FZ_NO must hold a long or null; the same holds for
            // FzOperatorId, JzDoctorId and ApplyZyDeptCode below.
            get { return (long?)GetValue("FZ_NO"); }
            set { SetValue(value, "FZ_NO"); }
        }

        [JsonProperty]
        public long? FzOperatorId
        {
            get { return (long?)GetValue("FZ_OPERATOR_ID"); }
            set { SetValue(value, "FZ_OPERATOR_ID"); }
        }

        /// <summary>
        /// Each DateTime? property in this class, including this one, uses JavaDateTimeConvert for
        /// its JSON form. The stored entry must be a DateTime or null for the (DateTime?) cast in
        /// the getter to succeed.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? FzDate
        {
            get { return (DateTime?)GetValue("FZ_DATE"); }
            set { SetValue(value, "FZ_DATE"); }
        }

        [JsonProperty]
        public long? JzDoctorId
        {
            get { return (long?)GetValue("JZ_DOCTOR_ID"); }
            set { SetValue(value, "JZ_DOCTOR_ID"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? JzDate
        {
            get { return (DateTime?)GetValue("JZ_DATE"); }
            set { SetValue(value, "JZ_DATE"); }
        }

        [JsonProperty]
        public int Status
        {
            // Status is a plain int read through GetInt, so unlike Age it never reports null to
            // callers.
            get { return GetInt("STATUS"); }
            set { SetValue(value, "STATUS"); }
        }

        [JsonProperty]
        public long? ApplyZyDeptCode
        {
            get { return (long?)GetValue("APPLY_ZY_DEPT_CODE"); }
            set { SetValue(value, "APPLY_ZY_DEPT_CODE"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ApplyZyDate
        {
            get { return (DateTime?)GetValue("APPLY_ZY_DATE"); }
            set { SetValue(value, "APPLY_ZY_DATE"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? FbDate
        {
            get { return (DateTime?)GetValue("FB_DATE"); }
            set { SetValue(value, "FB_DATE"); }
        }

        [JsonProperty]
        public string PatientProfession
        {
            get { return GetString("PATIENT_PROFESSION"); }
            set { SetValue(value, "PATIENT_PROFESSION"); }
        }

        [JsonProperty]
        public string PatientSource
        {
            get { return GetString("PATIENT_SOURCE"); }
            set { SetValue(value, "PATIENT_SOURCE"); }
        }

        [JsonProperty]
        public string IsMarry
        {
            get { return GetString("IS_MARRY"); }
            set { SetValue(value, "IS_MARRY"); }
        }

        /// <summary>
        /// The key JIGUAN has no underscore, like DEPTID; keep it unchanged in both accessors.
        /// </summary>
        [JsonProperty]
        public string JiGuan
        {
            get { return GetString("JIGUAN"); }
            set { SetValue(value, "JIGUAN"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? Birthday
        {
            get { return (DateTime?)GetValue("BIRTHDAY"); }
            set { SetValue(value, "BIRTHDAY"); }
        }

        [JsonProperty]
        public string HealthCardNo
        {
            get { return GetString("HEALTH_CARD_NO"); }
            set { SetValue(value, "HEALTH_CARD_NO"); }
        }

        [JsonProperty]
        public string ChronicDiseCode
        {
            get { return GetString("CHRONIC_DISE_CODE"); }
            set { SetValue(value, "CHRONIC_DISE_CODE"); }
        }

        [JsonProperty]
        public string ChronicDiseName
        {
            get { return GetString("CHRONIC_DISE_NAME"); }
            set { SetValue(value, "CHRONIC_DISE_NAME"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? EndDate
        {
            get { return (DateTime?)GetValue("END_DATE"); }
            set { SetValue(value, "END_DATE"); }
        }

        [JsonProperty]
        public string LinkRelationshipCode
        {
            get { return GetString("LINK_RELATIONSHIP_CODE"); }
            set { SetValue(value, "LINK_RELATIONSHIP_CODE"); }
        }

        [JsonProperty]
        public string CountryCode
        {
            get { return GetString("COUNTRY_CODE"); }
            set { SetValue(value, "COUNTRY_CODE"); }
        }

        [JsonProperty]
        public string NationCode
        {
            get { return GetString("NATION_CODE"); }
            set { SetValue(value, "NATION_CODE"); }
        }

        [JsonProperty]
        public string HealthGuide
        {
            get { return GetString("HEALTH_GUIDE"); }
            set { SetValue(value, "HEALTH_GUIDE"); }
        }

        [JsonProperty]
        public string Id { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int JzConf { get => GetInt(); set => SetValue(value); }
    }
}
