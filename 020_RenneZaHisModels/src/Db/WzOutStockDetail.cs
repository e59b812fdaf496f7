/*
 * Holds one record as a DictionaryModel: each typed property reads and writes a single entry whose
 * key is the string that EncodedStrings.Get returns for a fixed number, so the class declares no
 * backing fields of its own. Non-nullable properties read through GetString, GetInt, GetDecimal or
 * GetLong, and nullable ones read through GetValue followed by a cast. Every setter passes its
 * value to SetValue under the same number its getter reads. Every property is marked JsonProperty
 * for Newtonsoft.Json, and the two date properties are also serialized through
 * JavaDateTimeConvert.
 */
using System;
using RenneZa.Common.Model; 
using Newtonsoft.Json;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// A property keeps its value across a set and a later get only because both accessors pass the
    /// same key number. If one of the two numbers is changed, the getter reads a different entry
    /// from the one the setter wrote.
    /// </summary>
    public class WzOutStockDetail : DictionaryModel
    { 
        [JsonProperty]
        public string OutStockId
        {
            get => GetString(EncodedStrings.Get(49988));
            set => SetValue(value, EncodedStrings.Get(49988));
        }
        [JsonProperty]
        public string ItemCode
        {
            get => GetString(EncodedStrings.Get(6486));
            set => SetValue(value, EncodedStrings.Get(6486));
        }
        [JsonProperty]
        public int Quantity
        {
            get => GetInt(EncodedStrings.Get(6544));
            set => SetValue(value, EncodedStrings.Get(6544));
        }
        [JsonProperty]
        public decimal Money
        {
            get => GetDecimal(EncodedStrings.Get(2270));
            set => SetValue(value, EncodedStrings.Get(2270));
        }
        [JsonProperty]
        public string ProduceBatchNo
        {
            get => GetString(EncodedStrings.Get(494));
            set => SetValue(value, EncodedStrings.Get(494));
        }
        [JsonProperty]
        public string ItemRemark
        {
            get => GetString(EncodedStrings.Get(48866));
            set => SetValue(value, EncodedStrings.Get(48866));
        }
        [JsonProperty]
        public decimal UnitPrice
        {
            get => GetDecimal(EncodedStrings.Get(29714));
            set => SetValue(value, EncodedStrings.Get(29714));
        }
        [JsonProperty]
        public int? RowNo
        {
            // The stored object is cast to int?, which gives null when the entry holds null. The
            // cast unboxes only a boxed int, so a boxed long or decimal stored under this key
            // raises InvalidCastException.
            get => (int?) GetValue(EncodedStrings.Get(49462));
            set => SetValue(value, EncodedStrings.Get(49462));
        }
        [JsonProperty]
        public decimal CostPrice
        {
            get => GetDecimal(EncodedStrings.Get(50012));
            set => SetValue(value, EncodedStrings.Get(50012));
        }
        [JsonProperty]
        public decimal? RetailPrice
        {
            // An unset retail price can come back as null here. UnitPrice and CostPrice are read
            // through GetDecimal and are typed decimal, so they always yield a number or throw.
            get => (decimal?) GetValue(EncodedStrings.Get(30054));
            set => SetValue(value, EncodedStrings.Get(30054));
        }
        [JsonProperty]
        public long DrugStockId
        {
            get => GetLong(EncodedStrings.Get(32258));
            set => SetValue(value, EncodedStrings.Get(32258));
        }
        [JsonProperty]
        public string DrugUnit
        {
            get => GetString(EncodedStrings.Get(49476));
            set => SetValue(value, EncodedStrings.Get(49476));
        }
        [JsonProperty]
        public int StockAllowance
        {
            get => GetInt(EncodedStrings.Get(50034));
            set => SetValue(value, EncodedStrings.Get(50034));
        }
        [JsonProperty]
        public string ProduceUnit
        {
            get => GetString(EncodedStrings.Get(310));
            set => SetValue(value, EncodedStrings.Get(310));
        }
        [JsonProperty]
        public string UnitCode
        {
            get => GetString(EncodedStrings.Get(21000));
            set => SetValue(value, EncodedStrings.Get(21000));
        }
        /// <summary>
        /// JavaDateTimeConvert replaces Newtonsoft's default date handling for this property only.
        /// The value in the dictionary is still a DateTime? that is read back by cast.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ExpiryDate
        {
            get => (DateTime?) GetValue(EncodedStrings.Get(48676));
            set => SetValue(value, EncodedStrings.Get(48676));
        }
        /// <summary>
        /// Key 4414 is the same number that WzOutStockRec uses for its own HospitalCode property.
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get => GetString(EncodedStrings.Get(4414));
            set => SetValue(value, EncodedStrings.Get(4414));
        }
        [JsonProperty]
        public decimal? RetailMoney
        {
            get => (decimal?) GetValue(EncodedStrings.Get(49496));
            // Like RetailPrice, this nullable decimal is cast from GetValue, so only null or a
            // boxed decimal under this key reads back without an exception.
            set => SetValue(value, EncodedStrings.Get(49496));
        }
        [JsonProperty]
        public string OriginPlace
        {
            get => GetString(EncodedStrings.Get(336));
            set => SetValue(value, EncodedStrings.Get(336));
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ProduceDate
        {
            // This date is stored and read exactly like ExpiryDate: it is nullable, cast from
            // GetValue, and converted by JavaDateTimeConvert when serialized.
            get => (DateTime?) GetValue(EncodedStrings.Get(6902));
            set => SetValue(value, EncodedStrings.Get(6902));
        }
        /// <summary>
        /// Id here is a long read with GetLong under key 6456. WzOutStockRec reads that same key
        /// number as a string with GetString, so the two classes expect different value types under
        /// it.
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get => GetLong(EncodedStrings.Get(6456));
            set => SetValue(value, EncodedStrings.Get(6456));
        } 
 
    } 
} 
