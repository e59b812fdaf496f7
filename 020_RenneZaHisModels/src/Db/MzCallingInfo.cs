/*
 * Holds one calling-info record as keyed entries in the DictionaryModel base, exposed as typed
 * properties for Newtonsoft.Json. Each accessor uses nameof of its own property as the key, and
 * setters pass the value before the key. DeptId and DoctorId are nullable longs, JhTimes is a
 * nullable int and Status is a plain int read through GetInt. All three date properties use
 * JavaDateTimeConvert: JhDate and GhDate are nullable and RecDate is not.
 */
namespace RenneZa.His.Models.Db
{
    using Newtonsoft.Json;
    using System;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;

    /// <summary>
    /// The class declares no fields, so every value lives in the inherited storage under its
    /// property's name.
    /// </summary>
    public class MzCallingInfo : DictionaryModel
    {
        public MzCallingInfo()
        {
        }

        /// <summary>
        /// Id is a string here, unlike the numeric Id of MzBigCaseRec, so an Id cannot be copied
        /// between the two record types without a conversion.
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                return GetString(nameof(Id));
            }
            set
            {
                SetValue(value, nameof(Id));
            }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString(nameof(HospitalCode));
            }
            set
            {
                SetValue(value, nameof(HospitalCode));
            }
        }

        [JsonProperty]
        public string RegisterId
        {
            get
            {
                return GetString(nameof(RegisterId));
            }
            set
            {
                SetValue(value, nameof(RegisterId));
            }
        }

        /// <summary>
        /// DeptId is read with GetValue and cast to long?, so the stored entry must be null or a
        /// long for the cast to succeed.
        /// </summary>
        [JsonProperty]
        public long? DeptId
        {
            get
            {
                return (long?)GetValue(nameof(DeptId));
            }
            set
            {
                SetValue(value, nameof(DeptId));
            }
        }

        [JsonProperty]
        public string DeptName
        {
            get
            {
                return GetString(nameof(DeptName));
            }
            set
            {
                SetValue(value, nameof(DeptName));
            }
        }

        [JsonProperty]
        public long? DoctorId
        {
            get
            {
                return (long?)GetValue(nameof(DoctorId));
            }
            set
            {
                SetValue(value, nameof(DoctorId));
            }
        }

        [JsonProperty]
        public string DoctorName
        {
            get
            {
                return GetString(nameof(DoctorName));
            }
            set
            {
                SetValue(value, nameof(DoctorName));
            }
        }

        /// <summary>
        /// Status is a non-nullable int read through GetInt, so it never comes back as null.
        /// </summary>
        [JsonProperty]
        public int Status
        {
            get
            {
                return GetInt(nameof(Status));
            }
            set
            {
                SetValue(value, nameof(Status));
            }
        }

        /// <summary>
        /// JhTimes is cast to int? rather than long?. If GetValue returns object, an entry stored
        /// as a long under this key would fail to unbox.
        /// </summary>
        [JsonProperty]
        public int? JhTimes
        {
            get
            {
                return (int?)GetValue(nameof(JhTimes));
            }
            set
            {
                SetValue(value, nameof(JhTimes));
            }
        }

        /// <summary>
        /// JhDate is nullable and converted by JavaDateTimeConvert. The cast needs the stored entry
        /// to be null or a DateTime.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? JhDate
        {
            get
            {
                return (DateTime?)GetValue(nameof(JhDate));
            }
            set
            {
                SetValue(value, nameof(JhDate));
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? GhDate
        {
            get
            {
                return (DateTime?)GetValue(nameof(GhDate));
            }
            set
            {
                SetValue(value, nameof(GhDate));
            }
        }

        /// <summary>
        /// Unlike JhDate and GhDate, RecDate is a non-nullable DateTime read through GetDateTime,
        /// so callers must always assign an actual date.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            get
            {
                return GetDateTime(nameof(RecDate));
            }
            set
            {
                SetValue(value, nameof(RecDate));
            }
        }
    }
}
