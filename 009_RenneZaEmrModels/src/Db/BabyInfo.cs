using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 新生儿基本信息表
    /// </summary>
    public class BabyInfo : DictionaryModel
    {
        /// <summary>
        /// 病人ID
        /// </summary>
        [JsonProperty]
        public long PatientId { get => GetLong("PATIENT_ID"); set => SetValue(value, "PATIENT_ID"); }

        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public int No { get => GetInt("NO"); set => SetValue(value, "NO"); }

        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty]
        public string Sex { get => GetString("SEX"); set => SetValue(value, "SEX"); }

        /// <summary>
        /// 出生日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BirthDate { get => (DateTime?)GetValue("BIRTH_DATE"); set => SetValue(value, "BIRTH_DATE"); }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString("REMARK"); set => SetValue(value, "REMARK"); }

        /// <summary>
        /// 手术日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime OpDate { get => GetDateTime("OP_DATE"); set => SetValue(value, "OP_DATE"); }

        /// <summary>
        /// 操作员ID
        /// </summary>
        [JsonProperty]
        public long OpUserId { get => GetLong("OP_USER_ID"); set => SetValue(value, "OP_USER_ID"); }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        [JsonProperty]
        public string OpUserName { get => GetString("OP_USER_NAME"); set => SetValue(value, "OP_USER_NAME"); }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString("HOSP_CODE"); set => SetValue(value, "HOSP_CODE"); }

        /// <summary>
        /// 诊断名称
        /// </summary>
        [JsonProperty]
        public string DiagName { get => GetString("DIAG_NAME"); set => SetValue(value, "DIAG_NAME"); }

        /// <summary>
        /// 诊断编码
        /// </summary>
        [JsonProperty]
        public string DiagCode { get => GetString("DIAG_CODE"); set => SetValue(value, "DIAG_CODE"); }
    }
}
