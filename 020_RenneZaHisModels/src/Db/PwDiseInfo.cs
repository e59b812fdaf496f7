/*
 * Holds one diagnosis entry as a DictionaryModel, where each property is a typed view over a value
 * stored under a string key through GetString, GetInt, GetDateTime and SetValue. Each property
 * carries JsonProperty, so Newtonsoft.Json serializes it under the property name, while the
 * storage key is a separate literal in the accessors. Every getter and setter pair uses the same
 * key, and a change to one without the other would break reading values back.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class PwDiseInfo : DictionaryModel
    {
        [JsonProperty]
        public string RegisterId
        {
            // The storage key "RegisterID" differs in case from the property name, which becomes
            // the JSON name "RegisterId", so code that reads the dictionary directly must use this
            // spelling.
            get { return GetString("RegisterID"); }
            set { SetValue(value, "RegisterID"); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }
        [JsonProperty]
        public string DiagType
        {
            get { return GetString("DiagType"); }
            set { SetValue(value, "DiagType"); }
        }
        [JsonProperty]
        public string MaindiagFlag
        {
            get { return GetString("MaindiagFlag"); }
            set { SetValue(value, "MaindiagFlag"); }
        }
        [JsonProperty]
        public int DiagSrtNo
        {
            // Unlike the other properties, DiagSrtNo is read through GetInt, and the setter stores
            // an int under the same key.
            get { return GetInt("DiagSrtNo"); }
            set { SetValue(value, "DiagSrtNo"); }
        }
        [JsonProperty]
        public string DiagCode
        {
            get { return GetString("DiagCode"); }
            set { SetValue(value, "DiagCode"); }
        }
        [JsonProperty]
        public string DiagName
        {
            get { return GetString("DiagName"); }
            set { SetValue(value, "DiagName"); }
        }
        [JsonProperty]
        public string DiagDept
        {
            get { return GetString("DiagDept"); }
            set { SetValue(value, "DiagDept"); }
        }
        [JsonProperty]
        public string DiagDrNo
        {
            get { return GetString("DiagDrNo"); }
            set { SetValue(value, "DiagDrNo"); }
        }
        [JsonProperty]
        public string DiagDrName
        {
            get { return GetString("DiagDrName"); }
            set { SetValue(value, "DiagDrName"); }
        }
        /// <summary>
        /// DiagTime is converted to and from JSON by JavaDateTimeConvert instead of the default
        /// date handling, while the getter reads the stored value through GetDateTime.
        /// </summary>
        [JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime DiagTime
        {
            get { return GetDateTime("DiagTime"); }
            set { SetValue(value, "DiagTime"); }
        }
        [JsonProperty]
        public string TcmDiseCode
        {
            get { return GetString("TcmDiseCode"); }
            set { SetValue(value, "TcmDiseCode"); }
        }
        [JsonProperty]
        public string TcmDiseName
        {
            get { return GetString("TcmDiseName"); }
            set { SetValue(value, "TcmDiseName"); }
        }
        [JsonProperty]
        public string TcmsympCode
        {
            get { return GetString("TcmsympCode"); }
            set { SetValue(value, "TcmsympCode"); }
        }
        [JsonProperty]
        public string Tcmsymp
        {
            get { return GetString("Tcmsymp"); }
            set { SetValue(value, "Tcmsymp"); }
        }
    }
}
