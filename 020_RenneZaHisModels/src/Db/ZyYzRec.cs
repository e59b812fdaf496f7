/*
 * Holds one record as a set of typed properties over the key/value storage of DictionaryModel.
 * Each getter reads the entry under a fixed upper-case key, and each setter hands the value and
 * that same key to SetValue, so the base storage is the only state and the properties keep no
 * fields of their own. Non-nullable values go through typed helpers such as GetString, GetInt,
 * GetLong, GetBool and GetDateTime, while nullable ones read GetValue and cast the result. Every
 * property carries JsonProperty for Newtonsoft.Json, and the DateTime and bool properties are
 * routed through JavaDateTimeConvert and JavaBoolConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Values live in the inherited DictionaryModel storage rather than in fields. Adding a
    /// property means choosing a key string and using it identically in the getter and the setter,
    /// since nothing here checks that the two match. A mismatch would make the property read a
    /// different entry from the one it writes.
    /// </summary>
    public class ZyYzRec : DictionaryModel
    {
        /// <summary>
        /// The attribute gives no name, so Newtonsoft.Json uses the C# property name (HospitalCode)
        /// as the JSON key unless the serializer's contract resolver renames it. The upper-case
        /// string only addresses the base storage.
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HOSPITAL_CODE"); }
            // Every setter in this class passes the value first and the key second, and each one
            // writes exactly one key. Setting a property never changes any other property.
            set { SetValue(value, "HOSPITAL_CODE"); }
        }

        [JsonProperty]
        public string RegisterId
        {
            get { return GetString("REGISTER_ID"); }
            set { SetValue(value, "REGISTER_ID"); }
        }

        [JsonProperty]
        public int Virtue
        {
            get { return GetInt("VIRTUE"); }
            set { SetValue(value, "VIRTUE"); }
        }

        /// <summary>
        /// YzNo is the number that FyzNo on a grouped row refers to, so both are read as long
        /// through GetLong and must hold compatible values.
        /// </summary>
        [JsonProperty]
        public long YzNo
        {
            get { return GetLong("YZ_NO"); }
            set { SetValue(value, "YZ_NO"); }
        }

        /// <summary>
        /// FyzNo is written independently of YzNo. No accessor here checks that the referenced YzNo
        /// exists or that the two differ.
        /// </summary>
        [JsonProperty]
        public long FyzNo
        {
            get { return GetLong("FYZ_NO"); }
            set { SetValue(value, "FYZ_NO"); }
        }

        [JsonProperty]
        public int BabyNum
        {
            get { return GetInt("BABY_NUM"); }
            set { SetValue(value, "BABY_NUM"); }
        }

        [JsonProperty]
        public int YzOrderNo
        {
            get { return GetInt("YZ_ORDER_NO"); }
            set { SetValue(value, "YZ_ORDER_NO"); }
        }

        [JsonProperty]
        public int ItemType
        {
            get { return GetInt("ITEM_TYPE"); }
            set { SetValue(value, "ITEM_TYPE"); }
        }

        [JsonProperty]
        public int YjType
        {
            get { return GetInt("YJ_TYPE"); }
            set { SetValue(value, "YJ_TYPE"); }
        }

        /// <summary>
        /// Nullable properties such as this one bypass the typed helpers. The getter fetches the
        /// raw entry with GetValue and casts it, so a null entry comes back as null instead of a
        /// numeric default.
        /// </summary>
        [JsonProperty]
        public Nullable<long> YjApplyId
        {
            // When GetValue yields an object, this cast is an unboxing conversion. It succeeds
            // only for null or a boxed long, so a value stored under YJ_APPLY_ID as a boxed int or
            // decimal throws InvalidCastException. Writers must therefore store this key as a
            // long.
            get { return (Nullable<long>)GetValue("YJ_APPLY_ID"); }
            set { SetValue(value, "YJ_APPLY_ID"); }
        }

        [JsonProperty]
        public string CheckBody
        {
            get { return GetString("CHECK_BODY"); }
            set { SetValue(value, "CHECK_BODY"); }
        }

        [JsonProperty]
        public string CheckEq
        {
            get { return GetString("CHECK_EQ"); }
            set { SetValue(value, "CHECK_EQ"); }
        }

        [JsonProperty]
        public string YzTypeCode
        {
            get { return GetString("YZ_TYPE_CODE"); }
            set { SetValue(value, "YZ_TYPE_CODE"); }
        }

        [JsonProperty]
        public string YzThing
        {
            get { return GetString("YZ_THING"); }
            set { SetValue(value, "YZ_THING"); }
        }

        [JsonProperty]
        public string ItemCode
        {
            get { return GetString("ITEM_CODE"); }
            set { SetValue(value, "ITEM_CODE"); }
        }

        [JsonProperty]
        public string ItemNames
        {
            get { return GetString("ITEM_NAMES"); }
            set { SetValue(value, "ITEM_NAMES"); }
        }

        [JsonProperty]
        public string PsResult
        {
            get { return GetString("PS_RESULT"); }
            set { SetValue(value, "PS_RESULT"); }
        }

        [JsonProperty]
        public string PsBatch
        {
            get { return GetString("PS_BATCH"); }
            set { SetValue(value, "PS_BATCH"); }
        }

        /// <summary>
        /// The same unboxing rule applies to this nullable int. The entry under PS_VALUE must be
        /// null or an int for the getter to succeed.
        /// </summary>
        [JsonProperty]
        public Nullable<int> PsValue
        {
            get { return (Nullable<int>)GetValue("PS_VALUE"); }
            set { SetValue(value, "PS_VALUE"); }
        }

        [JsonProperty]
        public string PsOperator
        {
            get { return GetString("PS_OPERATOR"); }
            set { SetValue(value, "PS_OPERATOR"); }
        }

        /// <summary>
        /// JavaDateTimeConvert handles the JSON form of this value. In the base storage, the setter
        /// stores either null or a boxed DateTime, which the getter's cast unboxes again.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> PsRegDate
        {
            get { return (Nullable<DateTime>)GetValue("PS_REG_DATE"); }
            set { SetValue(value, "PS_REG_DATE"); }
        }

        /// <summary>
        /// TotalNum and SingleNum are nullable decimals read by cast, unlike the int and long
        /// fields that use GetInt and GetLong. An unset quantity therefore reads as null rather
        /// than zero.
        /// </summary>
        [JsonProperty]
        public Nullable<Decimal> TotalNum
        {
            get { return (Nullable<Decimal>)GetValue("TOTAL_NUM"); }
            set { SetValue(value, "TOTAL_NUM"); }
        }

        [JsonProperty]
        public string TotalUnit
        {
            get { return GetString("TOTAL_UNIT"); }
            set { SetValue(value, "TOTAL_UNIT"); }
        }

        [JsonProperty]
        public Nullable<Decimal> SingleNum
        {
            get { return (Nullable<Decimal>)GetValue("SINGLE_NUM"); }
            set { SetValue(value, "SINGLE_NUM"); }
        }

        [JsonProperty]
        public string MeasureUnit
        {
            get { return GetString("MEASURE_UNIT"); }
            set { SetValue(value, "MEASURE_UNIT"); }
        }

        [JsonProperty]
        public string DrugWayCode
        {
            get { return GetString("DRUG_WAY_CODE"); }
            set { SetValue(value, "DRUG_WAY_CODE"); }
        }

        /// <summary>
        /// Status goes through GetInt and SetValue with no range check. Any int is accepted and
        /// stored as given.
        /// </summary>
        [JsonProperty]
        public int Status
        {
            get { return GetInt("STATUS"); }
            set { SetValue(value, "STATUS"); }
        }

        [JsonProperty]
        public string FrequenceCode
        {
            get { return GetString("FREQUENCE_CODE"); }
            set { SetValue(value, "FREQUENCE_CODE"); }
        }

        [JsonProperty]
        public string FrequenceName
        {
            get { return GetString("FREQUENCE_NAME"); }
            set { SetValue(value, "FREQUENCE_NAME"); }
        }

        /// <summary>
        /// IntervalNum, IntervalUnit and IntervalPerformTimes are three separate entries. Changing
        /// one does not update FrequenceCode, FrequenceName or the other interval values.
        /// </summary>
        [JsonProperty]
        public Nullable<int> IntervalNum
        {
            get { return (Nullable<int>)GetValue("INTERVAL_NUM"); }
            set { SetValue(value, "INTERVAL_NUM"); }
        }

        [JsonProperty]
        public string IntervalUnit
        {
            get { return GetString("INTERVAL_UNIT"); }
            set { SetValue(value, "INTERVAL_UNIT"); }
        }

        [JsonProperty]
        public Nullable<int> IntervalPerformTimes
        {
            get { return (Nullable<int>)GetValue("INTERVAL_PERFORM_TIMES"); }
            set { SetValue(value, "INTERVAL_PERFORM_TIMES"); }
        }

        /// <summary>
        /// SendDeptId is nullable, while ReceiveDeptId below is a plain long read with GetLong.
        /// Only the sending department can therefore be read back as null.
        /// </summary>
        [JsonProperty]
        public Nullable<long> SendDeptId
        {
            get { return (Nullable<long>)GetValue("SEND_DEPT_ID"); }
            set { SetValue(value, "SEND_DEPT_ID"); }
        }

        /// <summary>
        /// Because ReceiveDeptId uses GetLong, what it returns for a missing RECEIVE_DEPT_ID entry
        /// is decided by that base helper, not by this class.
        /// </summary>
        [JsonProperty]
        public long ReceiveDeptId
        {
            get { return GetLong("RECEIVE_DEPT_ID"); }
            set { SetValue(value, "RECEIVE_DEPT_ID"); }
        }

        [JsonProperty]
        public long SendDoctorId
        {
            get { return GetLong("SEND_DOCTOR_ID"); }
            set { SetValue(value, "SEND_DOCTOR_ID"); }
        }

        [JsonProperty]
        public string SendDoctorName
        {
            get { return GetString("SEND_DOCTOR_NAME"); }
            set { SetValue(value, "SEND_DOCTOR_NAME"); }
        }

        /// <summary>
        /// SendDate is the only DateTime property here that is not nullable. It reads through
        /// GetDateTime instead of a cast, so its value when unset depends on that base helper.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime SendDate
        {
            // The setter stores a boxed DateTime, so GetDateTime reads back a value of the same
            // type that was written.
            get { return GetDateTime("SEND_DATE"); }
            set { SetValue(value, "SEND_DATE"); }
        }

        /// <summary>
        /// The audit fields are split between a doctor and a nurse, each with its own id, name and
        /// time keys. None of these setters fills in the others.
        /// </summary>
        [JsonProperty]
        public Nullable<long> AuditDoctorId
        {
            get { return (Nullable<long>)GetValue("AUDIT_DOCTOR_ID"); }
            set { SetValue(value, "AUDIT_DOCTOR_ID"); }
        }

        [JsonProperty]
        public string AuditDoctorName
        {
            get { return GetString("AUDIT_DOCTOR_NAME"); }
            set { SetValue(value, "AUDIT_DOCTOR_NAME"); }
        }

        /// <summary>
        /// AuditDate and AuditTime are separate keys of the same type, and the class does not
        /// derive one from the other.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> AuditDate
        {
            get { return (Nullable<DateTime>)GetValue("AUDIT_DATE"); }
            set { SetValue(value, "AUDIT_DATE"); }
        }

        [JsonProperty]
        public string AuditNurse
        {
            get { return GetString("AUDIT_NURSE"); }
            set { SetValue(value, "AUDIT_NURSE"); }
        }

        [JsonProperty]
        public Nullable<long> AuditNurseId
        {
            get { return (Nullable<long>)GetValue("AUDIT_NURSE_ID"); }
            set { SetValue(value, "AUDIT_NURSE_ID"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> AuditTime
        {
            get { return (Nullable<DateTime>)GetValue("AUDIT_TIME"); }
            set { SetValue(value, "AUDIT_TIME"); }
        }

        [JsonProperty]
        public string PauseOperator
        {
            get { return GetString("PAUSE_OPERATOR"); }
            set { SetValue(value, "PAUSE_OPERATOR"); }
        }

        [JsonProperty]
        public Nullable<long> PauseOperatorId
        {
            get { return (Nullable<long>)GetValue("PAUSE_OPERATOR_ID"); }
            set { SetValue(value, "PAUSE_OPERATOR_ID"); }
        }

        /// <summary>
        /// PauseTime and PauseOperateDate are stored independently under their own keys. Setting
        /// one leaves the other as it was.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> PauseTime
        {
            get { return (Nullable<DateTime>)GetValue("PAUSE_TIME"); }
            set { SetValue(value, "PAUSE_TIME"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> PauseOperateDate
        {
            get { return (Nullable<DateTime>)GetValue("PAUSE_OPERATE_DATE"); }
            set { SetValue(value, "PAUSE_OPERATE_DATE"); }
        }

        [JsonProperty]
        public Nullable<long> InvalidDoctorId
        {
            get { return (Nullable<long>)GetValue("INVALID_DOCTOR_ID"); }
            set { SetValue(value, "INVALID_DOCTOR_ID"); }
        }

        [JsonProperty]
        public string InvalidDoctorName
        {
            get { return GetString("INVALID_DOCTOR_NAME"); }
            set { SetValue(value, "INVALID_DOCTOR_NAME"); }
        }

        /// <summary>
        /// InvalidDate and InvalidOperateDate, like the pause pair, are two independent nullable
        /// timestamps. Callers decide which of them to fill.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> InvalidDate
        {
            get { return (Nullable<DateTime>)GetValue("INVALID_DATE"); }
            set { SetValue(value, "INVALID_DATE"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> InvalidOperateDate
        {
            get { return (Nullable<DateTime>)GetValue("INVALID_OPERATE_DATE"); }
            set { SetValue(value, "INVALID_OPERATE_DATE"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> PreStopTime
        {
            get { return (Nullable<DateTime>)GetValue("PRE_STOP_TIME"); }
            set { SetValue(value, "PRE_STOP_TIME"); }
        }

        [JsonProperty]
        public int PriceTang
        {
            get { return GetInt("PRICE_TANG"); }
            set { SetValue(value, "PRICE_TANG"); }
        }

        [JsonProperty]
        public string DoctorZt
        {
            get { return GetString("DOCTOR_ZT"); }
            set { SetValue(value, "DOCTOR_ZT"); }
        }

        /// <summary>
        /// PerformDate is a string under PERFORM_DATE, not a DateTime, so it has no
        /// JavaDateTimeConvert. Its text is stored and serialized exactly as set.
        /// </summary>
        [JsonProperty]
        public string PerformDate
        {
            get { return GetString("PERFORM_DATE"); }
            set { SetValue(value, "PERFORM_DATE"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> PriorPriceTime
        {
            get { return (Nullable<DateTime>)GetValue("PRIOR_PRICE_TIME"); }
            set { SetValue(value, "PRIOR_PRICE_TIME"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> PriorPerformTime
        {
            get { return (Nullable<DateTime>)GetValue("PRIOR_PERFORM_TIME"); }
            set { SetValue(value, "PRIOR_PERFORM_TIME"); }
        }

        [JsonProperty]
        public string PriorPerformOperator
        {
            get { return GetString("PRIOR_PERFORM_OPERATOR"); }
            set { SetValue(value, "PRIOR_PERFORM_OPERATOR"); }
        }

        [JsonProperty]
        public Nullable<long> PriorPerformOperatorId
        {
            get { return (Nullable<long>)GetValue("PRIOR_PERFORM_OPERATOR_ID"); }
            set { SetValue(value, "PRIOR_PERFORM_OPERATOR_ID"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> NextPerformTime
        {
            get { return (Nullable<DateTime>)GetValue("NEXT_PERFORM_TIME"); }
            set { SetValue(value, "NEXT_PERFORM_TIME"); }
        }

        /// <summary>
        /// OperatorId is a non-nullable long read through GetLong, unlike the nullable operator ids
        /// used for pause, audit and prior-perform actions.
        /// </summary>
        [JsonProperty]
        public long OperatorId
        {
            get { return GetLong("OPERATOR_ID"); }
            set { SetValue(value, "OPERATOR_ID"); }
        }

        [JsonProperty]
        public string OperatorName
        {
            get { return GetString("OPERATOR_NAME"); }
            set { SetValue(value, "OPERATOR_NAME"); }
        }

        /// <summary>
        /// RecDate is nullable and read by cast, so a record that never had REC_DATE set reports
        /// null.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> RecDate
        {
            get { return (Nullable<DateTime>)GetValue("REC_DATE"); }
            set { SetValue(value, "REC_DATE"); }
        }

        /// <summary>
        /// PerformNum is a plain int through GetInt. No accessor here compares it with
        /// IntervalPerformTimes or any other count.
        /// </summary>
        [JsonProperty]
        public int PerformNum
        {
            get { return GetInt("PERFORM_NUM"); }
            set { SetValue(value, "PERFORM_NUM"); }
        }

        /// <summary>
        /// JavaBoolConvert controls the JSON form of this flag. In the base storage, the value is
        /// read with GetBool and stored as a boxed bool.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsJj
        {
            get { return GetBool("IS_JJ"); }
            set { SetValue(value, "IS_JJ"); }
        }

        [JsonProperty]
        public string SpecialUsage
        {
            get { return GetString("SPECIAL_USAGE"); }
            set { SetValue(value, "SPECIAL_USAGE"); }
        }

        [JsonProperty]
        public string ReEnjoinKind
        {
            get { return GetString("RE_ENJOIN_KIND"); }
            set { SetValue(value, "RE_ENJOIN_KIND"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsFirstAll
        {
            get { return GetBool("IS_FIRST_ALL"); }
            set { SetValue(value, "IS_FIRST_ALL"); }
        }

        /// <summary>
        /// IsHz is read with GetInt, so callers get an int from this flag rather than a bool, and
        /// SetValue stores it as a boxed int.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public int IsHz
        {
            get { return GetInt("IS_HZ"); }
            set { SetValue(value, "IS_HZ"); }
        }

        [JsonProperty]
        public string HzApplyDept
        {
            get { return GetString("HZ_APPLY_DEPT"); }
            set { SetValue(value, "HZ_APPLY_DEPT"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsPs
        {
            get { return GetBool("IS_PS"); }
            set { SetValue(value, "IS_PS"); }
        }

        /// <summary>
        /// ReEnjoinNo is a nullable long. The entry under RE_ENJOIN_NO must be null or a boxed long
        /// for the cast in the getter to succeed.
        /// </summary>
        [JsonProperty]
        public Nullable<long> ReEnjoinNo
        {
            get { return (Nullable<long>)GetValue("RE_ENJOIN_NO"); }
            set { SetValue(value, "RE_ENJOIN_NO"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsZt
        {
            get { return GetBool("IS_ZT"); }
            set { SetValue(value, "IS_ZT"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsPerformStatus
        {
            get { return GetBool("IS_PERFORM_STATUS"); }
            set { SetValue(value, "IS_PERFORM_STATUS"); }
        }

        /// <summary>
        /// The nurse invalidation fields mirror the doctor ones above but use their own keys.
        /// Setting the doctor fields leaves these untouched.
        /// </summary>
        [JsonProperty]
        public Nullable<long> InvalidNurseId
        {
            get { return (Nullable<long>)GetValue("INVALID_NURSE_ID"); }
            set { SetValue(value, "INVALID_NURSE_ID"); }
        }

        [JsonProperty]
        public string InvalidNurseName
        {
            get { return GetString("INVALID_NURSE_NAME"); }
            set { SetValue(value, "INVALID_NURSE_NAME"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> InvalidNurseOperateDate
        {
            get { return (Nullable<DateTime>)GetValue("INVALID_NURSE_OPERATE_DATE"); }
            set { SetValue(value, "INVALID_NURSE_OPERATE_DATE"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> PsDate
        {
            get { return (Nullable<DateTime>)GetValue("PS_DATE"); }
            set { SetValue(value, "PS_DATE"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> ReEnjoinDate
        {
            get { return (Nullable<DateTime>)GetValue("RE_ENJOIN_DATE"); }
            set { SetValue(value, "RE_ENJOIN_DATE"); }
        }

        /// <summary>
        /// IsPrint is a string under IS_PRINT, not a bool, and has no JavaBoolConvert. Whatever
        /// text is set is stored and serialized unchanged.
        /// </summary>
        [JsonProperty]
        public string IsPrint
        {
            get { return GetString("IS_PRINT"); }
            set { SetValue(value, "IS_PRINT"); }
        }

        [JsonProperty]
        public Nullable<long> AuthorStopNurseId
        {
            get { return (Nullable<long>)GetValue("AUTHOR_STOP_NURSE_ID"); }
            set { SetValue(value, "AUTHOR_STOP_NURSE_ID"); }
        }

        [JsonProperty]
        public string AuthorStopNurseName
        {
            get { return GetString("AUTHOR_STOP_NURSE_NAME"); }
            set { SetValue(value, "AUTHOR_STOP_NURSE_NAME"); }
        }

        /// <summary>
        /// GroupOrderNo is an int read with GetInt. Nothing in this class keeps it in step with
        /// YzOrderNo or IsxGsFlag.
        /// </summary>
        [JsonProperty]
        public int GroupOrderNo
        {
            get { return GetInt("GROUP_ORDER_NO"); }
            set { SetValue(value, "GROUP_ORDER_NO"); }
        }

        /// <summary>
        /// TempRunDate follows the nullable DateTime pattern, so it reads as null until set and
        /// uses JavaDateTimeConvert for its JSON form.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> TempRunDate
        {
            get { return (Nullable<DateTime>)GetValue("TEMP_RUN_DATE"); }
            set { SetValue(value, "TEMP_RUN_DATE"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsMzToZy
        {
            get { return GetBool("IS_MZ_TO_ZY"); }
            set { SetValue(value, "IS_MZ_TO_ZY"); }
        }

        /// <summary>
        /// SelfFunded uses the same bool pattern as the other flags: GetBool for reading, and
        /// JavaBoolConvert for its JSON form.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool SelfFunded
        {
            get { return GetBool("SELF_FUNDED"); }
            set { SetValue(value, "SELF_FUNDED"); }
        }

        /// <summary>
        /// 组内位置：1及以下为主医嘱，大于1为子医嘱（FyzNo 为其主医嘱的 YzNo）
        /// </summary>
        [JsonProperty]
        public int IsxGsFlag
        {
            // Neither accessor applies the grouping rule described above. Nothing here compares
            // this value with FyzNo or YzNo, so callers must keep the three consistent.
            get { return GetInt("ISX_GS_FLAG"); }
            set { SetValue(value, "ISX_GS_FLAG"); }
        }

        /// <summary>
        /// The constructor adds nothing to the base constructor, so a new record holds only
        /// whatever entries DictionaryModel sets up. Each property stays unset until code or JSON
        /// deserialization calls its setter.
        /// </summary>
        public ZyYzRec()
            : base()
        {
        }
    }
}
