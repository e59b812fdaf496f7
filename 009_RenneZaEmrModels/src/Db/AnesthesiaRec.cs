using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 麻醉记录表
    /// </summary>
    public class AnesthesiaRec : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public string Id { get => GetString("ID"); set => SetValue(value, "ID"); }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString("HOSP_CODE"); set => SetValue(value, "HOSP_CODE"); }

        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty]
        public string PatientId { get => GetString("PATIENT_ID"); set => SetValue(value, "PATIENT_ID"); }

        /// <summary>
        /// 记录日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate { get => (DateTime?)GetValue("REC_DATE"); set => SetValue(value, "REC_DATE"); }

        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty]
        public string UserId { get => GetString("USER_ID"); set => SetValue(value, "USER_ID"); }

        /// <summary>
        /// 记录数据
        /// </summary>
        [JsonProperty]
        public string RecData { get => GetString("REC_DATA"); set => SetValue(value, "REC_DATA"); }

        /// <summary>
        /// 更新日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateDate { get => (DateTime?)GetValue("UPDATE_DATE"); set => SetValue(value, "UPDATE_DATE"); }
    }
}
