/*
 * Keeps one user record as entries in the DictionaryModel key/value store rather than in fields.
 * Each property reads and writes one fixed upper-case key, so the same entries are available
 * through the base-class accessors and through the properties. The JsonProperty attributes put the
 * properties into Json.NET output. The two time properties are serialized through
 * JavaDateTimeConvert.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
	public class ThirdIdrsBaseUser: DictionaryModel
    {
        #region Model
        [JsonProperty]
		public string HospitalCode
		{
			set{ SetValue(value,"HOSPITAL_CODE"); }
			get{return GetString("HOSPITAL_CODE");}
		}
        [JsonProperty]
		public string Id
		{
			set{ SetValue(value,"ID"); }
			get{return GetString("ID");}
		}
        [JsonProperty]
		public string OrgCode
		{
			set{ SetValue(value,"ORG_CODE"); }
			get{return GetString("ORG_CODE");}
		}
        [JsonProperty]
		public string DeptCode
		{
			set{ SetValue(value,"DEPT_CODE"); }
			get{return GetString("DEPT_CODE");}
		}
        [JsonProperty]
		public string LoginName
		{
			set{ SetValue(value,"LOGIN_NAME"); }
			get{return GetString("LOGIN_NAME");}
		}
        [JsonProperty]
		public string UserTypeCode
		{
			set{ SetValue(value,"USER_TYPE_CODE"); }
			get{return GetString("USER_TYPE_CODE");}
		}
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? CreateTime
		{
			set{ SetValue(value,"CREATE_TIME"); }
			// The stored object is cast straight to DateTime?. An empty entry returns null, and a
			// boxed DateTime unwraps. Any other stored type, such as a string, throws
			// InvalidCastException here.
			get{return (DateTime?)GetValue("CREATE_TIME");}
		}
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
		public DateTime? UploadTime
		{
			set{ SetValue(value,"UPLOAD_TIME"); }
			get{return (DateTime?)GetValue("UPLOAD_TIME");}
		}
		/// <summary>
		/// The body is empty, so a new instance starts with no keys set until a setter or the base
		/// class fills them.
		/// </summary>
		public ThirdIdrsBaseUser()
		{}

		#endregion Model

	}
}
