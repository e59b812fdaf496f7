/*
 * Holds a patient's structured case record as a thin view over the key-value store inherited from
 * DictionaryModel. Each property reads and writes the entry whose key matches its own name.
 * JsonProperty exposes all four properties to Newtonsoft.Json, and UpdateTime is written and read
 * through JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 病历结构化
    /// </summary> 
    public class PatientStructuredCase : Common.Model.DictionaryModel
    {
        /// <summary>
        /// 病人ID
        /// </summary> 
        [JsonProperty]
        public long PatientId
        {
            get
            {
                return GetLong("PatientId");
            }
            set
            {
                SetValue(value, "PatientId");
            }
        }


        /// <summary>
        /// 就诊结构化
        /// </summary> 
        [JsonProperty]
        public string CaseStructured
        {
            get
            {
                return (string)GetValue("CaseStructured");
            }
            set
            {
                SetValue(value, "CaseStructured");
            }
        }

        /// <summary>
        /// 更新时间
        /// </summary> 
        [JsonConverter(converterType: typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UpdateTime
        {
            get
            {
                // This is a direct unboxing cast, so the stored object must be a boxed DateTime or
                // null, or the read throws InvalidCastException.
                return (DateTime?)GetValue("UpdateTime");
            }
            set
            {
                SetValue(value, "UpdateTime");
            }
        }

        [JsonProperty]
        public int? LastCaseId
        {
            get
            {
                // The same rule applies here: only a boxed int or null reads back, so a value
                // stored under this key as a long would make the cast throw.
                return (int?)GetValue("LastCaseId");
            }
            set
            {
                SetValue(value, "LastCaseId");
            }
        }
    }
}
