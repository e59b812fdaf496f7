/*
 * Holds one tracing code record as entries in the inherited DictionaryModel store, with each
 * property bound to one camelCase key through typed getters and SetValue. Its TableName constant
 * keeps the table name as a string alongside the record. Three date fields go through
 * JavaDateTimeConvert for JSON, and nullable fields unbox the stored object straight to their
 * type. DbTracingCode is the one property left without a JsonProperty attribute.
 */
using RenneZa.Common.Converter;
using Newtonsoft.Json;
using System;

namespace RenneZa.His.Models.Db
{
    public class YfZyTracingCode : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "YF_ZY_TracingCode";
        /// <summary>
        /// Id
        /// </summary>		
        [JsonProperty]
        public Int64 Id
        {
            get { return this.GetLong("id"); }
            set { this.SetValue(value, "id"); }
        }
        /// <summary>
        /// 医疗机构编码
        /// </summary>		
        [JsonProperty]
        public String HospitalCode
        {
            get { return this.GetString("hospitalCode"); }
            set { this.SetValue(value, "hospitalCode"); }
        }
        /// <summary>
        ///  标签类型（1:dyez.1:药剂科打印; 2:yjk药库;3:yf药房 
        /// </summary>		
        [JsonProperty]
        public Int32 TracingType
        {
            // A non-nullable Int32 read through GetInt, unlike State below, which can hold null.
            get { return this.GetInt("tracingType"); }
            set { this.SetValue(value, "tracingType"); }
        }
        /// <summary>
        /// 挂号id
        /// </summary>		
        [JsonProperty]
        public String RegisterId
        {
            get { return this.GetString("registerId"); }
            set { this.SetValue(value, "registerId"); }
        }
        /// <summary>
        /// 处方单号
        /// </summary>		
        [JsonProperty]
        public String PrescriptNo
        {
            get { return this.GetString("prescriptNo"); }
            set { this.SetValue(value, "prescriptNo"); }
        }
        /// <summary>
        /// 门慈ID
        /// </summary>		
        [JsonProperty]
        public Int64 MzId
        {
            // MzId and ZyId are both plain Int64 values read through GetLong, so neither property
            // can report null.
            get { return this.GetLong("mzId"); }
            set { this.SetValue(value, "mzId"); }
        }
        /// <summary>
        /// 住院ID
        /// </summary>		
        [JsonProperty]
        public Int64 ZyId
        {
            get { return this.GetLong("zyId"); }
            set { this.SetValue(value, "zyId"); }
        }
        /// <summary>
        /// 药品ID
        /// </summary>		
        [JsonProperty]
        public String ItemCode
        {
            get { return this.GetString("itemCode"); }
            set { this.SetValue(value, "itemCode"); }
        }
        /// <summary>
        /// 药品库存ID
        /// </summary>		
        [JsonProperty]
        public String DrugStockId
        {
            get { return this.GetString("drugStockId"); }
            set { this.SetValue(value, "drugStockId"); }
        }
        /// <summary>
        /// 药品数量
        /// </summary>		
        [JsonProperty]
        public Decimal Quantity
        {
            // Decimal keeps the quantity exact through GetDecimal, and this property applies no
            // rounding.
            get { return this.GetDecimal("quantity"); }
            set { this.SetValue(value, "quantity"); }
        }
        /// <summary>
        /// 单位
        /// </summary>		
        [JsonProperty]
        public String Unit
        {
            get { return this.GetString("unit"); }
            set { this.SetValue(value, "unit"); }
        }
        /// <summary>
        /// 追溯赋码码
        /// </summary>		
        [JsonProperty]
        public String TracingCode
        {
            get { return this.GetString("tracingCode"); }
            set { this.SetValue(value, "tracingCode"); }
        }
        /// <summary>
        ///         备用中间码
        /// </summary>		
        public String DbTracingCode
        {
            // It has no JsonProperty attribute, so it is not marked for JSON the way every other
            // property here is, even though it sits in the same dictionary under its own key.
            get { return this.GetString("dbTracingCode"); }
            set { this.SetValue(value, "dbTracingCode"); }
        }
        /// <summary>
        /// 赋码人
        /// </summary>		
        [JsonProperty]
        public String CreateUser
        {
            get { return this.GetString("createUser"); }
            set { this.SetValue(value, "createUser"); }
        }
        /// <summary>
        /// 赋码时间
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> CreateDate
        {
            // Attribute order has no effect here; the stored entry must be null or a boxed
            // DateTime, or the cast throws InvalidCastException.
            get { return (Nullable<DateTime>)this.GetValue("createDate"); }
            set { this.SetValue(value, "createDate"); }
        }
        /// <summary>
        /// 赋码状态（0：未赋码；1：赋码）
        /// </summary>		
        [JsonProperty]
        public Nullable<Int32> State
        {
            // Unboxed as Int32, so an entry written elsewhere as another numeric type throws;
            // values set through this property are stored as a boxed Int32 or null.
            get { return (Nullable<Int32>)this.GetValue("state"); }
            set { this.SetValue(value, "state"); }
        }
        /// <summary>
        /// 追回编码
        /// </summary>		
        [JsonProperty]
        public Nullable<Int64> BackCode
        {
            // Unboxed as Int64; unlike MzId and ZyId, this one may hold null.
            get { return (Nullable<Int64>)this.GetValue("backCode"); }
            set { this.SetValue(value, "backCode"); }
        }
        /// <summary>
        /// 上传时间
        /// </summary>		
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public Nullable<DateTime> UploadDate
        {
            get { return (Nullable<DateTime>)this.GetValue("uploadDate"); }
            set { this.SetValue(value, "uploadDate"); }
        }
        /// <summary>
        /// 上传人
        /// </summary>		
        [JsonProperty]
        public String UploadUser
        {
            get { return this.GetString("uploadUser"); }
            set { this.SetValue(value, "uploadUser"); }
        }

        public YfZyTracingCode() { }

    }
}
