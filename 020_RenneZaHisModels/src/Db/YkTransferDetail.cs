/*
 * Holds one line item of a transfer as a keyed property bag: each property reads and writes its
 * value through the inherited DictionaryModel accessors, using the property's own name as the key,
 * so the class declares no backing fields. String properties go through GetString, while numeric
 * and date properties go through GetValue followed by a nullable cast. Every property carries
 * JsonProperty, so Newtonsoft.Json includes it when serializing, and the two dates use
 * JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 转移详情
    /// </summary>
    public class YkTransferDetail : DictionaryModel
    {
        /// <summary>
        /// 转移ID
        /// </summary>
        [JsonProperty]
        public string TransferId
        {
            // The key comes from nameof, so renaming this property also changes the dictionary key
            // it reads and writes, and data stored under the old name would no longer be found by
            // it.
            get { return GetString(nameof(TransferId)); }
            set { SetValue(value, nameof(TransferId)); }
        }
        /// <summary>
        /// 药品代码
        /// </summary>
        [JsonProperty]
        public string ItemCode
        {
            get { return GetString(nameof(ItemCode)); }
            set { SetValue(value, nameof(ItemCode)); }
        }
        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty]
        public long? Quantity
        {
            // The cast to long? is an unboxing conversion, so the stored object must be null or a
            // boxed long; a boxed int or decimal stored under this key throws InvalidCastException
            // here.
            get { return (long?)GetValue(nameof(Quantity)); }
            set { SetValue(value, nameof(Quantity)); }
        }
        /// <summary>
        /// 零售金额
        /// </summary>
        [JsonProperty]
        public decimal? Money
        {
            // Same unboxing rule as Quantity but for decimal, so a value stored under this key as
            // a double or an int would fail this cast.
            get { return (decimal?)GetValue(nameof(Money)); }
            set { SetValue(value, nameof(Money)); }
        }
        /// <summary>
        /// JsonProperty is given no name, so the JSON member name is the C# property name unless a
        /// contract resolver or naming strategy changes it.
        /// </summary>
        [JsonProperty]
        public string ProduceBatchNo
        {
            get { return GetString(nameof(ProduceBatchNo)); }
            set { SetValue(value, nameof(ProduceBatchNo)); }
        }
        [JsonProperty]
        public string ItemRemark
        {
            get { return GetString(nameof(ItemRemark)); }
            set { SetValue(value, nameof(ItemRemark)); }
        }
        /// <summary>
        /// 成本单价
        /// </summary>
        [JsonProperty]
        public decimal? UnitPrice
        {
            get { return (decimal?)GetValue(nameof(UnitPrice)); }
            set { SetValue(value, nameof(UnitPrice)); }
        }
        [JsonProperty]
        public long? RowNo
        {
            get { return (long?)GetValue(nameof(RowNo)); }
            set { SetValue(value, nameof(RowNo)); }
        }
        /// <summary>
        /// 成本价
        /// </summary>
        [JsonProperty]
        public decimal? CostPrice
        {
            // CostPrice, UnitPrice, RetailPrice and Money each use their own key, so setting one
            // never changes another; nothing here keeps Money equal to Quantity times a price.
            get { return (decimal?)GetValue(nameof(CostPrice)); }
            set { SetValue(value, nameof(CostPrice)); }
        }
        /// <summary>
        /// 零售单价
        /// </summary>
        [JsonProperty]
        public decimal? RetailPrice
        {
            get { return (decimal?)GetValue(nameof(RetailPrice)); }
            set { SetValue(value, nameof(RetailPrice)); }
        }
        /// <summary>
        /// 药剂科药品库存ID
        /// </summary>
        [JsonProperty]
        public long? DrugStockId
        {
            // DrugStockId is a long? here, while YkTransferRec.FromDrugStockId is a string, so
            // comparing the two needs a conversion.
            get { return (long?)GetValue(nameof(DrugStockId)); }
            set { SetValue(value, nameof(DrugStockId)); }
        }
        /// <summary>
        /// 数量单位
        /// </summary>
        [JsonProperty]
        public string DrugUnit
        {
            get { return GetString(nameof(DrugUnit)); }
            set { SetValue(value, nameof(DrugUnit)); }
        }
        /// <summary>
        /// 指存数量
        /// </summary>
        [JsonProperty]
        public long? StockAllowance
        {
            // Read with the same long? unboxing rule as Quantity, so the stored value must be a
            // boxed long or null.
            get { return (long?)GetValue(nameof(StockAllowance)); }
            set { SetValue(value, nameof(StockAllowance)); }
        }
        [JsonProperty]
        public string ProduceUnit
        {
            get { return GetString(nameof(ProduceUnit)); }
            set { SetValue(value, nameof(ProduceUnit)); }
        }
        [JsonProperty]
        public string UnitCode
        {
            get { return GetString(nameof(UnitCode)); }
            set { SetValue(value, nameof(UnitCode)); }
        }
        /// <summary>
        /// JavaDateTimeConvert is used for this property in place of Newtonsoft's default date
        /// handling; the other properties keep the default handling.
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? ExpiryDate
        {
            // The cast requires a boxed DateTime or null, so a date kept under this key as a
            // string would throw InvalidCastException.
            get { return (DateTime?)GetValue(nameof(ExpiryDate)); }
            set { SetValue(value, nameof(ExpiryDate)); }
        }

        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(nameof(HospitalCode)); }
            set { SetValue(value, nameof(HospitalCode)); }
        }
        /// <summary>
        /// 门诊药房库存table的id
        /// </summary>
        [JsonProperty]
        public long? PharmacyStockFlow
        {
            // Typed long? like DrugStockId, so it follows the same unboxing rule when read.
            get { return (long?)GetValue(nameof(PharmacyStockFlow)); }
            set { SetValue(value, nameof(PharmacyStockFlow)); }
        }
        [JsonProperty]
        public string BarCodeNo
        {
            get { return GetString(nameof(BarCodeNo)); }
            set { SetValue(value, nameof(BarCodeNo)); }
        }
        /// <summary>
        /// 产地
        /// </summary>
        [JsonProperty]
        public string OriginPlace
        {
            get { return GetString(nameof(OriginPlace)); }
            set { SetValue(value, nameof(OriginPlace)); }
        }
        [JsonProperty]
        public string ContainerNumber
        {
            get { return GetString(nameof(ContainerNumber)); }
            set { SetValue(value, nameof(ContainerNumber)); }
        }
        /// <summary>
        /// The attributes are listed in the opposite order to ExpiryDate, which has no effect,
        /// since attribute order does not matter here.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ProduceDate
        {
            get { return (DateTime?)GetValue(nameof(ProduceDate)); }
            set { SetValue(value, nameof(ProduceDate)); }
        }
        /// <summary>
        /// 入库流水Id,撤销转出单据时用
        /// </summary>
        [JsonProperty]
        public long? InStockFlowId
        {
            // The nullable type lets a line be built and serialized without this id being set.
            get { return (long?)GetValue(nameof(InStockFlowId)); }
            set { SetValue(value, nameof(InStockFlowId)); }
        }
    }
}
