/*
 * Holds one drug batch's stock figures as saved for a stock count, keyed by count ID, store, drug
 * code, batch and stock record, with maker and hospital code. All properties are stored through
 * the inherited DictionaryModel accessors and exposed to Newtonsoft.Json. StockQuantity,
 * RetailPrice and StockCost are long? here, unlike the decimal? figures in YkInventoryStockDetail,
 * so copying between the two needs an explicit conversion. Any value placed in the base store by
 * other means must be a boxed long or null for the unboxing cast in these getters to work.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 类名：YkInventoryHistoryStockDet
    /// 描述：药库药房库存盘点保存数据明细
    /// 创建时间：2020-10-20
    /// </summary>
    public class YkInventoryHistoryStockDet : DictionaryModel
    {
        /// <summary>
        /// 盘点ID
        /// </summary>
        [JsonProperty]
        public long InventoryId { get { return GetLong(); } set { SetValue(value); } }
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
        /// 库存数量
        /// </summary>
        [JsonProperty]
        public long? StockQuantity { get { return (long?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 零售价
        /// </summary>
        [JsonProperty]
        public long? RetailPrice { get { return (long?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 库存成本
        /// </summary>
        [JsonProperty]
        public long? StockCost { get { return (long?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 药品库存ID
        /// </summary>
        [JsonProperty]
        public long? DrugStockId { get { return (long?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 药品生产厂家
        /// </summary>
        [JsonProperty]
        public string ProduceUnit { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// The parameterless constructor is empty; Newtonsoft.Json can use it when building
        /// instances and then fill the marked properties.
        /// </summary>
        public YkInventoryHistoryStockDet()
        {

        }
    }
}
