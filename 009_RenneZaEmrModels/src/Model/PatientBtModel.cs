/*
 * Exposes added fields on top of PatientTemperatureSheet without backing fields of its own. Each
 * property reads through a typed base getter (GetLong, GetString, GetInt, GetBool, GetDateTime)
 * and writes through SetValue, keyed by the property's own name. TestTime, Time, Name, BedNo and
 * RuYuanDate also carry Json.NET's JsonProperty attribute.
 */
using Newtonsoft.Json;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Models.Model
{
    public class PatientBtModel : PatientTemperatureSheet
    {
        [JsonProperty]
        public long TestTime
        {
            // The storage key comes from nameof, so renaming this property also changes the key
            // its value is stored and read under.
            get { return GetLong(nameof(TestTime)); }
            set { SetValue(value, nameof(TestTime)); }
        }
        [JsonProperty]
        public string Time
        {
            get { return GetString(nameof(Time)); }
            set { SetValue(value, nameof(Time)); }
        }

        /// <summary>
        /// Blood pressure readings are held as strings, so no numeric range check happens here.
        /// </summary>
        public string BPLower
        {
            get { return GetString(nameof(BPLower)); }
            set { SetValue(value, nameof(BPLower)); }
        }

        public string BPHigh
        {
            get { return GetString(nameof(BPHigh)); }
            set { SetValue(value, nameof(BPHigh)); }
        }

        public string EventName
        {
            get { return GetString(nameof(EventName)); }
            set { SetValue(value, nameof(EventName)); }
        }
        public string EventRemark
        {
            get { return GetString(nameof(EventRemark)); }
            set { SetValue(value, nameof(EventRemark)); }
        }
        /// <summary>
        /// The event time is split into two plain ints, and nothing here bounds their values.
        /// </summary>
        public int EventHour
        {
            get { return GetInt(nameof(EventHour)); }
            set { SetValue(value, nameof(EventHour)); }
        }
        public int EventMinute
        {
            get { return GetInt(nameof(EventMinute)); }
            set { SetValue(value, nameof(EventMinute)); }
        }
        [JsonProperty]
        public string Name
        {
            get { return GetString(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }
        [JsonProperty]
        public string BedNo
        {
            get { return GetString(nameof(BedNo)); }
            set { SetValue(value, nameof(BedNo)); }
        }
        [JsonProperty]
        public System.DateTime RuYuanDate
        {
            // Read with GetDateTime rather than GetString, so the stored value stays a DateTime.
            get { return GetDateTime(nameof(RuYuanDate)); }
            set { SetValue(value, nameof(RuYuanDate)); }
        }

        /// <summary>
        /// Same storage pattern as above, but with no JsonProperty attribute.
        /// </summary>
        public bool IsSelected
        {
            get { return GetBool(nameof(IsSelected)); }
            set { SetValue(value, nameof(IsSelected)); }
        }

        public bool IsRowEdit
        {
            get { return GetBool(nameof(IsRowEdit)); }
            set { SetValue(value, nameof(IsRowEdit)); }
        }
    }
}
