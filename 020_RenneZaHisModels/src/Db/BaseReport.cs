/*
 * Describes a report record as keyed values in a DictionaryModel. Each property stores under its
 * own nameof key and is marked with JsonProperty for Newtonsoft serialization. Text fields use
 * GetString, while nullable numbers and dates cast the result of GetValue directly, so they are
 * null only when GetValue yields null. CreateTime and UpdateTime are serialized through
 * JavaDateTimeConvert instead of Newtonsoft's default date handling.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db{
    public class BaseReport:DictionaryModel
    {
        [JsonProperty]
        public long Id {
            get { return GetLong(nameof(Id)); }
            set { SetValue(value, nameof(Id)); }
        }
        
        [JsonProperty]
        public string Name {
            get { return GetString(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }
        
        [JsonProperty]
        public string ReportContent {
            get { return GetString(nameof(ReportContent)); }
            set { SetValue(value, nameof(ReportContent)); }
        }
        
        [JsonProperty]
        public string CreateUserId {
            get { return GetString(nameof(CreateUserId)); }
            set { SetValue(value, nameof(CreateUserId)); }
        }
        
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? CreateTime {
            // This is an explicit cast with no parsing of its own, so the value stored under this
            // key must already convert to DateTime?, and a date held as text would not be turned
            // into a DateTime here.
            get { return (DateTime?)GetValue(nameof(CreateTime)); }
            set { SetValue(value, nameof(CreateTime)); }
        }
        
        [JsonProperty]
        public string UseType {
            get { return GetString(nameof(UseType)); }
            set { SetValue(value, nameof(UseType)); }
        }
        
        [JsonProperty]
        public string Code {
            get { return GetString(nameof(Code)); }
            set { SetValue(value, nameof(Code)); }
        }
        
        [JsonProperty]
        public string Type {
            get { return GetString(nameof(Type)); }
            set { SetValue(value, nameof(Type)); }
        }
        
        [JsonProperty]
        public string Remark {
            get { return GetString(nameof(Remark)); }
            set { SetValue(value, nameof(Remark)); }
        }
        
        [JsonProperty]
        public long? IsEnable {
            // IsEnable is typed long? while Status below is int?, so any code filling these keys
            // must supply the matching numeric type for each getter's cast.
            get { return (long?)GetValue(nameof(IsEnable)); }
            set { SetValue(value, nameof(IsEnable)); }
        }
        
        [JsonProperty]
        public string Script {
            get { return GetString(nameof(Script)); }
            set { SetValue(value, nameof(Script)); }
        }
        
        [JsonProperty]
        public string QueryConf {
            get { return GetString(nameof(QueryConf)); }
            set { SetValue(value, nameof(QueryConf)); }
        }
        
        [JsonProperty]
        public int? Status {
            get { return (int?)GetValue(nameof(Status)); }
            set { SetValue(value, nameof(Status)); }
        }
        
        [JsonProperty]
        public long? UpdateUserId {
            // UpdateUserId is a long? whereas CreateUserId above is a string, so the two user id
            // fields cannot be compared or copied without conversion.
            get { return (long?)GetValue(nameof(UpdateUserId)); }
            set { SetValue(value, nameof(UpdateUserId)); }
        }
        
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UpdateTime {
            get { return (DateTime?)GetValue(nameof(UpdateTime)); }
            set { SetValue(value, nameof(UpdateTime)); }
        }
        
        [JsonProperty]
        public long? Pid {
            // Pid and ReferenceId are nullable longs, so null is a valid value for each.
            get { return (long?)GetValue(nameof(Pid)); }
            set { SetValue(value, nameof(Pid)); }
        }
        
        [JsonProperty]
        public long? ReferenceId {
            get { return (long?)GetValue(nameof(ReferenceId)); }
            set { SetValue(value, nameof(ReferenceId)); }
        }
    }
}
