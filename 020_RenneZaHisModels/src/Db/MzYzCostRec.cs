/*
 * Represents one outpatient order cost row as a typed view over the key-value store inherited from
 * DictionaryModel. Each property getter reads an entry by key, and each setter writes it back
 * through SetValue, so the class holds no fields of its own. Most keys are camelCase literals, but
 * Id and Source pass nameof, so their keys are "Id" and "Source", which differ in case from the
 * rest; renaming either property changes its stored key. Nullable properties cast the raw value
 * from GetValue, while non-nullable ones use typed getters such as GetLong or GetDecimal.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///     门诊医嘱费用表
    /// </summary>
    public class MzYzCostRec : DictionaryModel
    {
        /// <summary>
        /// 医院端记录id
        /// </summary>
        [JsonProperty]
        public long Id { get { return GetLong(nameof(Id)); } set { SetValue(value, nameof(Id)); } }

        /// <summary>
        ///     医嘱号
        /// </summary>
        [JsonProperty]
        public string YzCode { get { return GetString("yzCode"); } set { SetValue(value, "yzCode"); } }

        /// <summary>
        ///     医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return GetString("hospitalCode"); } set { SetValue(value, "hospitalCode"); } }

        /// <summary>
        ///     收费类别  I西药 II成药 III草药
        ///     lookup=[{\"value'\":1,\"text\":\"西药/材 \"},{\"value\":2,\"text\":\"中成药/中药饮片 \"},{\"value\":3,\"text\":\"中草药 \"}]
        /// </summary>
        [JsonProperty]
        public int FareType { get { return GetInt("fareType"); } set { SetValue(value, "fareType"); } }

        /// <summary>
        ///     项目编码
        /// </summary>
        [JsonProperty]
        public string ItemCode { get { return GetString("itemCode"); } set { SetValue(value, "itemCode"); } }

        /// <summary>
        ///     项目名称
        /// </summary>
        [JsonProperty]
        public string ItemName { get { return GetString("itemName"); } set { SetValue(value, "itemName"); } }

        /// <summary>
        ///     费用种类ID
        /// </summary>
        [JsonProperty]
        public long CostCategoryId { get { return GetLong("costCategoryId"); } set { SetValue(value, "costCategoryId"); } }

        /// <summary>
        ///     数量
        /// </summary>
        [JsonProperty]
        public decimal Quantity { get { return GetDecimal("quantity"); } set { SetValue(value, "quantity"); } }

        /// <summary>
        ///     单价
        /// </summary>
        [JsonProperty]
        public decimal Price { get { return GetDecimal("price"); } set { SetValue(value, "price"); } }

        /// <summary>
        ///     规格
        /// </summary>
        [JsonProperty]
        public string Spec { get { return GetString("spec"); } set { SetValue(value, "spec"); } }

        /// <summary>
        ///     剂型
        /// </summary>
        [JsonProperty]
        public string JiXing { get { return GetString("jiXing"); } set { SetValue(value, "jiXing"); } }

        /// <summary>
        ///     单位
        /// </summary>
        [JsonProperty]
        public string Unit { get { return GetString("unit"); } set { SetValue(value, "unit"); } }

        /// <summary>
        ///     计量系数
        /// </summary>
        [JsonProperty]
        public decimal? MeterFactor { get { return (decimal?)GetValue("meterFactor"); } set { SetValue(value, "meterFactor"); } }

        /// <summary>
        ///     门诊计量系数
        /// </summary>
        [JsonProperty]
        public decimal? MzMeterFactor { get { return (decimal?)GetValue("mzMeterFactor"); } set { SetValue(value, "mzMeterFactor"); } }

        /// <summary>
        ///     药机ID
        /// </summary>
        [JsonProperty]
        public long? PharmacyId { get { return (long?)GetValue("pharmacyId"); } set { SetValue(value, "pharmacyId"); } }

        /// <summary>
        ///     零售价
        /// </summary>
        [JsonProperty]
        public decimal? RetailPrice { get { return (decimal?)GetValue("retailPrice"); } set { SetValue(value, "retailPrice"); } }

        /// <summary>
        ///     是否有药库库存
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsDb
        {
            // GetBool returns a plain bool, so this property never exposes a null state, unlike
            // IsLongPrescription below; JavaBoolConvert controls how this property's JSON is read
            // and written.
            get
            {
                return GetBool("isDb");
            }set { SetValue(value, "isDb"); }
        }

        /// <summary>
        ///     药库物品ID
        /// </summary>
        [JsonProperty]
        public long? DbId
        {
            // The nullable cast unboxes whatever GetValue returns, so the stored entry must be
            // null or a boxed long; a boxed int such as 5 would make this getter throw
            // InvalidCastException instead of converting.
            get
            {
                return (long?)GetValue("dbId");
            }
            set { SetValue(value, "dbId"); }
        }

        /// <summary>
        ///     药库物品批次关系
        /// </summary>
        [JsonProperty]
        public string DbNames
        {
            // The batch relationship is kept as one raw string under "dbNames"; nothing here
            // parses or checks its content.
            get { return GetString("dbNames"); }
            set
            {
                SetValue(value, "dbNames");
            }
        }

        /// <summary>
        ///     处方号
        /// </summary>
        [JsonProperty]
        public string RecipeCode
        {
            get
            {
                return GetString("recipeCode");
            }
            set { SetValue(value, "recipeCode"); }
        }

        /// <summary>
        ///     开方日期
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecipeDate
        {
            // The same unboxing rule as DbId applies: the entry must be null or a boxed DateTime.
            // JavaDateTimeConvert affects only JSON reading and writing, not what a direct
            // assignment stores.
            get { return (DateTime?)GetValue("recipeDate"); }
            set
            {
                SetValue(value, "recipeDate");
            }
        }

        /// <summary>
        ///     接收科室ID
        /// </summary>
        [JsonProperty]
        public long? ReceiveDeptId
        {
            // Like PharmacyId and DbId, this getter needs a boxed long in the store, so integer
            // data stored as a smaller numeric type would fail here.
            get { return (long?)GetValue("receiveDeptId"); }
            set
            {
                SetValue(value, "receiveDeptId");
            }
        }

        /// <summary>
        ///     流水号
        /// </summary>
        [JsonProperty]
        public string FlowNo
        {
            // The key is a literal, so it stays "flowNo" even if the property is renamed, unlike
            // Id and Source.
            get { return GetString("flowNo"); }
            set { SetValue(value, "flowNo"); }
        }

        /// <summary>
        ///     数据来源：打包（DB）/医嘱（YZ）
        /// </summary>
        [JsonProperty]
        public string Source { get { return GetString(nameof(Source)); } set { SetValue(value, nameof(Source)); } }

        /// <summary>
        ///     最小包装数量
        /// </summary>
        [JsonProperty]
        public decimal? MinPackageNum { get { return (decimal?)GetValue("minPackageNum"); } set { SetValue(value, "minPackageNum"); } }

        /// <summary>
        ///     最小包装单位
        /// </summary>
        [JsonProperty]
        public string MinPackageUnit { get { return GetString("minPackageUnit"); } set { SetValue(value, "minPackageUnit"); } }

        /// <summary>
        ///     自费药 0自费 1报销
        /// </summary>
        [JsonProperty]
        public int? SelfFunded { get { return (int?)GetValue("selfFunded"); } set { SetValue(value, "selfFunded"); } }

        /// <summary>
        ///     是否长期处方
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsLongPrescription
        {
            // A direct cast to a nullable bool keeps three states (null, true and false), so an
            // unset entry stays distinguishable from false; as with IsDb, JavaBoolConvert handles
            // its JSON.
            get { return (bool?)GetValue("isLongPrescription"); }
            set { SetValue(value, "isLongPrescription"); }
        }

        /// <summary>
        /// Unlike every other property, FyzCode passes no key to GetString or SetValue, so the key
        /// it uses is decided inside those base-class overloads rather than written here.
        /// </summary>
        [JsonProperty]
        public string FyzCode { get => GetString(); set => SetValue(value); }
    }
}
