/*
 * Holds one patient's entry in a handover: bed, diagnosis and three parallel groups named Day,
 * Night and EarlyDay, each with a text note, a user id and a nullable date. Each property reads
 * and writes one entry of the DictionaryModel base, keyed by ProtectedStrings.Get with a fixed
 * index. Every property here has its own index except Id and HospCode, which share theirs with the
 * other models. RecId is a string, the same type as ZyHandoverRec.Id.
 */
using System;
using StringProtection;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Db
{
    public class ZyHandoverPatient : DictionaryModel
    {
        [JsonProperty]
        public string Id
        {
            get { return GetString(ProtectedStrings.Get(1192)); }
            set { SetValue(value, ProtectedStrings.Get(1192)); }
        }

        [JsonProperty]
        public string PatientId
        {
            get { return GetString(ProtectedStrings.Get(156)); }
            set { SetValue(value, ProtectedStrings.Get(156)); }
        }

        [JsonProperty]
        public string HospCode
        {
            get { return GetString(ProtectedStrings.Get(694)); }
            set { SetValue(value, ProtectedStrings.Get(694)); }
        }

        [JsonProperty]
        public string BedNo
        {
            get { return GetString(ProtectedStrings.Get(1108)); }
            set { SetValue(value, ProtectedStrings.Get(1108)); }
        }

        [JsonProperty]
        public string Diagnosis
        {
            get { return GetString(ProtectedStrings.Get(12690)); }
            set { SetValue(value, ProtectedStrings.Get(12690)); }
        }


        /// <summary>
        /// DayInfo, NightInfo and EarlyDayInfo each pair with the matching UserId and Date
        /// properties below. Adding another group means three new properties, each with its own
        /// index used in both accessor halves.
        /// </summary>
        [JsonProperty]
        public string DayInfo
        {
            get { return GetString(ProtectedStrings.Get(12712)); }
            set { SetValue(value, ProtectedStrings.Get(12712)); }
        }

        [JsonProperty]
        public string NightInfo
        {
            get { return GetString(ProtectedStrings.Get(12730)); }
            set { SetValue(value, ProtectedStrings.Get(12730)); }
        }

        [JsonProperty]
        public string EarlyDayInfo
        {
            get { return GetString(ProtectedStrings.Get(12752)); }
            set { SetValue(value, ProtectedStrings.Get(12752)); }
        }

        [JsonProperty]
        public string DayUserId
        {
            get { return GetString(ProtectedStrings.Get(12780)); }
            set { SetValue(value, ProtectedStrings.Get(12780)); }
        }

        [JsonProperty]
        public string NightUserId
        {
            get { return GetString(ProtectedStrings.Get(12802)); }
            set { SetValue(value, ProtectedStrings.Get(12802)); }
        }

        [JsonProperty]
        public string EarlyDayUserId
        {
            get { return GetString(ProtectedStrings.Get(12828)); }
            set { SetValue(value, ProtectedStrings.Get(12828)); }
        }

        /// <summary>
        /// The three dates go through JavaDateTimeConvert for JSON; null means that group has no
        /// date set.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? DayDate
        {
            // The cast unboxes, so the stored entry must be null or a boxed DateTime, otherwise
            // the read throws InvalidCastException.
            get { return (DateTime?)GetValue(ProtectedStrings.Get(12860)); }
            set { SetValue(value, ProtectedStrings.Get(12860)); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? NightDate
        {
            get { return (DateTime?)GetValue(ProtectedStrings.Get(12878)); }
            set { SetValue(value, ProtectedStrings.Get(12878)); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? EarlyDayDate
        {
            get { return (DateTime?)GetValue(ProtectedStrings.Get(12900)); }
            set { SetValue(value, ProtectedStrings.Get(12900)); }
        }

        [JsonProperty]
        public string RecId
        {
            get { return GetString(ProtectedStrings.Get(12928)); }
            set { SetValue(value, ProtectedStrings.Get(12928)); }
        }
    }
}
