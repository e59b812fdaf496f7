/*
 * Defines a record of patient, spouse, pregnancy, risk and delivery details for Json.NET
 * serialization. It keeps no fields of its own: each property reads and writes a named entry in
 * the inherited DictionaryModel store through GetString, GetDateTime and SetValue. The JSON layer
 * only ever sees the typed properties. Values set through the properties and values put into the
 * store under the same key are therefore the same data.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;

namespace RenneZa.His.Models.Db
{
   
    /// <summary>
    /// All values live in the base dictionary, keyed by a string that matches each property's name
    /// exactly. Renaming a property without changing its key string splits the JSON name from the
    /// stored entry.
    /// </summary>
    public class ThirdWomanChildDelivery : DictionaryModel
    {
        /// <summary>
        /// The [JsonProperty] on every member includes it in serialization. Its name in JSON stays
        /// the property name.
        /// </summary>
        [JsonProperty]
        public string Uuid { get => GetString("Uuid"); set => SetValue(value, "Uuid"); }
        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }
        [JsonProperty]
        public string PatientCode { get => GetString("PatientCode"); set => SetValue(value, "PatientCode"); }
        [JsonProperty]
        public string CreateUser { get => GetString("CreateUser"); set => SetValue(value, "CreateUser"); }
        /// <summary>
        /// Each DateTime property is converted to and from JSON by JavaDateTimeConvert, not
        /// Json.NET's default date handling. The getter's result for a key that was never set
        /// depends on GetDateTime in the base class, since DateTime here cannot be null.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime CreateDate
        {
            get { return GetDateTime("CreateDate"); }
            set
            {
                SetValue(value, "CreateDate");
            }
        }
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime EditDate
        {
            get { return GetDateTime("EditDate"); }
            set
            {
                SetValue(value, "EditDate");
            }
        }
        [JsonProperty]
        public string Name { get => GetString("Name"); set => SetValue(value, "Name"); }
        /// <summary>
        /// Birthday follows the same pattern as CreateDate: key "Birthday", read through
        /// GetDateTime and written with SetValue.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime Birthday
        {
            get { return GetDateTime("Birthday"); }
            set
            {
                SetValue(value, "Birthday");
            }
        }
        [JsonProperty]
        public string Nation { get => GetString("Nation"); set => SetValue(value, "Nation"); }
        /// <summary>
        /// Keys such as "NationAlity" are spelled exactly as the property name. Any other code that
        /// reads the store by key must use the same spelling.
        /// </summary>
        [JsonProperty]
        public string NationAlity { get => GetString("NationAlity"); set => SetValue(value, "NationAlity"); }
        [JsonProperty]
        public string IdType { get => GetString("IdType"); set => SetValue(value, "IdType"); }
        [JsonProperty]
        public string IdNo { get => GetString("IdNo"); set => SetValue(value, "IdNo"); }
        [JsonProperty]
        public string TelPhone { get => GetString("TelPhone"); set => SetValue(value, "TelPhone"); }
        [JsonProperty]
        public string HouseholdRegister { get => GetString("HouseholdRegister"); set => SetValue(value, "HouseholdRegister"); }
        [JsonProperty]
        public string HomeAddress { get => GetString("HomeAddress"); set => SetValue(value, "HomeAddress"); }
        /// <summary>
        /// The Husband-prefixed members repeat the patient identity fields under their own keys.
        /// They never share entries with Name, IdNo and the rest.
        /// </summary>
        [JsonProperty]
        public string HusbandName { get => GetString("HusbandName"); set => SetValue(value, "HusbandName"); }
        [JsonProperty]
        public string HusbandIdType { get => GetString("HusbandIdType"); set => SetValue(value, "HusbandIdType"); }
        [JsonProperty]
        public string HusbandIdNo { get => GetString("HusbandIdNo"); set => SetValue(value, "HusbandIdNo"); }
        [JsonProperty]
        public string HusbandTelPhone { get => GetString("HusbandTelPhone"); set => SetValue(value, "HusbandTelPhone"); }
        [JsonConverter(typeof(JavaDateTimeConvert)), JsonProperty]
        public DateTime HusbandBirthday
        {
            get { return GetDateTime("HusbandBirthday"); }
            set
            {
                SetValue(value, "HusbandBirthday");
            }
        }
        [JsonProperty]
        public string HusbandNation { get => GetString("HusbandNation"); set => SetValue(value, "HusbandNation"); }
        [JsonProperty]
        public string HusbandNationAlity { get => GetString("HusbandNationAlity"); set => SetValue(value, "HusbandNationAlity"); }
        /// <summary>
        /// The risk values are plain strings. This class applies no set of allowed values or check
        /// between them.
        /// </summary>
        [JsonProperty]
        public string RiskFlag { get => GetString("RiskFlag"); set => SetValue(value, "RiskFlag"); }
        [JsonProperty]
        public string RiskLevel { get => GetString("RiskLevel"); set => SetValue(value, "RiskLevel"); }
        [JsonProperty]
        public string RiskVioletFlag { get => GetString("RiskVioletFlag"); set => SetValue(value, "RiskVioletFlag"); }
        /// <summary>
        /// The counts and gestational week and day are stored as strings, so callers must parse
        /// them before doing arithmetic. An entry with no value is whatever GetString returns for
        /// that key.
        /// </summary>
        [JsonProperty]
        public string PregnancyCount { get => GetString("PregnancyCount"); set => SetValue(value, "PregnancyCount"); }
        [JsonProperty]
        public string BirthCount { get => GetString("BirthCount"); set => SetValue(value, "BirthCount"); }
        [JsonProperty]
        public string GestationalWeek { get => GetString("GestationalWeek"); set => SetValue(value, "GestationalWeek"); }
        [JsonProperty]
        public string GestationalDay { get => GetString("GestationalDay"); set => SetValue(value, "GestationalDay"); }
        /// <summary>
        /// The two attributes sit on separate lines here, but in C# this means the same as the
        /// combined form used on CreateDate.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime LastMenstruation
        {
            get { return GetDateTime("LastMenstruation"); }
            set
            {
                SetValue(value, "LastMenstruation");
            }
        }
        [JsonProperty]
        public string DeliveryPlaceType { get => GetString("DeliveryPlaceType"); set => SetValue(value, "DeliveryPlaceType"); }
        [JsonProperty]
        public string DeliveryMode { get => GetString("DeliveryMode"); set => SetValue(value, "DeliveryMode"); }
        /// <summary>
        /// DeliveryDate uses the same converter as the other dates, so every DateTime in this class
        /// goes through one format.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime DeliveryDate
        {
            get { return GetDateTime("DeliveryDate"); }
            set
            {
                SetValue(value, "DeliveryDate");
            }
        }
        [JsonProperty]
        public string AnalgesicFlag { get => GetString("AnalgesicFlag"); set => SetValue(value, "AnalgesicFlag"); }
        [JsonProperty]
        public string CriticalFlag { get => GetString("CriticalFlag"); set => SetValue(value, "CriticalFlag"); }
        [JsonProperty]
        public string DeliveryBabyCount { get => GetString("DeliveryBabyCount"); set => SetValue(value, "DeliveryBabyCount"); }
        [JsonProperty]
        public string InpatientMedicalNo { get => GetString("InpatientMedicalNo"); set => SetValue(value, "InpatientMedicalNo"); }
        [JsonProperty]
        public string Midwife { get => GetString("Midwife"); set => SetValue(value, "Midwife"); }
        /// <summary>
        /// RequestError is stored and serialized like any other string. Nothing in this class sets
        /// it by itself.
        /// </summary>
        [JsonProperty]
        public string RequestError { get => GetString("RequestError"); set => SetValue(value, "RequestError"); }
        /// <summary>
        /// The constructor adds nothing. The object starts with whatever store the base class sets
        /// up, and values appear only as properties are set or deserialized.
        /// </summary>
        public ThirdWomanChildDelivery()
        {

        }
    }
}
