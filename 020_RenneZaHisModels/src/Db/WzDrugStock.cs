/*
 * Holds one drug stock record as typed properties over the key/value storage inherited from
 * DictionaryModel. Every getter reads through a base accessor (GetString, GetInt, GetDecimal,
 * GetLong, GetDateTime, GetBool or GetValue), and every setter hands its value to SetValue, so
 * this class keeps no fields of its own. Each property carries JsonProperty, so Json.NET reads and
 * writes it through the same accessors, and date and boolean properties name a custom converter.
 */
using System;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 库存药品表
    /// </summary>
    public class WzDrugStock : DictionaryModel
    {
        [JsonProperty]
        public string DrugCode { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public string StoreId { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public string ProduceBatchNo { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// Nullable dates unbox the stored object straight to DateTime?, so a null entry reads as
        /// null, while an entry stored as any other type throws InvalidCastException on read.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ExpiryDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// Non-nullable numbers such as this one use typed base getters rather than a direct cast.
        /// </summary>
        [JsonProperty]
        public int StockQuantity { get { return GetInt(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal StockTotal { get { return GetDecimal(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal RetailUnitPrice { get { return GetDecimal(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal StockCost { get { return GetDecimal(); } set { SetValue(value); } }
        /// <summary>
        /// Same unboxing rule: the stored object must be a boxed decimal or null. A value written
        /// through this setter is always decimal?, so it reads back without error.
        /// </summary>
        [JsonProperty]
        public decimal? MemberUnitPrice { get { return (decimal?)GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public string ProduceUnit { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public long DrugStockId { get { return GetLong(); } set { SetValue(value); } }
        [JsonProperty]
        public string StoreInId { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public string ItemRemark { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public string ManufacturerName { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public int FrozenQuantity { get { return GetInt(); } set { SetValue(value); } }
        [JsonProperty]
        public string HospitalCode { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public string ApprovalNumber { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public string BarCodeNo { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty]
        public string UpdateLog { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ProduceDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public string OriginPlace { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate { get { return GetDateTime(); } set { SetValue(value); } }
        [JsonProperty]
        public long? OriginDrugStockId { get { return (long?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// IsStop is a plain bool read by GetBool, while IsTrace below is nullable and unboxed
        /// directly. Both use JavaBoolConvert for their JSON form.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public Boolean IsStop { get { return GetBool(); } set { SetValue(value); } }
        [JsonProperty]
        public long? StopUserId { get { return (long?)GetValue(); } set { SetValue(value); } }
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? StopDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public string ContainerNumber { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]
        public Boolean? IsTrace { get { return (Boolean?)GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public long? FirstDrugStockId { get { return (long?)GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public decimal? FirstStockTotal { get { return (decimal?)GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public string ManufacturerCode { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// The cast needs a boxed int or null in storage. A boxed long, for example, would throw
        /// InvalidCastException here even though the number fits.
        /// </summary>
        [JsonProperty]
        public int? FirstStockQuantity { get { return (int?)GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public string HcId { get { return GetString(); } set { SetValue(value); } }
        [JsonProperty, JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? HcDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        [JsonProperty]
        public string HcUserId { get { return GetString(); } set { SetValue(value); } }
    }
}
