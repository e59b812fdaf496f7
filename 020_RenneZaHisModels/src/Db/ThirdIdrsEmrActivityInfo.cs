/*
 * Keeps one activity record for a patient document in the DictionaryModel key/value store. It
 * holds a string id, a hospital code and a patient id, two numeric HIS references, and three audit
 * pairs of user id and time for create, modify and delete. Getters read from the base store,
 * either through typed helpers or through direct nullable casts. The time values go through
 * JavaDateTimeConvert when serialized with Json.NET.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
	public class ThirdIdrsEmrActivityInfo: DictionaryModel
    {
        #region Model
        [JsonProperty]
		public string Id
		{
			set{ SetValue(value,"ID"); }
			get{return GetString("ID");}
		}
        [JsonProperty]
		public string HospitalCode
		{
			set{ SetValue(value,"HOSPITAL_CODE"); }
			get{return GetString("HOSPITAL_CODE");}
		}
        [JsonProperty]
		public string PatientId
		{
			set{ SetValue(value,"PATIENT_ID"); }
			get{return GetString("PATIENT_ID");}
		}
        [JsonProperty]
		public long HisPatientId
		{
			// The value is read through GetLong into a non-nullable long, unlike the audit user
			// ids below, which may be null.
			set{ SetValue(value,"HIS_PATIENT_ID"); }
			get{return GetLong("HIS_PATIENT_ID");}
		}
        [JsonProperty]
		public long HisDocId
		{
			set{ SetValue(value,"HIS_DOC_ID"); }
			get{return GetLong("HIS_DOC_ID");}
		}
        [JsonProperty]
        public long? CreateUserId
		{
			// Unboxing to long? needs the stored object to be a boxed long or null. If the entry
			// holds a boxed int, for example 5, the cast throws InvalidCastException instead of
			// returning 5.
			set{ SetValue(value,"CREATE_USER_ID"); }
			get{return (long?)GetValue("CREATE_USER_ID");}
		}
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? CreateTime
		{
			set{ SetValue(value,"CREATE_TIME"); }
			get{return (DateTime?)GetValue("CREATE_TIME");}
		}
        [JsonProperty]
        public long? ModifyUserId
		{
			set{ SetValue(value,"MODIFY_USER_ID"); }
			get{return (long?)GetValue("MODIFY_USER_ID");}
		}
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? ModifyTime
		{
			set{ SetValue(value,"MODIFY_TIME"); }
			get{return (DateTime?)GetValue("MODIFY_TIME");}
		}
        /// <summary>
        /// DEL_USER_ID and DEL_TIME are plain entries, and nothing in this class treats a set value
        /// as a deleted record.
        /// </summary>
        [JsonProperty]
        public long? DelUserId
		{
			set{ SetValue(value,"DEL_USER_ID"); }
			get{return (long?)GetValue("DEL_USER_ID");}
		}
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? DelTime
		{
			set{ SetValue(value,"DEL_TIME"); }
			get{return (DateTime?)GetValue("DEL_TIME");}
		}
		public ThirdIdrsEmrActivityInfo()
		{}

		#endregion Model

	}
}
