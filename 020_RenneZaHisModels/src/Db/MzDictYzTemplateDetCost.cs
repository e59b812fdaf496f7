/*
 * Describes one cost line of a medical order template: a charge item with its quantity, unit
 * price, packaging, pharmacy and prescription details, linked to its template through YzCode and
 * HospitalCode. The class declares no fields of its own. Every property reads and writes an entry
 * in the DictionaryModel base under a snake_case key, and each getter and its setter use the same
 * key string, so changing one string without the other splits the property across two entries.
 * Non-nullable members go through typed getters such as GetLong, GetInt and GetDecimal. Nullable
 * members cast the result of GetValue to the nullable type, so a missing value can come back as
 * null. JsonProperty on every member makes each one part of the Newtonsoft.Json output, and IsDb
 * and RecipeDate use custom converters for their wire format.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using System;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医嘱明细费用
    /// model
    /// </summary>
    public class MzDictYzTemplateDetCost : DictionaryModel
    {

        /// <summary>
        /// 主键
        /// </summary>
        [JsonProperty]

        public Int64 Id { get { return GetLong("id"); } set { SetValue(value, "id"); } }

        /// <summary>
        /// 医嘱模版编号
        /// </summary>
        [JsonProperty]

        public string YzCode { get { return GetString("yz_code"); } set { SetValue(value, "yz_code"); } }

        /// <summary>
        /// 医院编号
        /// </summary>
        [JsonProperty]

        public string HospitalCode { get { return GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }

        /// <summary>
        /// 1:药物 2材料 3服务
        /// </summary>
        [JsonProperty]

        public int FareType { get { return GetInt("fare_type"); } set { SetValue(value, "fare_type"); } }

        /// <summary>
        /// 收费项目代码
        /// </summary>
        [JsonProperty]

        public string ItemCode { get { return GetString("item_code"); } set { SetValue(value, "item_code"); } }

        /// <summary>
        /// 收费项目名称
        /// </summary>
        [JsonProperty]

        public string ItemName { get { return GetString("item_name"); } set { SetValue(value, "item_name"); } }

        /// <summary>
        /// 项目类目编号
        /// </summary>
        [JsonProperty]

        public long CostCategoryId { get { return GetLong("cost_category_id"); } set { SetValue(value, "cost_category_id"); } }

        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty]

        public decimal Quantity { get { return GetDecimal("quantity"); } set { SetValue(value, "quantity"); } }

        /// <summary>
        /// 价格（单价）
        /// </summary>
        [JsonProperty]

        public decimal Price { get { return GetDecimal("price"); } set { SetValue(value, "price"); } }

        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty]

        public string Spec { get { return GetString("spec"); } set { SetValue(value, "spec"); } }

        /// <summary>
        /// 剂型
        /// </summary>
        [JsonProperty]

        public string JiXing { get { return GetString("ji_xing"); } set { SetValue(value, "ji_xing"); } }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty]

        public string Unit { get { return GetString("unit"); } set { SetValue(value, "unit"); } }

        /// <summary>
        /// 计量系数
        /// </summary>
        [JsonProperty]

        public decimal? MeterFactor { get { return (decimal?)GetValue("meter_factor"); } set { SetValue(value, "meter_factor"); } }

        /// <summary>
        /// 门诊计量系数
        /// </summary>
        [JsonProperty]

        public decimal? MzMeterFactor { get { return (decimal?)GetValue("mz_meter_factor"); } set { SetValue(value, "mz_meter_factor"); } }

        /// <summary>
        /// 药房id
        /// </summary>
        [JsonProperty]

        public long? PharmacyId { get { return (Nullable<Int64>)GetValue("pharmacy_id"); } set { SetValue(value, "pharmacy_id"); } }

        /// <summary>
        /// 零售价
        /// </summary>
        [JsonProperty]

        public decimal? RetailPrice { get { return (decimal?)GetValue("retail_price"); } set { SetValue(value, "retail_price"); } }

        /// <summary>
        /// IsDb is the one property here with no descriptive summary, so its meaning rests only on
        /// the "is_db" entry it reads and writes. Unlike the nullable members, it is read through
        /// GetBool and typed as a plain bool. For JSON, JavaBoolConvert is used in place of
        /// Newtonsoft's default boolean handling, so the form this flag takes when serialized or
        /// parsed is whatever that converter produces and accepts.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsDb { get { return GetBool("is_db"); } set { SetValue(value, "is_db"); } }

        /// <summary>
        /// 虚拟药房
        /// </summary>
        [JsonProperty]

        public string DbNames { get { return GetString("db_names"); } set { SetValue(value, "db_names"); } }

        /// <summary>
        /// 处方号
        /// </summary>
        [JsonProperty]

        public string RecipeNo { get { return GetString("recipe_no"); } set { SetValue(value, "recipe_no"); } }

        /// <summary>
        /// 处方日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecipeDate { get { return (Nullable<DateTime>)GetValue("recipe_date"); } set { SetValue(value, "recipe_date"); } }

        /// <summary>
        /// 接收科室ID
        /// </summary>
        [JsonProperty]

        public long? ReceiveDeptId { get { return (Nullable<Int64>)GetValue("receive_dept_id"); } set { SetValue(value, "receive_dept_id"); } }

        /// <summary>
        /// 所属模板ID
        /// </summary>
        [JsonProperty]

        public long? ModelId { get { return (Nullable<Int64>)GetValue("model_id"); } set { SetValue(value, "model_id"); } }

        /// <summary>
        /// 流程编号
        /// </summary>
        [JsonProperty]

        public string FlowCode { get { return GetString("flow_code"); } set { SetValue(value, "flow_code"); } }

        /// <summary>
        /// 来源
        /// </summary>
        [JsonProperty]

        public string Source { get { return GetString("source"); } set { SetValue(value, "source"); } }

        /// <summary>
        /// 最小包装数量
        /// </summary>
        [JsonProperty]

        public decimal? MinPackageNum { get { return (decimal?)GetValue("min_package_num"); } set { SetValue(value, "min_package_num"); } }

        /// <summary>
        /// 最小包装数量单位
        /// </summary>
        [JsonProperty]

        public string MinPackageUnit { get { return GetString("min_package_unit"); } set { SetValue(value, "min_package_unit"); } }

        /// <summary>
        /// 自负比例
        /// </summary>
        [JsonProperty]

        public int? SelfFunded { get { return (Nullable<Int32>)GetValue("self_funded"); } set { SetValue(value, "self_funded"); } }


        /// <summary>
        /// constructor
        /// </summary>
        public MzDictYzTemplateDetCost() : base()
        {
        }
    }
}
