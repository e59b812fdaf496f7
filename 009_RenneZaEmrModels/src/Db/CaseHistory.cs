/*
 * Maps one backup record onto the key-value store inherited from DictionaryModel: every property
 * reads and writes a single upper-case key through the base class's typed getters and SetValue, so
 * the object's whole state lives in that store. Json.NET serializes the properties, and OpDate and
 * Status go through the Java date and boolean converters.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db {
    /**
	 * 备份表
	 * */
    public class CaseHistory : DictionaryModel {
        [JsonProperty]
        public long PatientId {
            get {
                return GetLong("PATIENT_ID");
            }
            set {
                SetValue(value, "PATIENT_ID");
            }
        }
        [JsonProperty]
        public int DocId {
            get {
                return GetInt("NOTE_ID");
            }
            set {
                SetValue(value, "NOTE_ID");
            }
        }
        /// <summary>
        /// Reads EMER_EMR_BACKUP_ID as long, while CaseHistoryContent reads the same key as int.
        /// </summary>
        [JsonProperty]
        public long HistoryId {
            get {
                return GetLong("EMER_EMR_BACKUP_ID");
            }
            set {
                SetValue(value, "EMER_EMR_BACKUP_ID");
            }
        }
        [JsonProperty]
        public int Type {
            get {
                return GetInt("DOC_TYPE");
            }
            set {
                SetValue(value, "DOC_TYPE");
            }
        }
        /// <summary>
        /// The converter shapes only the JSON form; the value itself is stored under OP_TIME and
        /// read back through GetDateTime.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime OpDate {
            get {
                return GetDateTime("OP_TIME");
            }
            set {
                SetValue(value, "OP_TIME");
            }
        }
        [JsonProperty]
        public long UserId {
            get {
                return GetLong("OP_EMP_ID");
            }
            set {
                SetValue(value, "OP_EMP_ID");
            }
        }
        [JsonProperty]
        public string UserName {
            get {
                return GetString("EMP_NAME");
            }
            set {
                SetValue(value, "EMP_NAME");
            }
        }
        [JsonProperty]
        public string HospCode {
            get {
                return GetString("HOSP_CODE");
            }
            set {
                SetValue(value, "HOSP_CODE");
            }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? Status
        {
            get
            {
                // The explicit cast unboxes the raw stored object, so it succeeds only when that
                // object is a bool or null; any other stored type raises InvalidCastException.
                return (bool?)GetValue("ISVALID");
            }
            set
            {
                SetValue(value,"ISVALID");
            }
        }
    }
}
