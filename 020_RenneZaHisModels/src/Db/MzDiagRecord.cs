/*
 * Holds one diagnosis record as named values inside the DictionaryModel base; each property reads
 * and writes its own entry through the base's typed getters and SetValue. The upper members pass
 * an explicit camelCase key, the lower group passes none, and [JsonProperty] on every member
 * includes it in Json.NET serialization.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Declares no fields of its own, so all state lives in the DictionaryModel storage and is
    /// reached only through the keyed accessors below.
    /// </summary>
    public class MzDiagRecord : DictionaryModel
    {
        /// <summary>
        /// 诊断单号
        /// </summary>
        [JsonProperty]
        public Int64 FlowNo
        {
            // The getter and setter must name the same key ("flowNo"); if one changes alone, a
            // value written through the property is no longer read back.
            get { return GetLong("flowNo"); }
            set { SetValue(value,"flowNo"); }

        }
        /// <summary>
        /// 平台医院编码
        /// </summary>
        [JsonProperty]
        public String HospitalCode
        {
            get { return GetString("hospitalCode"); }
            set { SetValue(value,"hospitalCode"); }

        }
        /// <summary>
        /// ICD诊断编码(ICD-10)
        /// </summary>
        [JsonProperty]
        public String Icd
        {
            get { return GetString("icd"); }
            set { SetValue(value,"icd"); }

        }
        /// <summary>
        /// 诊断中文名
        /// </summary>
        [JsonProperty]
        public String IcdName
        {
            get { return GetString("icdName"); }
            set { SetValue(value,"icdName"); }

        }

        /// <summary>
        /// ICD诊断编码字典（国家平台）
        /// </summary>
        [JsonProperty]
        public String IcdCountry
        {
            get { return GetString("icdCountry"); }
            set { SetValue(value,"icdCountry"); }
        }
        /// <summary>
        /// 诊断中文名（国家平台）
        /// </summary>
        [JsonProperty]
        public String IcdNameCountry
        {
            get { return GetString("icdNameCountry"); }
            set { SetValue(value,"icdNameCountry"); }
        }

        /// <summary>
        /// 顺序
        /// </summary>
        [JsonProperty]
        public Int32? Ord{
	        // The unboxing cast needs the stored value to be a boxed Int32 or null; a boxed Int64
	        // or any other type makes this getter throw InvalidCastException.
	        get { return (Int32?)GetValue("ord"); }
            set { SetValue(value,"ord"); }

        }
        /// <summary>
        /// 诊断类型（0：西医，1：中医）
        /// </summary>
        [JsonProperty]
        public Int32? DiagnosisType
        {
            get { return (Int32?)GetValue("diagnosisType"); }
            set { SetValue(value,"diagnosisType"); }
        }

        /// <summary>
        /// From here on no key is passed, so the key each value is stored under is chosen by the
        /// DictionaryModel overloads rather than written as a literal here.
        /// </summary>
        [JsonProperty]
        public string DiagBasiBasId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DiagType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Disease { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int DiseaseDict { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public string DocId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string EnumMzDiagType { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Json.NET uses JavaDateTimeConvert instead of its default date handling to read and write
        /// ExecTime.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime ExecTime { get => GetDateTime(); set => SetValue(value); }

        [JsonProperty]
        public string KsId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MainzdFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MzId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Status { get => GetString(); set => SetValue(value); }
    }
}
