/*
 * Holds one handover record for a hospital and a date. It carries a total and two further nullable
 * counts, a data text and a sign text for each of the Day, Night and EarlyDay groups, and a
 * department id. As in the other models, each property maps to one DictionaryModel entry whose key
 * comes from ProtectedStrings.Get with a fixed index, used identically in its getter and setter.
 */
using System;
using StringProtection;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.Emr.Models.Db
{
    public class ZyHandoverRec : DictionaryModel
    {

        [JsonProperty]
        public string Id
        {
            get { return GetString(ProtectedStrings.Get(1192)); }
            set { SetValue(value, ProtectedStrings.Get(1192)); }
        }

        [JsonProperty]
        public string HospCode
        {
            get { return GetString(ProtectedStrings.Get(694)); }
            set { SetValue(value, ProtectedStrings.Get(694)); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            // RecDate is non-nullable and read through GetDateTime, unlike the nullable group
            // dates on ZyHandoverPatient, which unbox with a cast.
            get { return GetDateTime(ProtectedStrings.Get(5676)); }
            set { SetValue(value, ProtectedStrings.Get(5676)); }
        }

        [JsonProperty]
        public Int64? Total
        {
            // Total, Patient, Baby and DeptId unbox the stored entry, so each must be null or a
            // boxed Int64; any other stored type throws InvalidCastException on read.
            get { return (Int64?)GetValue(ProtectedStrings.Get(12942)); }
            set { SetValue(value, ProtectedStrings.Get(12942)); }
        }

        [JsonProperty]
        public Int64? Patient
        {
            get { return (Int64?)GetValue(ProtectedStrings.Get(12956)); }
            set { SetValue(value, ProtectedStrings.Get(12956)); }
        }
        [JsonProperty]
        public Int64? Baby
        {
            get { return (Int64?)GetValue(ProtectedStrings.Get(12974)); }
            set { SetValue(value, ProtectedStrings.Get(12974)); }
        }
        /// <summary>
        /// DayData, NightData and EarlyDayData are plain strings, paired with the Sign properties
        /// below only by group name; the model does not parse them.
        /// </summary>
        [JsonProperty]
        public string DayData
        {
            get { return GetString(ProtectedStrings.Get(12986)); }
            set { SetValue(value, ProtectedStrings.Get(12986)); }
        }

        [JsonProperty]
        public string NightData
        {
            get { return GetString(ProtectedStrings.Get(13004)); }
            set { SetValue(value, ProtectedStrings.Get(13004)); }
        }

        [JsonProperty]
        public string EarlyDayData
        {
            get { return GetString(ProtectedStrings.Get(13026)); }
            set { SetValue(value, ProtectedStrings.Get(13026)); }
        }

        [JsonProperty]
        public string DaySign
        {
            get { return GetString(ProtectedStrings.Get(13054)); }
            set { SetValue(value, ProtectedStrings.Get(13054)); }
        }

        [JsonProperty]
        public string NightSign
        {
            get { return GetString(ProtectedStrings.Get(13072)); }
            set { SetValue(value, ProtectedStrings.Get(13072)); }
        }


        [JsonProperty]
        public string EarlyDaySign
        {
            get { return GetString(ProtectedStrings.Get(13094)); }
            set { SetValue(value, ProtectedStrings.Get(13094)); }
        }

        [JsonProperty]
        public Int64? DeptId
        {
            get { return (Int64?)GetValue(ProtectedStrings.Get(1772)); }
            set { SetValue(value, ProtectedStrings.Get(1772)); }
        }

       
    }
}
