/*
 * Holds one line of a stock-in record as named values kept in the DictionaryModel base class, with
 * typed properties over them for Newtonsoft.Json. Each getter reads the value stored under a
 * string key equal to the property's name and converts it to the property's type. Each setter
 * writes back through SetValue under that same key, so a value set through a property reads back
 * unchanged through it. The two date properties pass through JavaDateTimeConvert in JSON, and
 * every other property uses Json.NET's default handling.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// The class declares no fields of its own. All state lives in the base dictionary, so a value
    /// written there directly under a matching key, with exactly the same text and case, shows up
    /// through the property of that name.
    /// </summary>
    public class YkInStockDetail : DictionaryModel
    { 
        /// <summary>
        /// With no name argument, JsonProperty serializes each property under its own C# name.
        /// </summary>
        [JsonProperty]
        public string InStockId
        {
            // String properties read through GetString, while numeric and date properties take
            // GetValue's result and cast it to their nullable type.
            get { return (string)GetString("InStockId"); }
            set { base.SetValue(value, "InStockId"); }
        }
        [JsonProperty]
        public string ItemCode
        {
            get { return (string)GetString("ItemCode"); }
            set { base.SetValue(value, "ItemCode"); }
        }
        [JsonProperty]
        public long? Quantity
        {
            // The cast to long? unboxes the stored object, so the entry under this key must hold a
            // long or null. A boxed int or decimal here would make the getter throw
            // InvalidCastException rather than convert.
            get { return (long?)GetValue("Quantity"); }
            set { base.SetValue(value, "Quantity"); }
        }
        [JsonProperty]
        public decimal? Money
        {
            get { return (decimal?)GetValue("Money"); }
            set { base.SetValue(value, "Money"); }
        }
        [JsonProperty]
        public string ProduceBatchNo
        {
            get { return (string)GetString("ProduceBatchNo"); }
            set { base.SetValue(value, "ProduceBatchNo"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ExpiryDate
        {
            get { return (DateTime?)GetValue("ExpiryDate"); }
            set { base.SetValue(value, "ExpiryDate"); }
        }
        [JsonProperty]
        public string ItemRemark
        {
            get { return (string)GetString("ItemRemark"); }
            set { base.SetValue(value, "ItemRemark"); }
        }
        [JsonProperty]
        public decimal? UnitPrice
        {
            get { return (decimal?)GetValue("UnitPrice"); }
            set { base.SetValue(value, "UnitPrice"); }
        }
        [JsonProperty]
        public long? RowNo
        {
            get { return (long?)GetValue("RowNo"); }
            set { base.SetValue(value, "RowNo"); }
        }
        [JsonProperty]
        public decimal? RetailPrice
        {
            get { return (decimal?)GetValue("RetailPrice"); }
            set { base.SetValue(value, "RetailPrice"); }
        }
        [JsonProperty]
        public string ProduceUnit
        {
            get { return (string)GetString("ProduceUnit"); }
            set { base.SetValue(value, "ProduceUnit"); }
        }
        [JsonProperty]
        public string DrugUnit
        {
            get { return (string)GetString("DrugUnit"); }
            set { base.SetValue(value, "DrugUnit"); }
        }
        [JsonProperty]
        public decimal? RetailMoney
        {
            get { return (decimal?)GetValue("RetailMoney"); }
            set { base.SetValue(value, "RetailMoney"); }
        }
        [JsonProperty]
        public long? OriginalStockFlow
        {
            get { return (long?)GetValue("OriginalStockFlow"); }
            set { base.SetValue(value, "OriginalStockFlow"); }
        }
        [JsonProperty]
        public string UnitCode
        {
            get { return (string)GetString("UnitCode"); }
            set { base.SetValue(value, "UnitCode"); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return (string)GetString("HospitalCode"); }
            set { base.SetValue(value, "HospitalCode"); }
        }
        [JsonProperty]
        public string ApprovalNumber
        {
            get { return (string)GetString("ApprovalNumber"); }
            set { base.SetValue(value, "ApprovalNumber"); }
        }
        [JsonProperty]
        public string BarCodeNo
        {
            get { return (string)GetString("BarCodeNo"); }
            set { base.SetValue(value, "BarCodeNo"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ProduceDate
        {
            get { return (DateTime?)GetValue("ProduceDate"); }
            set { base.SetValue(value, "ProduceDate"); }
        }
        [JsonProperty]
        public string OriginPlace
        {
            get { return (string)GetString("OriginPlace"); }
            set { base.SetValue(value, "OriginPlace"); }
        }
        [JsonProperty]
        public int? MarkupRate
        {
            // MarkupRate is the only int? property in this class, unlike the long? counters. Its
            // entry must hold a boxed int or null for the cast to succeed.
            get { return (int?)GetValue("MarkupRate"); }
            set { base.SetValue(value, "MarkupRate"); }
        }
        [JsonProperty]
        public string ContainerNumber
        {
            get { return (string)GetString("ContainerNumber"); }
            set { base.SetValue(value, "ContainerNumber"); }
        }
        [JsonProperty]
        public long? InStockFlowId
        {
            get { return (long?)GetValue("InStockFlowId"); }
            set { base.SetValue(value, "InStockFlowId"); }
        }
    }
}
