/*
 * Holds the header of a transfer document in the same keyed property bag style: each property
 * reads and writes through the inherited DictionaryModel accessors under its own name. Identifiers
 * and codes are strings, the totals are decimal? or long?, Type is int?, and both dates use
 * JavaDateTimeConvert for JSON. The totals are stored values and are not computed from any line
 * items in this class.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 转移-药品表
    /// </summary>
    public class YkTransferRec : DictionaryModel
    {
        /// <summary>
        /// 转移单ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // Id is a string, the same type as YkTransferDetail.TransferId, so the two can be
            // compared directly without conversion.
            get { return GetString(nameof(Id)); }
            set { SetValue(value, nameof(Id)); }
        }
        /// <summary>
        /// 转移日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OperateDate
        {
            // OperateDate and RecDate are stored under separate keys, so setting one leaves the
            // other unchanged.
            get { return (DateTime?)GetValue(nameof(OperateDate)); }
            set { SetValue(value, nameof(OperateDate)); }
        }

        /// <summary>
        /// 转移方式 字典
        /// </summary>
        [JsonProperty]
        public string AllocateWay
        {
            get { return GetString(nameof(AllocateWay)); }
            set { SetValue(value, nameof(AllocateWay)); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString(nameof(Remark)); }
            set { SetValue(value, nameof(Remark)); }
        }
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty]
        public string Status
        {
            // The setter stores whatever string it is given, and no check against allowed status
            // values is made in this class.
            get { return GetString(nameof(Status)); }
            set { SetValue(value, nameof(Status)); }
        }
        /// <summary>
        /// 制单人
        /// </summary>
        [JsonProperty]
        public string AuthorId
        {
            get { return GetString(nameof(AuthorId)); }
            set { SetValue(value, nameof(AuthorId)); }
        }
        /// <summary>
        /// 审核人
        /// </summary>
        [JsonProperty]
        public string AuditorId
        {
            get { return GetString(nameof(AuditorId)); }
            set { SetValue(value, nameof(AuditorId)); }
        }
        /// <summary>
        /// 转入药库编码
        /// </summary>
        [JsonProperty]
        public string ToPharmacyId
        {
            get { return GetString(nameof(ToPharmacyId)); }
            set { SetValue(value, nameof(ToPharmacyId)); }
        }
        /// <summary>
        /// 转出药剂科药品库存ID
        /// </summary>
        [JsonProperty]
        public string FromDrugStockId
        {
            // Stored as a string, unlike the long? DrugStockId on the detail lines, so a numeric
            // id must be converted before it is assigned here.
            get { return GetString(nameof(FromDrugStockId)); }
            set { SetValue(value, nameof(FromDrugStockId)); }
        }
        /// <summary>
        /// 生产厂家
        /// </summary>
        [JsonProperty]
        public string Manufacturer
        {
            get { return GetString(nameof(Manufacturer)); }
            set { SetValue(value, nameof(Manufacturer)); }
        }
        /// <summary>
        /// 成本总额
        /// </summary>
        [JsonProperty]
        public decimal? CostTotal
        {
            // Stored as given; nothing here sums the lines' cost or retail values, so callers must
            // keep CostTotal and RetailTotal in step with the lines.
            get { return (decimal?)GetValue(nameof(CostTotal)); }
            set { SetValue(value, nameof(CostTotal)); }
        }
        /// <summary>
        /// 零售总额
        /// </summary>
        [JsonProperty]
        public decimal? RetailTotal
        {
            get { return (decimal?)GetValue(nameof(RetailTotal)); }
            set { SetValue(value, nameof(RetailTotal)); }
        }
        [JsonProperty]
        public long? StoreOutTotal
        {
            // The long? cast requires a boxed long or null under this key.
            get { return (long?)GetValue(nameof(StoreOutTotal)); }
            set { SetValue(value, nameof(StoreOutTotal)); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(nameof(HospitalCode)); }
            set { SetValue(value, nameof(HospitalCode)); }
        }
        /// <summary>
        /// 转移单类型
        /// </summary>
        [JsonProperty]
        public int? Type
        {
            // Type is read with an int? cast, so the stored value must be a boxed int; a long
            // stored under this key would throw, unlike the long? properties above.
            get { return (int?)GetValue(nameof(Type)); }
            set { SetValue(value, nameof(Type)); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            // Uses the same converter as OperateDate, so both dates go through identical JSON
            // handling.
            get { return (DateTime?)GetValue(nameof(RecDate)); }
            set { SetValue(value, nameof(RecDate)); }
        }
    }
}
