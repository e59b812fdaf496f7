/*
 * Holds one DRG patient row as a key-value model. Each property reads and writes one
 * DictionaryModel entry under a key that its getter and setter share. It repeats most of
 * ZyPatientDip's fields, but identifies the patient by PATIENT_CODE instead of register_id and has
 * no update feedback or update status.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// DRG病人  数据模型。
    ///</summary>       
    public class ZyPatientDrg : DictionaryModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("id"); }
            set { SetValue(value, "id"); }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString("HOSP_CODE"); }
            set { SetValue(value, "HOSP_CODE"); }
        }
        /// <summary>
        /// 病人编码
        /// </summary>
        [JsonProperty]
        public string PatientCode
        {
            // "PATIENT_CODE" is written in upper case. Keep the getter and setter keys identical
            // when changing it.
            get { return GetString("PATIENT_CODE"); }
            set { SetValue(value, "PATIENT_CODE"); }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        [JsonProperty]
        public string UpdateId
        {
            get { return GetString("update_id"); }
            set { SetValue(value, "update_id"); }
        }
        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime OpDate
        {
            // OpDate cannot be null here either, unlike UpdateDate below.
            get { return GetDateTime("op_date"); }
            set { SetValue(value, "op_date"); }
        }
        /// <summary>
        /// 操作人
        /// </summary>
        [JsonProperty]
        public string OpUserId
        {
            get { return GetString("op_user_id"); }
            set { SetValue(value, "op_user_id"); }
        }
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty]
        public string Status
        {
            get { return GetString("status"); }
            set { SetValue(value, "status"); }
        }
        /// <summary>
        /// 修改日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateDate
        {
            // Only null or a boxed DateTime stored under "update_date" can be read. Any other
            // stored type makes the cast throw InvalidCastException.
            get { return (DateTime?)GetValue("update_date"); }
            set { SetValue(value, "update_date"); }
        }
    }//end ZyPatientDrg
}
