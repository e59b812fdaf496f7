/*
 * Records a single department operation on a patient, such as a takeover, a referral or a
 * department transfer, as a DictionaryModel row. Its properties read and write upper-case column
 * keys in the base dictionary. Newtonsoft.Json serializes each property, with OpDate and
 * ZhuanKeDate passed through JavaDateTimeConvert.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// Type is a plain int and its setter forwards any value, so keeping it within the 0, 1 and 2
    /// codes is up to the caller. DeptName and OpUserName are stored alongside DeptId and OpUserId,
    /// and nothing here keeps each name in step with its ID. ZhuanKeDate is cast from GetValue to
    /// DateTime?, so the stored entry must be null or a boxed DateTime, whereas OpDate is
    /// non-nullable and always read through GetDateTime.
    /// </summary>
    public class PatientDeptOpRec : DictionaryModel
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
        /// 确定接管0/转诊1/转科2
        /// </summary>
        [JsonProperty]
        public int Type { get { return GetInt("TYPE"); } set { SetValue(value, "TYPE"); } }
        /// <summary>
        /// 科室ID
        /// </summary>
        [JsonProperty]
        public long DeptId { get { return GetLong("DEPT_ID"); } set { SetValue(value, "DEPT_ID"); } }
        /// <summary>
        /// 科室名称
        /// </summary>
        [JsonProperty]
        public string DeptName { get { return GetString("DEPT_NAME"); } set { SetValue(value, "DEPT_NAME"); } }
        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime OpDate { get { return GetDateTime("OP_DATE"); } set { SetValue(value, "OP_DATE"); } }
        /// <summary>
        /// 操作人ID
        /// </summary>
        [JsonProperty]
        public long OpUserId { get { return GetLong("OP_USER_ID"); } set { SetValue(value, "OP_USER_ID"); } }
        /// <summary>
        /// 操作人名称
        /// </summary>
        [JsonProperty]
        public string OpUserName { get { return GetString("OP_USER_NAME"); } set { SetValue(value, "OP_USER_NAME"); } }
        /// <summary>
        /// 医疗机构编码
        /// </summary>
        [JsonProperty]
        public string HospCode { get { return GetString("HOSP_CODE"); } set { SetValue(value, "HOSP_CODE"); } }
        /// <summary>
        /// 转刻时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? ZhuanKeDate { get { return (DateTime?)GetValue("ZHUAN_KE_DATE"); } set { SetValue(value, "ZHUAN_KE_DATE"); } }
    }
}
