/*
 * Holds one inventory-history stock row as typed properties over the keyed value store inherited
 * from DictionaryModel. Each setter writes its value under a fixed camelCase key, and the matching
 * getter reads it back from that same key. Those key strings are what tie a property to its stored
 * data.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class WzInventoryHistoryStockDet : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            get { return GetLong("id"); }
            set { SetValue(value, "id"); }
        }
        [JsonProperty]
        public long InventoryId
        {
            // The key string must match between getter and setter; changing it in only one of them
            // would make reads miss the values that writes stored.
            get { return GetLong("inventoryId"); }
            set { SetValue(value, "inventoryId"); }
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
        public DateTime RecDate
        {
            get { return GetDateTime("recDate"); }
            set { SetValue(value, "recDate"); }
        }
        [JsonProperty]
        public decimal StockQuantity
        {
            get { return GetDecimal("stockQuantity"); }
            set { SetValue(value, "stockQuantity"); }
        }
        [JsonProperty]
        public decimal? RetailPrice
        {
            // Reads the raw stored value and casts it to decimal? instead of using a typed getter.
            // The entry under this key must therefore be null or a decimal for the cast to
            // succeed; the setter keeps that true.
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
        public long DrugStockId
        {
            get { return GetLong("drugStockId"); }
            set { SetValue(value, "drugStockId"); }
        }
        [JsonProperty]
        public string ProduceUnit
        {
            get { return GetString("produceUnit"); }
            set { SetValue(value, "produceUnit"); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("hospitalCode"); }
            set { SetValue(value, "hospitalCode"); }
        }

    }
}
