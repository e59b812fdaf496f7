/*
 * Holds one baby temperature sheet record as nullable properties whose values live in the
 * inherited DictionaryModel store rather than in fields of this class. Each getter and setter
 * passes the property's own name, via nameof, to the base accessors, so that name is the storage
 * key. Every property carries JsonProperty, so Json.NET reads and writes it under that same member
 * name. The two DateTime properties are also routed through JavaDateTimeConvert on both
 * serialization and deserialization.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db {
    /// <summary>
    /// Because both the storage key and the JSON name come from the property name, renaming a
    /// property changes both at once and breaks existing data keyed by the old name.
    /// </summary>
    public class BabyTemperatureSheet : DictionaryModel {
        [JsonProperty]
        public long? Id { get => GetValue<long?>(nameof(Id)); set => SetValue(value, nameof(Id)); }

        [JsonProperty]
        public long? PatientId { get => GetValue<long?>(nameof(PatientId)); set => SetValue(value, nameof(PatientId)); }

        [JsonProperty]
        public int? No { get => GetValue<int?>(nameof(No)); set => SetValue(value, nameof(No)); }

        /// <summary>
        /// No converter is attached here, unlike NursingDate, so this value is serialized as a
        /// plain JSON number.
        /// </summary>
        [JsonProperty]
        public long? NursingTime { get => GetValue<long?>(nameof(NursingTime)); set => SetValue(value, nameof(NursingTime)); }

        /// <summary>
        /// A JsonConverter attribute on the property takes precedence over converters set on the
        /// serializer, so this date keeps the JavaDateTimeConvert format under any serializer
        /// settings.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? NursingDate { get => GetValue<DateTime?>(nameof(NursingDate)); set => SetValue(value, nameof(NursingDate)); }

        /// <summary>
        /// Held as decimal so a reading such as 36.5 keeps its exact decimal digits instead of
        /// picking up binary floating-point rounding.
        /// </summary>
        [JsonProperty]
        public decimal? Temperate { get => GetValue<decimal?>(nameof(Temperate)); set => SetValue(value, nameof(Temperate)); }

        [JsonProperty]
        public int? Weight { get => GetValue<int?>(nameof(Weight)); set => SetValue(value, nameof(Weight)); }

        /// <summary>
        /// Text properties read through GetString, while numeric and date properties use GetValue
        /// with a nullable type; new text fields should follow the GetString pattern to match the
        /// rest.
        /// </summary>
        [JsonProperty]
        public string MuRu { get => GetString(nameof(MuRu)); set => SetValue(value, nameof(MuRu)); }

        [JsonProperty]
        public string NaiFen { get => GetString(nameof(NaiFen)); set => SetValue(value, nameof(NaiFen)); }

        [JsonProperty]
        public string HunHe { get => GetString(nameof(HunHe)); set => SetValue(value, nameof(HunHe)); }

        [JsonProperty]
        public string SugarWater { get => GetString(nameof(SugarWater)); set => SetValue(value, nameof(SugarWater)); }

        [JsonProperty]
        public string OtherIntake { get => GetString(nameof(OtherIntake)); set => SetValue(value, nameof(OtherIntake)); }

        [JsonProperty]
        public string PiFu { get => GetString(nameof(PiFu)); set => SetValue(value, nameof(PiFu)); }

        [JsonProperty]
        public string Eye { get => GetString(nameof(Eye)); set => SetValue(value, nameof(Eye)); }

        [JsonProperty]
        public string Mouth { get => GetString(nameof(Mouth)); set => SetValue(value, nameof(Mouth)); }

        [JsonProperty]
        public string QiDai { get => GetString(nameof(QiDai)); set => SetValue(value, nameof(QiDai)); }

        [JsonProperty]
        public string Feces { get => GetString(nameof(Feces)); set => SetValue(value, nameof(Feces)); }

        [JsonProperty]
        public string FecesColor { get => GetString(nameof(FecesColor)); set => SetValue(value, nameof(FecesColor)); }

        [JsonProperty]
        public string Urine { get => GetString(nameof(Urine)); set => SetValue(value, nameof(Urine)); }

        [JsonProperty]
        public string Vomit { get => GetString(nameof(Vomit)); set => SetValue(value, nameof(Vomit)); }

        [JsonProperty]
        public string Ivs { get => GetString(nameof(Ivs)); set => SetValue(value, nameof(Ivs)); }

        [JsonProperty]
        public string Hb { get => GetString(nameof(Hb)); set => SetValue(value, nameof(Hb)); }

        [JsonProperty]
        public string FecesStatus { get => GetString(nameof(FecesStatus)); set => SetValue(value, nameof(FecesStatus)); }

        [JsonProperty]
        public int? Indays { get => GetValue<int?>(nameof(Indays)); set => SetValue(value, nameof(Indays)); }

        [JsonProperty]
        public string Remark { get => GetString(nameof(Remark)); set => SetValue(value, nameof(Remark)); }

        /// <summary>
        /// Uses the same converter as NursingDate, so both dates on the record share one JSON date
        /// format.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OpDate { get => GetValue<DateTime?>(nameof(OpDate)); set => SetValue(value, nameof(OpDate)); }

        [JsonProperty]
        public long? OpUserId { get => GetValue<long?>(nameof(OpUserId)); set => SetValue(value, nameof(OpUserId)); }

        [JsonProperty]
        public string OpUserName { get => GetString(nameof(OpUserName)); set => SetValue(value, nameof(OpUserName)); }

        [JsonProperty]
        public string HospCode { get => GetString(nameof(HospCode)); set => SetValue(value, nameof(HospCode)); }

        [JsonProperty]
        public string EventContent { get => GetString(nameof(EventContent)); set => SetValue(value, nameof(EventContent)); }

        [JsonProperty]
        public string TestStatus { get => GetString(nameof(TestStatus)); set => SetValue(value, nameof(TestStatus)); }

        [JsonProperty]
        public string Br { get => GetString(nameof(Br)); set => SetValue(value, nameof(Br)); }

        /// <summary>
        /// Pulse is stored as an int?, while Br above is a string, so the two serialize as
        /// different JSON types even though they sit side by side.
        /// </summary>
        [JsonProperty]
        public int? Pulse { get => GetValue<int?>(nameof(Pulse)); set => SetValue(value, nameof(Pulse)); }

        /// <summary>
        /// P0 through P7 are eight string slots built on one pattern; another slot needs only a
        /// property of the same shape, because its key comes from nameof.
        /// </summary>
        [JsonProperty]
        public string P0 { get => GetString(nameof(P0)); set => SetValue(value, nameof(P0)); }

        [JsonProperty]
        public string P1 { get => GetString(nameof(P1)); set => SetValue(value, nameof(P1)); }

        [JsonProperty]
        public string P2 { get => GetString(nameof(P2)); set => SetValue(value, nameof(P2)); }

        [JsonProperty]
        public string P3 { get => GetString(nameof(P3)); set => SetValue(value, nameof(P3)); }

        [JsonProperty]
        public string P4 { get => GetString(nameof(P4)); set => SetValue(value, nameof(P4)); }

        [JsonProperty]
        public string P5 { get => GetString(nameof(P5)); set => SetValue(value, nameof(P5)); }

        [JsonProperty]
        public string P6 { get => GetString(nameof(P6)); set => SetValue(value, nameof(P6)); }

        [JsonProperty]
        public string P7 { get => GetString(nameof(P7)); set => SetValue(value, nameof(P7)); }
        /// <summary>
        /// Json.NET can build the record through this public parameterless constructor and then
        /// fill it by calling each property setter.
        /// </summary>
        public BabyTemperatureSheet() {
        }
    }
}
