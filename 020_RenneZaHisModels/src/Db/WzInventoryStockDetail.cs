/*
 * Holds one stock detail line with batch, expiry, quantity, price and cost fields, as typed
 * properties over DictionaryModel's keyed storage. Each setter writes under a camelCase key that
 * its getter reads back. Every property is marked for Newtonsoft serialization, and both date
 * properties pass through JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class WzInventoryStockDetail : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            get { return GetLong("id"); }
            set { SetValue(value, "id"); }
        }
        [JsonProperty]
        public string WzCode
        {
            get { return GetString("wzCode"); }
            set { SetValue(value, "wzCode"); }
        }
        [JsonProperty]
        public string StoreId
        {
            get { return GetString("storeId"); }
            set { SetValue(value, "storeId"); }
        }
        [JsonProperty]
        public string ProduceBatchNo
        {
            get { return GetString("produceBatchNo"); }
            set { SetValue(value, "produceBatchNo"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ExpiryDate
        {
            // ExpiryDate is nullable and read by casting the raw stored value, so an entry here
            // must be null or a DateTime. RecDate below uses the non-nullable GetDateTime instead.
            get { return (DateTime?)GetValue("expiryDate"); }
            set { SetValue(value, "expiryDate"); }
        }
        [JsonProperty]
        public decimal StockQuantity
        {
            get { return GetDecimal("stockQuantity"); }
            set { SetValue(value, "stockQuantity"); }
        }
        [JsonProperty]
        public decimal StockTotal
        {
            get { return GetDecimal("stockTotal"); }
            set { SetValue(value, "stockTotal"); }
        }
        [JsonProperty]
        public decimal? RetailPrice
        {
            // Like StockCost, RetailPrice can be null, so an unknown price stays distinct from a
            // zero price. The stored value must be null or a decimal for the cast to succeed.
            get { return (decimal?)GetValue("retailPrice"); }
            set { SetValue(value, "retailPrice"); }
        }
        [JsonProperty]
        public decimal? StockCost
        {
            get { return (decimal?)GetValue("stockCost"); }
            set { SetValue(value, "stockCost"); }
        }
        [JsonProperty]
        public string ProduceUnit
        {
            get { return GetString("produceUnit"); }
            set { SetValue(value, "produceUnit"); }
        }
        [JsonProperty]
        public long DrugStockId
        {
            get { return GetLong("drugStockId"); }
            set { SetValue(value, "drugStockId"); }
        }
        [JsonProperty]
        public string Supplier
        {
            get { return GetString("supplier"); }
            set { SetValue(value, "supplier"); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospitalCode"); }
            set { SetValue(value, "hospitalCode"); }
        }
        [JsonProperty]
        public long InventoryId
        {
            // InventoryId and DrugStockId are plain longs; this class does no lookup or check on
            // them.
            get { return GetLong("inventoryId"); }
            set { SetValue(value, "inventoryId"); }
        }
        [JsonProperty]
        public string OriginPlace
        {
            get { return GetString("originPlace"); }
            set { SetValue(value, "originPlace"); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecDate
        {
            get { return GetDateTime("recDate"); }
            set { SetValue(value, "recDate"); }
        }

    }
}
