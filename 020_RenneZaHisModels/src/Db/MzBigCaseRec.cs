/*
 * Holds one record as keyed entries in the DictionaryModel base. Each property reads and writes
 * the entry named by nameof of itself. FlowNo, OperatorId, Id and RecDate are nullable and are
 * read with GetValue plus a cast, while Flag stays a plain int read through GetInt. RecDate is
 * converted to and from JSON by JavaDateTimeConvert.
 */
namespace RenneZa.His.Models.Db
{
    using Newtonsoft.Json;
    using System;
    using RenneZa.Common.Converter;
    using RenneZa.Common.Model;

    public class MzBigCaseRec : DictionaryModel
    {
        public MzBigCaseRec()
        {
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

        /// <summary>
        /// Unlike the non-nullable FlowNo in MzAllergyRec, this one is long?. The cast back works
        /// when the stored entry is null or a long. If GetValue returns it as object, an entry
        /// holding another numeric type, such as an int, would make the unboxing cast throw
        /// InvalidCastException.
        /// </summary>
        [JsonProperty]
        public long? FlowNo
        {
            get
            {
                return (long?)GetValue(nameof(FlowNo));
            }
            set
            {
                // The setter stores a long?, so values written through this property always match
                // the type the getter casts to.
                SetValue(value, nameof(FlowNo));
            }
        }

        [JsonProperty]
        public string CaseThing
        {
            get
            {
                return GetString(nameof(CaseThing));
            }
            set
            {
                SetValue(value, nameof(CaseThing));
            }
        }

        [JsonProperty]
        public string OperatorName
        {
            get
            {
                return GetString(nameof(OperatorName));
            }
            set
            {
                SetValue(value, nameof(OperatorName));
            }
        }

        [JsonProperty]
        public long? OperatorId
        {
            get
            {
                return (long?)GetValue(nameof(OperatorId));
            }
            set
            {
                SetValue(value, nameof(OperatorId));
            }
        }

        /// <summary>
        /// Flag is a non-nullable int read through the typed GetInt helper rather than a cast.
        /// </summary>
        [JsonProperty]
        public int Flag
        {
            get
            {
                return GetInt(nameof(Flag));
            }
            set
            {
                SetValue(value, nameof(Flag));
            }
        }

        /// <summary>
        /// RecDate is nullable here, unlike in MzAllergyRec, so JavaDateTimeConvert is applied to a
        /// DateTime? property. The getter's cast needs the stored entry to be null or a DateTime.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            get
            {
                return (DateTime?)GetValue(nameof(RecDate));
            }
            set
            {
                SetValue(value, nameof(RecDate));
            }
        }

        /// <summary>
        /// Id is a nullable long here, whereas MzCallingInfo keeps its Id as a string.
        /// </summary>
        [JsonProperty]
        public long? Id
        {
            get
            {
                return (long?)GetValue(nameof(Id));
            }
            set
            {
                SetValue(value, nameof(Id));
            }
        }

        [JsonProperty]
        public string DocName
        {
            get
            {
                return GetString(nameof(DocName));
            }
            set
            {
                SetValue(value, nameof(DocName));
            }
        }
    }
}
