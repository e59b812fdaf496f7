/*
 * Holds one record tied to a PatientId and HospCode. None of its properties has a backing field:
 * each getter and setter goes through the inherited DictionaryModel accessors, keyed by the
 * property's own name. Every property is marked for Json.NET, and the bool and nullable DateTime
 * values pass through the JavaBoolConvert and JavaDateTimeConvert converters.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;

namespace RenneZa.Emr.Models.Db
{
    public class CaseType : DictionaryModel
    {
        /// <summary>
        /// Because nameof supplies both the storage key and, with no name given to JsonProperty,
        /// the JSON name, renaming a property changes the key its value lives under and its
        /// serialized name.
        /// </summary>
        [JsonProperty]
        public long PatientId { get { return GetLong(nameof(PatientId)); } set { SetValue(value, nameof(PatientId)); } }

        [JsonProperty]
        public int DirId { get { return GetInt(nameof(DirId)); } set { SetValue(value,nameof(DirId)); } }

        [JsonProperty]
        public string DirName { get { return GetString(nameof(DirName)); } set { SetValue(value,nameof(DirName)); } }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsXd { get { return GetBool(nameof(IsXd)); } set { SetValue(value,nameof(IsXd)); } }

        [JsonProperty]
        public int Idx { get { return GetInt(nameof(Idx)); } set { SetValue(value, nameof(Idx)); } }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool AllowDoctor { get { return GetBool(nameof(AllowDoctor)); } set { SetValue(value, nameof(AllowDoctor)); } }

        [JsonProperty]
        public string Remark { get { return GetString(nameof(Remark)); } set { SetValue(value,nameof(Remark)); } }

        [JsonProperty]
        public long UserId { get { return GetLong(nameof(UserId)); } set { SetValue(value,nameof(UserId)); } }

        [JsonProperty]
        public string UserName { get { return GetString(nameof(UserName)); } set { SetValue(value,nameof(UserName)); } }

        /// <summary>
        /// The cast unboxes whatever was stored, so the value must be a boxed DateTime or null; any
        /// other type makes the getter throw InvalidCastException.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UpdateDate { get { return (DateTime?)GetValue(nameof(UpdateDate)); } set { SetValue(value,nameof(UpdateDate)); } }

        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsDel
        {
            get { return GetBool(nameof(IsDel)); }
            set { SetValue(value, nameof(IsDel)); }
        }

        [JsonProperty]
        public long DelUserId
        {
            get { return GetLong(nameof(DelUserId)); }
            set { SetValue(value, nameof(DelUserId)); }
        }

        [JsonProperty]
        public string DelUserName
        {
            get { return GetString(nameof(DelUserName)); }
            set { SetValue(value, nameof(DelUserName)); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? DelDate
        {
            get { return (DateTime?)GetValue(nameof(DelDate)); }
            set { SetValue(value, nameof(DelDate)); }
        }

        [JsonProperty]
        public string HospCode { get { return GetString(nameof(HospCode)); } set { SetValue(value, nameof(HospCode)); } }

        /// <summary>
        /// Unboxing to long? needs a boxed long or null, so a value stored as an int would make
        /// this getter throw.
        /// </summary>
        [JsonProperty]
        public long? StandardId { get { return (long?)GetValue(nameof(StandardId)); } set { SetValue(value, nameof(StandardId)); } }
    }
}
