/*
 * Exposes a drug stock record as typed properties over the key-value storage inherited from
 * DictionaryModel. Each getter reads the entry whose key is the property's own name, and each
 * setter writes to that same key through SetValue. Newtonsoft.Json serializes every property
 * marked JsonProperty, and date and boolean fields pass through the custom Java converters.
 * Non-nullable fields read through typed helpers such as GetString and GetLong, while nullable
 * fields cast the raw result of GetValue.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 药品库存
    /// </summary>
    public class YkDrugStock : DictionaryModel
    {
        /// <summary>
        /// The key string passed to GetString and SetValue must stay identical to the property
        /// name; renaming only the property still leaves the data under the old key.
        /// </summary>
        [JsonProperty]
        public string DrugCode
        {
            get { return GetString("DrugCode"); }
            set { SetValue(value, "DrugCode"); }
        }
        [JsonProperty]
        public string StoreId
        {
            get { return GetString("StoreId"); }
            set { SetValue(value, "StoreId"); }
        }
        [JsonProperty]
        public string ProduceBatchNo
        {
            get { return GetString("ProduceBatchNo"); }
            set { SetValue(value, "ProduceBatchNo"); }
        }
        /// <summary>
        /// JavaDateTimeConvert handles this value in JSON, so its wire format comes from that
        /// converter rather than from Newtonsoft's default date handling.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? ExpiryDate
        {
            // Unboxing to DateTime? works only when the stored entry is null or a boxed DateTime;
            // any other stored type, such as a date string, makes this cast throw
            // InvalidCastException.
            get { return (DateTime?)GetValue("ExpiryDate"); }
            set { SetValue(value, "ExpiryDate"); }
        }
        [JsonProperty]
        public decimal StockQuantity
        {
            get { return (decimal)GetDecimal("StockQuantity"); }
            set { SetValue(value, "StockQuantity"); }
        }
        [JsonProperty]
        public decimal? StockTotal
        {
            // The cast needs a boxed decimal or null: storing a boxed double such as 12.5 under
            // this key makes the unboxing throw, even though the number itself would fit.
            get { return (decimal?)GetValue("StockTotal"); }
            set { SetValue(value, "StockTotal"); }
        }
        [JsonProperty]
        public decimal? RetailUnitPrice
        {
            get { return (decimal?)GetValue("RetailUnitPrice"); }
            set { SetValue(value, "RetailUnitPrice"); }
        }
        [JsonProperty]
        public decimal? StockCost
        {
            get { return (decimal?)GetValue("StockCost"); }
            set { SetValue(value, "StockCost"); }
        }
        /// <summary>
        /// Unlike the decimal price fields beside it, this price is typed as a 64-bit integer.
        /// </summary>
        [JsonProperty]
        public Int64? MemberUnitPrice
        {
            // Only a boxed long or null unboxes here; a boxed int such as 100 throws
            // InvalidCastException, so any code that writes this key must pass a long.
            get { return (Int64?)GetValue("MemberUnitPrice"); }
            set { SetValue(value, "MemberUnitPrice"); }
        }
        [JsonProperty]
        public string ProduceUnit
        {
            get { return GetString("ProduceUnit"); }
            set { SetValue(value, "ProduceUnit"); }
        }
        [JsonProperty]
        public long DrugStockId
        {
            get { return (long)GetLong("DrugStockId"); }
            set { SetValue(value, "DrugStockId"); }
        }
        [JsonProperty]
        public string StoreInId
        {
            get { return GetString("StoreInId"); }
            set { SetValue(value, "StoreInId"); }
        }
        [JsonProperty]
        public string ItemRemark
        {
            get { return GetString("ItemRemark"); }
            set { SetValue(value, "ItemRemark"); }
        }
        [JsonProperty]
        public string Supplier
        {
            get { return GetString("Supplier"); }
            set { SetValue(value, "Supplier"); }
        }
        [JsonProperty]
        public decimal FrozenQuantity
        {
            get { return GetDecimal("FrozenQuantity"); }
            set { SetValue(value, "FrozenQuantity"); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }
        [JsonProperty]
        public string ApprovalNumber
        {
            get { return GetString("ApprovalNumber"); }
            set { SetValue(value, "ApprovalNumber"); }
        }
        [JsonProperty]
        public string BarCodeNo
        {
            get { return GetString("BarCodeNo"); }
            set { SetValue(value, "BarCodeNo"); }
        }
        [JsonProperty]
        public string UpdateLog
        {
            get { return GetString("UpdateLog"); }
            set { SetValue(value, "UpdateLog"); }
        }
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? ProduceDate
        {
            get { return (DateTime?)GetValue("ProduceDate"); }
            set { SetValue(value, "ProduceDate"); }
        }
        [JsonProperty]
        public string OriginPlace
        {
            get { return GetString("OriginPlace"); }
            set { SetValue(value, "OriginPlace"); }
        }
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? CreateDate
        {
            get { return (DateTime?)GetValue("CreateDate"); }
            set { SetValue(value, "CreateDate"); }
        }
        [JsonProperty]
        public long? OriginDrugStockId
        {
            // long and Int64 are the same type, so this cast matches the property type exactly,
            // and the same boxed-long rule applies as for MemberUnitPrice.
            get { return (Int64?)GetValue("OriginDrugStockId"); }
            set { SetValue(value, "OriginDrugStockId"); }
        }
        /// <summary>
        /// JavaBoolConvert handles this flag in JSON, so it is serialized through that converter
        /// rather than as a plain JSON boolean.
        /// </summary>
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsStop
        {
            // Null stays distinct from false here, because the getter returns the raw stored entry
            // instead of a defaulted bool.
            get { return (bool?)GetValue("IsStop"); }
            set { SetValue(value, "IsStop"); }
        }
        [JsonProperty]
        public long? StopUserId
        {
            get { return (Int64?)GetValue("StopUserId"); }
            set { SetValue(value, "StopUserId"); }
        }
        [JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? StopDate
        {
            get { return (DateTime?)GetValue("StopDate"); }
            set { SetValue(value, "StopDate"); }
        }
        [JsonProperty]
        public string ContainerNumber
        {
            get { return GetString("ContainerNumber"); }
            set { SetValue(value, "ContainerNumber"); }
        }
        [JsonProperty][JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsTrace
        {
            // As with IsStop, only a boxed bool or null can be unboxed; any other stored type,
            // such as an integer flag, throws on read.
            get { return (bool?)GetValue("IsTrace"); }
            set { SetValue(value, "IsTrace"); }
        }
        [JsonProperty]
        public long? InStockFlowId
        {
            get { return (Int64?)GetValue("InStockFlowId"); }
            set { SetValue(value, "InStockFlowId"); }
        }
    }
}
