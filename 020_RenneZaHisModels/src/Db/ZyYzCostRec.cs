/*
 * Holds one inpatient order fee record as a property bag. Each setter passes its value and a key
 * string equal to the property name to SetValue, inherited from DictionaryModel. Each getter reads
 * the same key back through a typed accessor (GetString, GetInt, GetLong or GetDecimal), or
 * through GetValue with a cast for the nullable members. [JsonProperty] exposes every property to
 * Newtonsoft.Json under its own name. IsSeries and CreateDate go through JavaBoolConvert and
 * JavaDateTimeConvert. The key literal and the property name are written separately, so changing
 * one without the other breaks the round trip.
 */
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using System;
using System.Text;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 住院医嘱费用记录
    /// </summary>
    public class ZyYzCostRec : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]

        public String HospitalCode { set { SetValue(value, "HospitalCode"); } get { return this.GetString("HospitalCode"); } }
        /// <summary>
        /// 挂号序号
        /// </summary>
        [JsonProperty]

        public String RegisterId { set { SetValue(value, "RegisterId"); } get { return this.GetString("RegisterId"); } }
        /// <summary>
        /// 病人住院号
        /// </summary>
        [JsonProperty]

        public int Virtue { set { SetValue(value, "Virtue"); } get { return this.GetInt("Virtue"); } }
        /// <summary>
        /// 医嘱序号
        /// </summary>
        [JsonProperty]

        public long YzNo { set { SetValue(value, "YzNo"); } get { return this.GetLong("YzNo"); } }
        /// <summary>
        /// 收费序号流水
        /// </summary>
        [JsonProperty]

        public long YzFareId { set { SetValue(value, "YzFareId"); } get { return this.GetLong("YzFareId"); } }
        /// <summary>
        /// 费用记录ID
        /// </summary>
        [JsonProperty]

        public long Id { set { SetValue(value, "Id"); } get { return this.GetLong("Id"); } }
        /// <summary>
        /// 费用类型：1收费处方中药2收费处方西药3收费费用4药房调价5药房摆药6药房退药7药房发药8药房退药拒绝9摆药室发药
        /// </summary>
        [JsonProperty]

        public int FareType { set { SetValue(value, "FareType"); } get { return this.GetInt("FareType"); } }
        /// <summary>
        /// 药品编码
        /// </summary>
        [JsonProperty]

        public String ItemCode { set { SetValue(value, "ItemCode"); } get { return this.GetString("ItemCode"); } }
        /// <summary>
        /// 记费类型 0未记费药品1未记费组合药品2已记费组合药品3已记费药品
        /// </summary>
        [JsonProperty]

        public int Flag { set { SetValue(value, "Flag"); } get { return this.GetInt("Flag"); } }
        /// <summary>
        /// 药品名称
        /// </summary>
        [JsonProperty]

        public String ItemName { set { SetValue(value, "ItemName"); } get { return this.GetString("ItemName"); } }
        /// <summary>
        /// 收费统计分类
        /// </summary>
        [JsonProperty]

        public long CostCategoryId { set { SetValue(value, "CostCategoryId"); } get { return this.GetLong("CostCategoryId"); } }
        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty]

        public decimal Quantity { set { SetValue(value, "Quantity"); } get { return this.GetDecimal("Quantity"); } }

        /// <summary>
        /// 药品单价
        /// </summary>
        [JsonProperty]

        public decimal Price { set { SetValue(value, "Price"); } get { return this.GetDecimal("Price"); } }
        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty]

        public String Spec { set { SetValue(value, "Spec"); } get { return this.GetString("Spec"); } }
        /// <summary>
        /// 剂型
        /// </summary>
        [JsonProperty]

        public String Jx { set { SetValue(value, "Jx"); } get { return this.GetString("Jx"); } }
        /// <summary>
        /// 计价单位
        /// </summary>
        [JsonProperty]

        public long UnitId { set { SetValue(value, "UnitId"); } get { return this.GetLong("UnitId"); } }
        /// <summary>
        /// 计价单位名称
        /// </summary>
        [JsonProperty]

        public String UnitName { set { SetValue(value, "UnitName"); } get { return this.GetString("UnitName"); } }
        /// <summary>
        /// 切换系数
        /// </summary>
        [JsonProperty]

        public decimal? DictMeterFactor { set { SetValue(value, "DictMeterFactor"); } get { return (decimal?)this.GetValue("DictMeterFactor"); } }
        /// <summary>
        /// 零售价
        /// </summary>
        [JsonProperty]

        public decimal RetailPrice { set { SetValue(value, "RetailPrice"); } get { return this.GetDecimal("RetailPrice"); } }
        /// <summary>
        /// 药品库房ID
        /// </summary>
        [JsonProperty]

        public String DbId { set { SetValue(value, "DbId"); } get { return this.GetString("DbId"); } }
        /// <summary>
        /// 药品库房名称
        /// </summary>
        [JsonProperty]

        public String DbNames { set { SetValue(value, "DbNames"); } get { return this.GetString("DbNames"); } }
        /// <summary>
        /// 领药科室ID
        /// </summary>
        [JsonProperty]

        public long ReceiveDeptId { set { SetValue(value, "ReceiveDeptId"); } get { return this.GetLong("ReceiveDeptId"); } }
        /// <summary>
        /// 价格唐数
        /// </summary>
        [JsonProperty]

        public int PriceTang { set { SetValue(value, "PriceTang"); } get { return this.GetInt("PriceTang"); } }
        /// <summary>
        /// 是否是组合部分数量变动的药品
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]

        public bool? IsSeries { set { SetValue(value, "IsSeries"); } get { return (bool?)this.GetValue("IsSeries"); } }
        /// <summary>
        /// 剩余数量
        /// </summary>
        [JsonProperty]

        public decimal? SurplusNum { set { SetValue(value, "SurplusNum"); } get { return (decimal?)this.GetValue("SurplusNum"); } }
        /// <summary>
        /// 最小计算单位
        /// </summary>
        [JsonProperty]

        public String MeasureUnit { set { SetValue(value, "MeasureUnit"); } get { return this.GetString("MeasureUnit"); } }
        /// <summary>
        /// 单次剂量
        /// </summary>
        [JsonProperty]

        public decimal? SingleNum { set { SetValue(value, "SingleNum"); } get { return (decimal?)this.GetValue("SingleNum"); } }
        /// <summary>
        /// 药品发药属性
        /// </summary>
        [JsonProperty]

        public String Farely { set { SetValue(value, "Farely"); } get { return this.GetString("Farely"); } }
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]

        public DateTime? CreateDate { set { SetValue(value, "CreateDate"); } get { return (DateTime?)this.GetValue("CreateDate"); } }
        /// <summary>
        /// 本品使用的特殊用法
        /// </summary>
        [JsonProperty]

        public String SpecialUsage { set { SetValue(value, "SpecialUsage"); } get { return this.GetString("SpecialUsage"); } }
        /// <summary>
        /// 物流记录id
        /// </summary>
        [JsonProperty]

        public Int64? OpenStockId { set { SetValue(value, "OpenStockId"); } get { return (Int64?)this.GetValue("OpenStockId"); } }

        /// <summary>
        /// Runs only the DictionaryModel base constructor, so a new record starts with no keys set,
        /// and what a getter returns before its setter has run is left to the base accessors.
        /// DictMeterFactor, IsSeries, SurplusNum, SingleNum, CreateDate and OpenStockId read
        /// through GetValue with a direct cast. Whatever is stored under those keys must therefore
        /// already be of the matching type, or null, for the getter to succeed.
        /// </summary>
        public ZyYzCostRec() : base()
        {
        }
    }
}
