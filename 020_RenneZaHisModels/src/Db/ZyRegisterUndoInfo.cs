/*
 * Holds one record as a keyed model: each property reads and writes a value in the DictionaryModel
 * store under a string key equal to its own name, and the JsonProperty attributes mark every
 * property for Newtonsoft.Json serialization.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class ZyRegisterUndoInfo : DictionaryModel
    {
        [JsonProperty]
        public string RegisterId
        {
            get { return GetString("RegisterId"); }
            set { SetValue(value, "RegisterId"); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        [JsonProperty]
        public string PatientName
        {
            get { return GetString("PatientName"); }
            set { SetValue(value, "PatientName"); }
        }

        /// <summary>
        /// JSON handling of this timestamp goes through JavaDateTimeConvert, and unlike the
        /// nullable dates in the settlement models, the getter uses GetDateTime and returns a
        /// non-nullable DateTime.
        /// </summary>
        [JsonProperty]
         [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime TuiHaoTime
        {
            get { return GetDateTime("TuiHaoTime"); }
            set { SetValue(value, "TuiHaoTime"); }
        }

        [JsonProperty]
        public string Operator
        {
            get { return GetString("Operator"); }
            set { SetValue(value, "Operator"); }
        }
    }
}
