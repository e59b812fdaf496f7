/*
 * A typed view of a doctor's registration code record over DictionaryModel, with each property
 * bound to one uppercase column key. It carries a doctor code, a patient code and a schedule id
 * alongside the certificate type and number. The registration moment is split into a DateTime date
 * and a separate hour-minute string.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 信息证代码字典表
    /// </summary>
    public class GyDoctRegCodes : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get { return this.GetLong("ID"); }
            set { this.SetValue(value, "ID"); }
        }
        /// <summary>
        /// 排班ID
        /// </summary>
        [JsonProperty]
        public long ScheduleId
        {
            get { return this.GetLong("SCHEDULE_ID"); }
            set { this.SetValue(value, "SCHEDULE_ID"); }
        }
        /// <summary>
        /// 医院代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return this.GetString("HOSPITAL_CODE"); }
            set { this.SetValue(value, "HOSPITAL_CODE"); }
        }
        /// <summary>
        /// 医生代码
        /// </summary>
        [JsonProperty]
        public string DoctorCode
        {
            get { return this.GetString("DOCTOR_CODE"); }
            set { this.SetValue(value, "DOCTOR_CODE"); }
        }
        /// <summary>
        /// 证件类型(119001，119002)
        /// </summary>
        [JsonProperty]
        public int CodeType
        {
            // The certificate type is stored as an int, so the type values named in the summary
            // are compared as numbers.
            get { return this.GetInt("CODE_TYPE"); }
            set { this.SetValue(value, "CODE_TYPE"); }
        }
        /// <summary>
        /// 证件号
        /// </summary>
        [JsonProperty]
        public int Code
        {
            // The certificate number is an int rather than text. It serializes as a JSON number
            // and cannot hold leading zeros or letters.
            get { return this.GetInt("CODE"); }
            set { this.SetValue(value, "CODE"); }
        }
        /// <summary>
        /// 本次登记时间（日期）
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RegisterDate
        {
            // Only the date part is meant here, and JavaDateTimeConvert handles its JSON form in
            // place of Newtonsoft's default DateTime handling.
            get { return this.GetDateTime("REGISTER_DATE"); }
            set { this.SetValue(value, "REGISTER_DATE"); }
        }
        /// <summary>
        /// 本次登记时间（时分）
        /// </summary>
        [JsonProperty]
        public string RegisterTime
        {
            // The hour-minute part is text, so the full registration moment can only be rebuilt by
            // combining it with RegisterDate.
            get { return this.GetString("REGISTER_TIME"); }
            set { this.SetValue(value, "REGISTER_TIME"); }
        }
        /// <summary>
        /// 病人代码
        /// </summary>
        [JsonProperty]
        public string PatientCode
        {
            get { return this.GetString("PATIENT_CODE"); }
            set { this.SetValue(value, "PATIENT_CODE"); }
        }
        /// <summary>
        /// 开始日期
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> CreateDate
        {
            // Unlike RegisterDate, this property is nullable, so a missing start date is kept as
            // null; it uses the same JSON converter.
            get { return (Nullable<DateTime>)this.GetValue("CREATE_DATE"); }
            set { this.SetValue(value, "CREATE_DATE"); }
        }
    }
}
