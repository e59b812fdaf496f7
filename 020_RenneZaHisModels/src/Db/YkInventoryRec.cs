/*
 * Holds the header of a stock count: its ID, name, stock save time, status, counting user, merge
 * batch number and hospital code. Values live in the DictionaryModel base and are reached through
 * its accessors. CreateTime is read and written in JSON through JavaDateTimeConvert. HeBingBatchNo
 * is long?, so the base store must hold a boxed long or null under it.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 类名：YkInventoryRec
    /// 描述：药库药房库存盘点记录表
    /// 创建时间：2020-10-19
    /// </summary>
    public class YkInventoryRec : DictionaryModel
    {
        /// <summary>
        /// 盘点ID
        /// </summary>
        [JsonProperty]
        public long Id { get { return GetLong(); } set { SetValue(value); } }

        /// <summary>
        /// 盘点名称
        /// </summary>
        [JsonProperty]
        public string InventoryName { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 库存数据保存时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateTime { get { return (DateTime?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 盘点状态
        /// </summary>
        [JsonProperty]
        public string Status { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 盘点人员ID
        /// </summary>
        [JsonProperty]
        public string CreateUserId { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 合并批号
        /// </summary>
        [JsonProperty]
        public long? HeBingBatchNo { get { return (long?)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// The constructor is empty, so a new record has no values beyond what DictionaryModel sets
        /// up, and Newtonsoft.Json can create it without arguments.
        /// </summary>
        public YkInventoryRec()
        {

        }
    }
}
