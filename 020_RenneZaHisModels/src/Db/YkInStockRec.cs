/*
 * Holds the header of a stock-in record in the same keyed-value form as YkInStockDetail. Each
 * property reads and writes the DictionaryModel entry whose key equals its name, and nothing is
 * computed here. String properties return GetString's result directly, while numeric and date
 * properties cast GetValue's result to their nullable type. The three dates go through
 * JavaDateTimeConvert when serialized.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class YkInStockRec : DictionaryModel
    { 
        [JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { base.SetValue(value, "Id"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate
        {
            get { return (DateTime?)GetValue("OperateDate"); }
            set { base.SetValue(value, "OperateDate"); }
        }
        [JsonProperty]
        public string StoreInWay
        {
            get { return GetString("StoreInWay"); }
            set { base.SetValue(value, "StoreInWay"); }
        }
        [JsonProperty]
        public string Remark
        {
            get { return GetString("Remark"); }
            set { base.SetValue(value, "Remark"); }
        }
        [JsonProperty]
        public string Status
        {
            get { return GetString("Status"); }
            set { base.SetValue(value, "Status"); }
        }
        [JsonProperty]
        public string AuthorId
        {
            get { return GetString("AuthorId"); }
            set { base.SetValue(value, "AuthorId"); }
        }
        [JsonProperty]
        public string AuditorId
        {
            get { return GetString("AuditorId"); }
            set { base.SetValue(value, "AuditorId"); }
        }
        [JsonProperty]
        public long? StorePlaceId
        {
            // StorePlaceId is the only long? property here, so its entry must hold a boxed long or
            // null for the unboxing cast to work.
            get { return (long?)GetValue("StorePlaceId"); }
            set { base.SetValue(value, "StorePlaceId"); }
        }
        [JsonProperty]
        public string Manufacturer
        {
            get { return GetString("Manufacturer"); }
            set { base.SetValue(value, "Manufacturer"); }
        }
        [JsonProperty]
        public decimal? CostTotal
        {
            // CostTotal and RetailTotal are plain stored values. This class does not derive them
            // from any detail lines, so they hold only what a caller or deserialization put there.
            get { return (decimal?)GetValue("CostTotal"); }
            set { base.SetValue(value, "CostTotal"); }
        }
        [JsonProperty]
        public decimal? RetailTotal
        {
            get { return (decimal?)GetValue("RetailTotal"); }
            set { base.SetValue(value, "RetailTotal"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateTime
        {
            get { return (DateTime?)GetValue("CreateTime"); }
            set { base.SetValue(value, "CreateTime"); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { base.SetValue(value, "HospitalCode"); }
        }
        [JsonProperty]
        public string InvoiceNo
        {
            get { return GetString("InvoiceNo"); }
            set { base.SetValue(value, "InvoiceNo"); }
        }
        [JsonProperty]
        public string SuiHuoNo
        {
            get { return GetString("SuiHuoNo"); }
            set { base.SetValue(value, "SuiHuoNo"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            get { return (DateTime?)GetValue("RecDate"); }
            set { base.SetValue(value, "RecDate"); }
        }
    }
}
