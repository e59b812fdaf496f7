/*
 * Holds one line of a stock count: the count it belongs to, the store, drug, batch and stock
 * record, the surplus or shortage quantity, and upload state. No property keeps a field of its
 * own; each getter and setter goes through the inherited DictionaryModel accessors, and each
 * property is marked for Newtonsoft.Json. Nullable properties unbox the object returned by
 * GetValue, so the stored value must be null or boxed as exactly that type, or the cast throws
 * InvalidCastException. UploadDate passes through JavaDateTimeConvert when serialized.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 类名：YkInventoryDetail
    /// 描述：药库药房库存盘点明细表
    /// 创建时间：2020-10-19
    /// </summary>
    public class YkInventoryDetail : DictionaryModel
    {
        /// <summary>
        /// 盘点ID
        /// </summary>
        [JsonProperty]
        public long InventoryId { get { return GetLong(); } set { SetValue(value); } }

        /// <summary>
        /// 药库药房ID
        /// </summary>
        [JsonProperty]
        public string StoreId { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 药品编号
        /// </summary>
        [JsonProperty]
        public string DrugCode { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 药品批号
        /// </summary>
        [JsonProperty]
        public string ProduceBatchNo { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 盈亏数量
        /// </summary>
        [JsonProperty]
        public decimal? YingKuiQuantity { get { return (decimal?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 药品库存ID
        /// </summary>
        [JsonProperty]
        public long DrugStockId { get { return GetLong(); } set { SetValue(value); } }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 上传状态
        /// </summary>
        [JsonProperty]
        public int? UploadStatus { get { return (int?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 上传人员ID
        /// </summary>
        [JsonProperty]
        public long? UploadUserId { get { return (long?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 上传时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UploadDate { get { return (DateTime?)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// The parameterless constructor does nothing and leaves all values to the base class;
        /// Newtonsoft.Json can use it to build an instance and then set each marked property.
        /// </summary>
        public YkInventoryDetail()
        {

        }
    }
}
