/*
 * Holds one patient diagnosis record whose typed properties read and write values through
 * inherited dictionary accessors, each under a fixed upper-case string key. Newtonsoft attributes
 * mark every property for JSON, and custom converters handle the date and the two nullable flags.
 * The nested constants supply camelCase argument names for the diagnosis query and save calls.
 */
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Db {
    public class PatientDiagnosisRec : DictionaryModel {
        /// <summary>The argument and body names of the diagnosis query and save calls.</summary>
        public static class Fields {
            /// <summary>
            /// These camelCase names are separate from the upper-case keys the properties store
            /// under, so renaming one never renames the other.
            /// </summary>
            public const string PatientId = "patientId";
            public const string IsRuYuanDiag = "isRuYuanDiag";
            public const string Items = "items";
        }

        /// <summary>
        /// With no name argument, the JSON name comes from the property itself, not from the "ID"
        /// key stored underneath.
        /// </summary>
        [JsonProperty]
        public long Id {
            // The key string is the only link between a property and its stored value, so the
            // getter and setter must use the same spelling.
            get { return GetLong("ID"); }
            set { SetValue(value, "ID"); }
        }

        [JsonProperty]
        public long PatientId {
            get { return GetLong("PATIENT_ID"); }
            set { SetValue(value, "PATIENT_ID"); }
        }

        [JsonProperty]
        public string Type {
            get { return GetString("TYPE"); }
            set { SetValue(value, "TYPE"); }
        }

        [JsonProperty]
        public string Name {
            get { return GetString("NAME"); }
            set { SetValue(value, "NAME"); }
        }

        [JsonProperty]
        public string Code {
            get { return GetString("CODE"); }
            set { SetValue(value, "CODE"); }
        }

        [JsonProperty]
        public string ChuYuanStatus {
            get { return GetString("CHU_YUAN_STATUS"); }
            set { SetValue(value, "CHU_YUAN_STATUS"); }
        }

        [JsonProperty]
        public string HospCode {
            get { return GetString("HOSP_CODE"); }
            set { SetValue(value, "HOSP_CODE"); }
        }

        [JsonProperty]
        public string RuYuanStatus {
            get { return GetString("RU_YUAN_STATUS"); }
            set { SetValue(value, "RU_YUAN_STATUS"); }
        }

        [JsonProperty]
        public string SurgeryName {
            get { return GetString("SURGERY_NAME"); }
            set { SetValue(value, "SURGERY_NAME"); }
        }

        [JsonProperty]
        public string SurgeryCode {
            get { return GetString("SURGERY_CODE"); }
            set { SetValue(value, "SURGERY_CODE"); }
        }

        [JsonProperty]
        public string DiagDate1 {
            get { return GetString("DIAG_DATE_1"); }
            set { SetValue(value, "DIAG_DATE_1"); }
        }

        [JsonProperty]
        public int? DataType {
            // The cast unboxes, so it works only if the stored value is null or a boxed int; a
            // boxed long, for example, throws InvalidCastException.
            get { return (int?)GetValue("DATA_TYPE"); }
            set { SetValue(value, "DATA_TYPE"); }
        }

        /// <summary>
        /// The date goes through this custom converter instead of Newtonsoft's default date
        /// handling.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public System.DateTime? DiagDate {
            // The same unboxing rule applies here: the stored value must be null or a boxed
            // DateTime.
            get { return (System.DateTime?)GetValue("DIAG_DATE"); }
            set { SetValue(value, "DIAG_DATE"); }
        }

        [JsonProperty]
        public string Remark {
            get { return GetString("REMARK"); }
            set { SetValue(value, "REMARK"); }
        }

        [JsonProperty]
        public string YbCode {
            get { return GetString("YB_CODE"); }
            set { SetValue(value, "YB_CODE"); }
        }

        [JsonProperty]
        public string YbName {
            get { return GetString("YB_NAME"); }
            set { SetValue(value, "YB_NAME"); }
        }

        /// <summary>
        /// Like IsUploadCase, this nullable flag is written and read through the custom bool
        /// converter.
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool? IsUploadYb {
            get { return (bool?)GetValue("IS_UPLOAD_YB"); }
            set { SetValue(value, "IS_UPLOAD_YB"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsUploadCase {
            get { return (bool?)GetValue("IS_UPLOAD_CASE"); }
            set { SetValue(value, "IS_UPLOAD_CASE"); }
        }

        /// <summary>
        /// 是否主诊断
        /// </summary>
        [JsonProperty]
        public bool IsZhuZhenDuan {
            // Unlike the two upload flags, this reads through GetBool, returns a plain bool and
            // has no custom converter.
            get { return GetBool("IS_ZHU_ZHEN_DUAN"); }
            set { SetValue(value, "IS_ZHU_ZHEN_DUAN"); }
        }

        [JsonProperty]
        public int? Idx {
            // This key keeps the property's mixed casing rather than the upper-case form the other
            // keys use.
            get { return (int?)GetValue("Idx"); }
            set { SetValue(value, "Idx"); }
        }
    }
}
