/*
 * Holds a record whose properties read and write the inherited DictionaryModel store under their
 * own names. All of them except UpdateDate are strings, and GetData turns the Base64 text in
 * RecData back into readable text.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;
using System.Text;

namespace RenneZa.Emr.Models.Db
{
    public class ChanChengRec : DictionaryModel
    {
        [JsonProperty]
        public string Id { get { return GetString(nameof(Id)); } set { SetValue(value,nameof(Id)); } }

        [JsonProperty]
        public string HospCode { get { return GetString(nameof(HospCode)); } set { SetValue(value,nameof(HospCode)); } }

        [JsonProperty]
        public string PatientId { get { return GetString(nameof(PatientId)); } set { SetValue(value,nameof(PatientId)); } }

        [JsonProperty]
        public string UserId { get { return GetString(nameof(UserId)); } set { SetValue(value,nameof(UserId)); } }

        [JsonProperty]
        public string RecData { get { return GetString(nameof(RecData)); } set { SetValue(value,nameof(RecData)); } }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateDate { get { return (DateTime?)GetValue(nameof(UpdateDate)); } set { SetValue(value,nameof(UpdateDate)); } }

        /// <summary>
        /// Null or empty RecData gives an empty string; otherwise the Base64 is decoded to bytes
        /// and read as UTF-8, so "aGk=" yields "hi". Invalid Base64 makes Convert.FromBase64String
        /// throw FormatException.
        /// </summary>
        public string GetData()
        {
            if (string.IsNullOrEmpty(RecData)) return "";
            return Encoding.UTF8.GetString(Convert.FromBase64String(RecData));
        }
    }
}
