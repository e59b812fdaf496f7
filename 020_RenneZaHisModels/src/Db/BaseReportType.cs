/*
 * Stores a report type's Code, Name and Remark as string entries in a DictionaryModel. Each entry
 * is kept under its own nameof key and is serialized by Newtonsoft through JsonProperty.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db{
    public class BaseReportType:DictionaryModel
    {
        [JsonProperty]
        public string Code {
            get { return GetString(nameof(Code)); }
            set { SetValue(value, nameof(Code)); }
        }
        
        [JsonProperty]
        public string Name {
            get { return GetString(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }
        
        [JsonProperty]
        public string Remark {
            get { return GetString(nameof(Remark)); }
            set { SetValue(value, nameof(Remark)); }
        }
    }
}
