/*
 * Holds one export-job record whose properties keep no fields of their own; each reads and writes
 * through the inherited DictionaryModel accessors, and Newtonsoft.Json serializes every property
 * marked JsonProperty.
 */
using System;

namespace RenneZa.His.Models.Db
{
    public class GyHospitalExportJobModel : RenneZa.Common.Model.DictionaryModel
    {
        [Newtonsoft.Json.JsonProperty]
        public long Id {
            get { return GetLong(); }
            set { SetValue(value); }
        }
        [Newtonsoft.Json.JsonProperty]
        public string ModelName {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [Newtonsoft.Json.JsonProperty]
        public string TitleName {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [Newtonsoft.Json.JsonProperty]
        public string Field {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode {
            get { return GetString(); }
            set { SetValue(value); }
        }
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        public DateTime? CreateDate {
            // The cast succeeds only when the stored value is null or a boxed DateTime; any other
            // stored type throws InvalidCastException, while JSON reading and writing goes through
            // JavaDateTimeConvert.
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
    }
}
