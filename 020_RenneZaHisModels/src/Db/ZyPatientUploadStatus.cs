/*
 * Holds one upload status entry for a hospital and patient code in the DictionaryModel base. Each
 * property reads and writes the entry named after itself, and Json.NET exposes the same names as
 * JSON. Besides the identifiers and status, it carries an upload type, the operator's id and name,
 * an update time, and five generic string slots, Arg1 to Arg5, whose meaning the class does not
 * fix.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class ZyPatientUploadStatus : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }
        /// <summary>
        /// 医院CODE
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString("HospCode"); }
            set { SetValue(value, "HospCode"); }
        }
        /// <summary>
        /// 病人CODE
        /// </summary>
        [JsonProperty]
        public string PatientCode
        {
            get { return GetString("PatientCode"); }
            set { SetValue(value, "PatientCode"); }
        }
        /// <summary>
        /// 同步ID
        /// </summary>
        [JsonProperty]
        public string UploadId
        {
            get { return GetString("UploadId"); }
            set { SetValue(value, "UploadId"); }
        }
        
        /// <summary>
        /// OP_DATE
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime OpDate
		{
			// OpDate is a non-nullable DateTime read through GetDateTime, while UpdateDate below
			// is a DateTime? cast from GetValue. Of the two dates, only UpdateDate can hold null.
			get { return GetDateTime("OpDate"); }
			set { SetValue(value, "OpDate"); }
		}
        /// <summary>
        /// OP_USER_ID
        /// </summary>
        [JsonProperty]
        public string OpUserId
        {
            // OpUserId is a string here, so unlike the long? property of the same name in
            // ZyPatientFzff it accepts non-numeric text.
            get { return GetString("OpUserId"); }
            set { SetValue(value, "OpUserId"); }
        }
        /// <summary>
        /// STATUS
        /// </summary>
        [JsonProperty]
        public string Status
        {
            get { return GetString("Status"); }
            set { SetValue(value, "Status"); }
        }
        /// <summary>
        /// UPDATE_DATE
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateDate
		{
			// Both date properties carry JavaDateTimeConvert, so their JSON form is written and
			// parsed by that converter rather than by Json.NET's default date handling.
			get { return (DateTime?)GetValue("UpdateDate"); }
			set { SetValue(value, "UpdateDate"); }
		}
        /// <summary>
        /// UPLOAD_TYPE
        /// </summary>
        [JsonProperty]
        public string UploadType
        {
            get { return GetString("UploadType"); }
            set { SetValue(value, "UploadType"); }
        }
        /// <summary>
        /// ARG1
        /// </summary>
        [JsonProperty]
        public string Arg1
        {
            // Arg1 to Arg5 are plain string slots with no meaning set in this class. Any code that
            // writes or reads them must agree on what each one holds.
            get { return GetString("Arg1"); }
            set { SetValue(value, "Arg1"); }
        }
        /// <summary>
        /// ARG2
        /// </summary>
        [JsonProperty]
        public string Arg2
        {
            get { return GetString("Arg2"); }
            set { SetValue(value, "Arg2"); }
        }
        /// <summary>
        /// ARG3
        /// </summary>
        [JsonProperty]
        public string Arg3
        {
            get { return GetString("Arg3"); }
            set { SetValue(value, "Arg3"); }
        }
        /// <summary>
        /// ARG4
        /// </summary>
        [JsonProperty]
        public string Arg4
        {
            get { return GetString("Arg4"); }
            set { SetValue(value, "Arg4"); }
        }
        /// <summary>
        /// ARG5
        /// </summary>
        [JsonProperty]
        public string Arg5
        {
            get { return GetString("Arg5"); }
            set { SetValue(value, "Arg5"); }
        }
        /// <summary>
        /// OP_USER_NAME
        /// </summary>
        [JsonProperty]
        public string OpUserName
        {
            get { return GetString("OpUserName"); }
            set { SetValue(value, "OpUserName"); }
        }
    }
}
