/*
 * Holds one record as a dictionary-backed model. Each property reads and writes the
 * DictionaryModel entry keyed by the property's own name, using the base class's typed getters and
 * SetValue, so the getter and setter key strings must match. Every property carries JsonProperty
 * so Json.NET serializes it, and CreateDate is converted with JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class YfSameSpecDrug : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            get { return GetLong("Id"); }
            set { SetValue(value, "Id"); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        [JsonProperty]
        public string DrugCode
        {
            get { return GetString("DrugCode"); }
            set { SetValue(value, "DrugCode"); }
        }

        [JsonProperty]
        public string ItemCode
        {
            get { return GetString("ItemCode"); }
            set { SetValue(value, "ItemCode"); }
        }

        [JsonProperty]
        public int Status
        {
            get { return GetInt("Status"); }
            set { SetValue(value, "Status"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime CreateDate
        {
            get { return GetDateTime("CreateDate"); }
            set { SetValue(value, "CreateDate"); }
        }

        [JsonProperty]
        public long CreateUserId
        {
            get { return GetLong("CreateUserId"); }
            set { SetValue(value, "CreateUserId"); }
        }

        [JsonProperty]
        public long? StopUserId
        {
            // The stored object is unboxed directly rather than read through a typed getter, so a
            // null entry stays null. A stored value that is neither a boxed long nor null makes
            // this cast throw InvalidCastException.
            get { return (long?)GetValue("StopUserId"); }
            set { SetValue(value, "StopUserId"); }
        }
    }
}
