/*
 * Holds one quality-check record of a patient's medical case as a dictionary-backed row. Every
 * property reads and writes an entry of the DictionaryModel base under an upper-case column key,
 * so the class keeps no fields of its own. Non-nullable values go through the base's typed getters
 * (GetLong, GetString, GetDateTime, GetBool), while the nullable ones cast the raw GetValue result
 * directly. Every property carries JsonProperty so Newtonsoft.Json includes it, and the date and
 * flag properties are routed through JavaDateTimeConvert and JavaBoolConvert. The getter and
 * setter of each property must use the identical key string, or a write and the following read
 * would touch different entries.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// StandardId, FinishDate, DocId and UnlockNo unbox with a plain cast, which succeeds only when
    /// the stored object is null or a boxed value of exactly that type. For example, a boxed long
    /// stored under DOC_ID would throw InvalidCastException when DocId is read, since that value is
    /// cast to int?. StartFinishDate, StopFinishDate and UpdateTime are non-nullable, so unlike
    /// FinishDate they cannot express an absent date. IsNeedlock, IsLocked and IsApplyUnlock are
    /// three independent flags, and nothing in this class keeps them consistent with each other.
    /// </summary>
    public class PatientCaseQcRec : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id { get { return GetLong("ID"); } set { SetValue(value, "ID"); } }
        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty]
        public long PatientId { get { return GetLong("PATIENT_ID"); } set { SetValue(value, "PATIENT_ID"); } }
        /// <summary>
        /// 病历检查记录ID
        /// </summary>
        [JsonProperty]
        public long CheckId { get { return GetLong("CHECK_ID"); } set { SetValue(value, "CHECK_ID"); } }
        /// <summary>
        /// 病历类别代码
        /// </summary>
        [JsonProperty]
        public string KindCode { get { return GetString("KIND_CODE"); } set { SetValue(value, "KIND_CODE"); } }
        /// <summary>
        /// 病历模板ID
        /// </summary>
        [JsonProperty]
        public long? StandardId { get { return (long?)GetValue("STANDARD_ID"); } set { SetValue(value, "STANDARD_ID"); } }
        /// <summary>
        /// 病例规范化时完成日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime StartFinishDate { get { return GetDateTime("START_FINISH_DATE"); } set { SetValue(value, "START_FINISH_DATE"); } }
        /// <summary>
        /// 继续完成日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime StopFinishDate { get { return GetDateTime("STOP_FINISH_DATE"); } set { SetValue(value, "STOP_FINISH_DATE"); } }
        /// <summary>
        /// 操作状态
        /// </summary>
        [JsonProperty]
        public string OpType { get { return GetString("OP_TYPE"); } set { SetValue(value, "OP_TYPE"); } }
        /// <summary>
        /// IS_FINISH
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsFinish { get { return GetBool("IS_FINISH"); } set { SetValue(value, "IS_FINISH"); } }
        /// <summary>
        /// 完成日期
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? FinishDate { get { return (DateTime?)GetValue("FINISH_DATE"); } set { SetValue(value, "FINISH_DATE"); } }
        /// <summary>
        /// 医生ID
        /// </summary>
        [JsonProperty]
        public int? DocId { get { return (int?)GetValue("DOC_ID"); } set { SetValue(value, "DOC_ID"); } }
        /// <summary>
        /// 锁病历
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsNeedlock { get { return GetBool("IS_NEEDLOCK"); } set { SetValue(value, "IS_NEEDLOCK"); } }
        /// <summary>
        /// 指示是否已经锁病历
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsLocked { get { return GetBool("IS_LOCKED"); } set { SetValue(value, "IS_LOCKED"); } }
        /// <summary>
        /// 解锁病历的序号
        /// </summary>
        [JsonProperty]
        public long? UnlockNo { get { return (long?)GetValue("UNLOCK_NO"); } set { SetValue(value, "UNLOCK_NO"); } }
        /// <summary>
        /// UPDATE_TIME
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime UpdateTime { get { return GetDateTime("UPDATE_TIME"); } set { SetValue(value, "UPDATE_TIME"); } }
        /// <summary>
        /// 医疗机构编码
        /// </summary>
        [JsonProperty]
        public string HospCode { get { return GetString("HOSP_CODE"); } set { SetValue(value, "HOSP_CODE"); } }
        /// <summary>
        /// IS_APPLY_UNLOCK
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsApplyUnlock { get { return GetBool("IS_APPLY_UNLOCK"); } set { SetValue(value, "IS_APPLY_UNLOCK"); } }
    }
}
