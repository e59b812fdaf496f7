/*
 * Holds the saved content of one backup record in the DictionaryModel key store, with each
 * property mapped to a single key, and decodes that content back into text. Content is kept as
 * Base64 text; GetContent turns it into a UTF-8 string, and returns an empty string when nothing
 * is stored.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db {
    /**
	 * 记录备份的具体信息
	 * */
    public class CaseHistoryContent : DictionaryModel {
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
        [JsonProperty]
        public int HistoryId {
            get {
                return GetInt("EMER_EMR_BACKUP_ID");
            }
            set {
                SetValue(value, "EMER_EMR_BACKUP_ID");
            }
        }
        [JsonProperty]
        public string Content {
            get {
                return GetString("NOTE_CONTENT_SAVE");
            }
            set {
                SetValue(value, "NOTE_CONTENT_SAVE");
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
        public int? Status
        {
            get
            {
                // Unboxes the raw value, so the stored object must be a boxed int or null; a boxed
                // long or any other type raises InvalidCastException. Unlike CaseHistory.Status,
                // this is an int with no boolean converter.
                return (int?)GetValue("ISVALID");
            }
            set
            {
                SetValue(value, "ISVALID");
            }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsZip
        {
            get
            {
                return (bool?)GetValue("ISZIP");
            }
            set
            {
                SetValue(value, "ISZIP");
            }
        }
        [JsonProperty]
        public string FileId
        {
            get
            {
                return GetString("NODE_FILEID");
            }
            set
            {
                SetValue(value, "NODE_FILEID");
            }
        }
        public string GetContent()
        {
            // Null and empty Content both yield an empty string rather than an exception.
            if (string.IsNullOrEmpty(Content))
            {
                return "";
            }
            // For example, Content "aGk=" decodes to the bytes 0x68 0x69 and returns "hi". Text
            // that is not valid Base64 makes Convert.FromBase64String throw FormatException, and
            // IsZip is not read here.
            return Encoding.UTF8.GetString(Convert.FromBase64String(Content));
        }
    }
}
