/*
 * Holds one sampling record as a dictionary-backed model. Each property reads and writes the
 * DictionaryModel entry keyed by the property's own name, through the base class's typed getters
 * and SetValue. Json.NET serializes every property because each carries JsonProperty, and all four
 * date properties are converted with JavaDateTimeConvert. The key strings must match between
 * getter and setter, because a mismatch would read one entry while writing another.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class YfSamplingData : DictionaryModel
    {
        [JsonProperty]
        public long SampleId
        {
            get { return GetLong("SampleId"); }
            set { SetValue(value, "SampleId"); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        [JsonProperty]
        public int BussType
        {
            get { return GetInt("BussType"); }
            set { SetValue(value, "BussType"); }
        }

        [JsonProperty]
        public long PharmacyId
        {
            get { return GetLong("PharmacyId"); }
            set { SetValue(value, "PharmacyId"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime BeginDate
        {
            get { return GetDateTime("BeginDate"); }
            set { SetValue(value, "BeginDate"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime EndDate
        {
            get { return GetDateTime("EndDate"); }
            set { SetValue(value, "EndDate"); }
        }

        [JsonProperty]
        public int PrescriptionCount
        {
            get { return GetInt("PrescriptionCount"); }
            set { SetValue(value, "PrescriptionCount"); }
        }

        [JsonProperty]
        public string Sampler
        {
            get { return GetString("Sampler"); }
            set { SetValue(value, "Sampler"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime SampleTime
        {
            get { return GetDateTime("SampleTime"); }
            set { SetValue(value, "SampleTime"); }
        }

        [JsonProperty]
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime? CreateDate
        {
            // Unlike the other three dates, CreateDate is nullable. The raw stored object is cast
            // directly, so a null entry yields null, while a stored value that is not a boxed
            // DateTime makes the cast throw InvalidCastException.
            get { return (System.DateTime?)GetValue("CreateDate"); }
            set { SetValue(value, "CreateDate"); }
        }
    }
}
