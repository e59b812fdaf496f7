/*
 * Holds one row of a stock-detail view for a drug batch in a store: expiry, quantity and total,
 * retail price and cost, maker, supplier, origin, stock record ID, generation time and an optional
 * count ID. Like the other models, it keeps no fields; each property reads through a
 * DictionaryModel accessor and writes with SetValue. Non-nullable StockQuantity, DrugStockId and
 * GenerateTime use the typed helpers GetDecimal, GetLong and GetDateTime. The nullable figures
 * cast the raw object from GetValue, so a boxed double or int stored under StockTotal, RetailPrice
 * or StockCost would make the getter throw. Both date properties are serialized through
 * JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 类名：YkInventoryStockDetail
    /// 描述：药库药房库存详情显示表
    /// 创建时间：2020-10-19
    /// </summary>
    public class YkInventoryStockDetail : DictionaryModel
    {
        /// <summary>
        /// 药品编号
        /// </summary>
        [JsonProperty]
        public string DrugCode { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 库房ID
        /// </summary>
        [JsonProperty]
        public string StoreId { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 药品批号
        /// </summary>
        [JsonProperty]
        public string ProduceBatchNo { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 有效期至
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ExpiryDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 库存数量
        /// </summary>
        [JsonProperty]
        public decimal StockQuantity { get { return GetDecimal(); } set { SetValue(value); } }

        /// <summary>
        /// 库存总量
        /// </summary>
        [JsonProperty]
        public decimal? StockTotal { get { return (decimal?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 零售价
        /// </summary>
        [JsonProperty]
        public decimal? RetailPrice { get { return (decimal?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 库存成本
        /// </summary>
        [JsonProperty]
        public decimal? StockCost { get { return (decimal?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 生产厂家
        /// </summary>
        [JsonProperty]
        public string ProduceUnit { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 药品库存ID
        /// </summary>
        [JsonProperty]
        public long DrugStockId { get { return GetLong(); } set { SetValue(value); } }

        /// <summary>
        /// 供应商
        /// </summary>
        [JsonProperty]
        public string Supplier { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 生成时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime GenerateTime { get { return GetDateTime(); } set { SetValue(value); } }

        /// <summary>
        /// 盘点ID
        /// </summary>
        [JsonProperty]
        public long? InventoryId { get { return (long?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 产地
        /// </summary>
        [JsonProperty]
        public string OriginPlace { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// The empty parameterless constructor lets Newtonsoft.Json create a row before setting its
        /// marked properties.
        /// </summary>
        public YkInventoryStockDetail()
        {

        }
    }
}
