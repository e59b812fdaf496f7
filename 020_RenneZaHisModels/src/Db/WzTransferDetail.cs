/*
 * Represents one transfer detail row as a typed view over the keyed value store inherited from
 * DictionaryModel. Each getter reads the entry under an upper-case column key and each setter
 * writes back under that same key, so a property and its key must stay paired. Because
 * [JsonProperty] carries no name, Newtonsoft.Json uses the C# property name as the JSON field, so
 * renaming a property changes the JSON shape while the column key stays the same. The two date
 * properties are read and written through JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    public class WzTransferDetail : RenneZa.Common.Model.DictionaryModel
    {
        [JsonProperty]
        public string TransferId { get { return this.GetString("TRANSFER_ID"); } set { base.SetValue(value, "TRANSFER_ID"); } }

        [JsonProperty]
        public string ItemCode { get { return this.GetString("ITEM_CODE"); } set { base.SetValue(value, "ITEM_CODE"); } }

        [JsonProperty]
        public int Quantity { get { return this.GetInt("QUANTITY"); } set { base.SetValue(value, "QUANTITY"); } }

        [JsonProperty]
        public decimal Money { get { return this.GetDecimal("MONEY"); } set { base.SetValue(value, "MONEY"); } }

        [JsonProperty]
        public string ProduceBatchNo { get { return this.GetString("PRODUCE_BATCH_NO"); } set { base.SetValue(value, "PRODUCE_BATCH_NO"); } }

        [JsonProperty]
        public string ItemRemark { get { return this.GetString("ITEM_REMARK"); } set { base.SetValue(value, "ITEM_REMARK"); } }

        [JsonProperty]
        public decimal UnitPrice { get { return this.GetDecimal("UNIT_PRICE"); } set { base.SetValue(value, "UNIT_PRICE"); } }

        [JsonProperty]
        public int RowNo { get { return this.GetInt("ROW_NO"); } set { base.SetValue(value, "ROW_NO"); } }

        [JsonProperty]
        public decimal CostPrice { get { return this.GetDecimal("COST_PRICE"); } set { base.SetValue(value, "COST_PRICE"); } }

        [JsonProperty]
        public decimal RetailPrice { get { return this.GetDecimal("RETAIL_PRICE"); } set { base.SetValue(value, "RETAIL_PRICE"); } }

        [JsonProperty]
        public long DrugStockId { get { return this.GetLong("DRUG_STOCK_ID"); } set { base.SetValue(value, "DRUG_STOCK_ID"); } }

        [JsonProperty]
        public string DrugUnit { get { return this.GetString("DRUG_UNIT"); } set { base.SetValue(value, "DRUG_UNIT"); } }

        [JsonProperty]
        public int StockAllowance { get { return this.GetInt("STOCK_ALLOWANCE"); } set { base.SetValue(value, "STOCK_ALLOWANCE"); } }

        [JsonProperty]
        public string ProduceUnit { get { return this.GetString("PRODUCE_UNIT"); } set { base.SetValue(value, "PRODUCE_UNIT"); } }

        [JsonProperty]
        public string UnitCode { get { return this.GetString("UNIT_CODE"); } set { base.SetValue(value, "UNIT_CODE"); } }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime ExpiryDate { get { return this.GetDateTime("EXPIRY_DATE"); } set { base.SetValue(value, "EXPIRY_DATE"); } }

        [JsonProperty]
        public string HospitalCode { get { return this.GetString("HOSPITAL_CODE"); } set { base.SetValue(value, "HOSPITAL_CODE"); } }

        /// <summary>
        /// The getter unboxes whatever GetValue returns with a direct cast, so the stored entry
        /// must be null or a boxed long. A boxed int or decimal under PHARMACY_STOCK_FLOW would
        /// throw InvalidCastException rather than convert, and an unset entry comes back as null.
        /// </summary>
        [JsonProperty]
        public long? PharmacyStockFlow { get { return (long?)this.GetValue("PHARMACY_STOCK_FLOW"); } set { base.SetValue(value, "PHARMACY_STOCK_FLOW"); } }

        [JsonProperty]
        public string BarCodeNo { get { return this.GetString("BAR_CODE_NO"); } set { base.SetValue(value, "BAR_CODE_NO"); } }

        [JsonProperty]
        public string OriginPlace { get { return this.GetString("ORIGIN_PLACE"); } set { base.SetValue(value, "ORIGIN_PLACE"); } }

        [JsonProperty]
        public string ContainerNumber { get { return this.GetString("CONTAINER_NUMBER"); } set { base.SetValue(value, "CONTAINER_NUMBER"); } }

        /// <summary>
        /// Unlike ExpiryDate, which is non-nullable and read through GetDateTime, this direct cast
        /// keeps a missing produce date as null. The stored entry must be null or a boxed DateTime,
        /// or the cast throws InvalidCastException.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ProduceDate { get { return (DateTime?)this.GetValue("PRODUCE_DATE"); } set { base.SetValue(value, "PRODUCE_DATE"); } }

        [JsonProperty]
        public long FirstDrugStockId { get { return this.GetLong("FIRST_DRUG_STOCK_ID"); } set { base.SetValue(value, "FIRST_DRUG_STOCK_ID"); } }

        /// <summary>
        /// Id is a long here, while WzTransferRec.Id and WzTransferRec.FromDrugStockId are strings.
        /// Values moved between the two classes therefore need an explicit conversion.
        /// </summary>
        [JsonProperty]
        public long Id { get { return this.GetLong("ID"); } set { base.SetValue(value, "ID"); } }

    }

}
