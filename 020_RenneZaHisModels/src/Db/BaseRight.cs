/*
 * Represents a right record as named values in a DictionaryModel, with every property using its
 * nameof as the storage key. In Newtonsoft serialization, CreateDate goes through
 * JavaDateTimeConvert and the two flags go through JavaBoolConvert.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db{
    public class BaseRight:DictionaryModel
    {
        [JsonProperty]
        public string RightId {
            get { return GetString(nameof(RightId)); }
            set { SetValue(value, nameof(RightId)); }
        }
        
        [JsonProperty]
        public string Name {
            get { return GetString(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }
        
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime CreateDate {
            // CreateDate is a non-nullable DateTime read with GetDateTime, unlike the DateTime?
            // fields of BaseReport, so it never reads as null.
            get { return GetDateTime(nameof(CreateDate)); }
            set { SetValue(value, nameof(CreateDate)); }
        }
        
        [JsonProperty]
        public string DescRipt {
            get { return GetString(nameof(DescRipt)); }
            set { SetValue(value, nameof(DescRipt)); }
        }
        
        [JsonProperty]
        public string RightKind {
            get { return GetString(nameof(RightKind)); }
            set { SetValue(value, nameof(RightKind)); }
        }
        
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsUse {
            // IsUse and IsShow are bool? casts of GetValue, so each can hold null as well as true
            // or false.
            get { return (bool?)GetValue(nameof(IsUse)); }
            set { SetValue(value, nameof(IsUse)); }
        }
        
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsShow {
            get { return (bool?)GetValue(nameof(IsShow)); }
            set { SetValue(value, nameof(IsShow)); }
        }
        
        [JsonProperty]
        public string PyCode {
            get { return GetString(nameof(PyCode)); }
            set { SetValue(value, nameof(PyCode)); }
        }
    }
}
