/*
 * Holds one drug or material record as typed properties over a key/value store kept by
 * AttributeBaseModel. Each getter reads through GetString, GetInt, GetBool, GetDouble or GetValue,
 * and each setter writes through SetValue, so no property has a backing field of its own. Most
 * properties carry [JsonProperty] for Newtonsoft serialization, and the two date properties go
 * through JavaDateTimeConvert. Many number-like or yes/no values, such as prices, factors and
 * flags, are kept as strings, while a later group uses int, bool, double or nullable types, so
 * callers must convert according to each property's declared type. Clone copies the whole store
 * into a fresh instance.
 */
using System.Text;
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using System.Collections.Generic;
namespace RenneZa.His.Models.View
{
    /// <summary>
    /// The class declares no constructor and no logic beyond Clone; every property is a thin
    /// accessor. Defaults, validation and any listener behaviour therefore come from the base
    /// model's GetX and SetValue methods, not from here.
    /// </summary>
    public class WdYaoPin:AttributeBaseModel
    {
		/// <summary>
		/// 备注：库存大约药典数量
		/// </summary>
		public string HaveInStock   { get { return this.GetString("HaveInStock"); } set { this.SetValue(value, "HaveInStock"); } }
		/// <summary>
		/// 药品编码
		/// </summary>
		[JsonProperty]
		public string DrugCode   { get { return this.GetString("DrugCode"); } set { this.SetValue(value, "DrugCode"); } }
		/// <summary>
		/// 拼音助记符
		/// </summary>
		[JsonProperty]
		public string SpellCode   { get { return this.GetString("SpellCode"); } set { this.SetValue(value, "SpellCode"); } }
		/// <summary>
		/// 药品名
		/// </summary>
		[JsonProperty]
		public string DrugName   { get { return this.GetString("DrugName"); } set { this.SetValue(value, "DrugName"); } }
		/// <summary>
		/// 药品规格
		/// </summary>
		[JsonProperty]
		public string DrugSpecs   { get { return this.GetString("DrugSpecs"); } set { this.SetValue(value, "DrugSpecs"); } }
		/// <summary>
		/// 小包装单位
		/// </summary>
		[JsonProperty]
		public string AssistUnit   { get { return this.GetString("AssistUnit"); } set { this.SetValue(value, "AssistUnit"); } }
		/// <summary>
		/// 大包装单位
		/// </summary>
		[JsonProperty]
		public string PriceUnit   { get { return this.GetString("PriceUnit"); } set { this.SetValue(value, "PriceUnit"); } }
		/// <summary>
		/// 大小包装的换算个数
		/// </summary>
		[JsonProperty]
		public string ConvertRelate   { get { return this.GetString("ConvertRelate"); } set { this.SetValue(value, "ConvertRelate"); } }
		/// <summary>
		/// 药品类型（药品/材料/其他）
		/// </summary>
		[JsonProperty]
		public string DrugClassify   { get { return this.GetString("DrugClassify"); } set { this.SetValue(value, "DrugClassify"); } }
		/// <summary>
		/// 费用分类Id（来自FROM_BASIC_OTHERS_DET）
		/// </summary>
		[JsonProperty]
		public string CostCategoryId   { get { return this.GetString("CostCategoryId"); } set { this.SetValue(value, "CostCategoryId"); } }
		/// <summary>
		/// 最低库存数量
		/// </summary>
		[JsonProperty]
		public string LowestStock   { get { return this.GetString("LowestStock"); } set { this.SetValue(value, "LowestStock"); } }
		/// <summary>
		/// 剂型
		/// </summary>
		[JsonProperty]
		public string DosageForm   { get { return this.GetString("DosageForm"); } set { this.SetValue(value, "DosageForm"); } }
		/// <summary>
		/// 储存条件
		/// </summary>
		[JsonProperty]
		public string StorageCondition   { get { return this.GetString("StorageCondition"); } set { this.SetValue(value, "StorageCondition"); } }
		/// <summary>
		/// 药品状态（待审核、已审核）
		/// </summary>
		[JsonProperty]
		public string State   { get { return this.GetString("State"); } set { this.SetValue(value, "State"); } }
		/// <summary>
		/// 是否进口药品
		/// </summary>
		[JsonProperty]
		public string Imported   { get { return this.GetString("Imported"); } set { this.SetValue(value, "Imported"); } }
		/// <summary>
		/// 是否贵重药品
		/// </summary>
		[JsonProperty]
		public string Precious   { get { return this.GetString("Precious"); } set { this.SetValue(value, "Precious"); } }
		/// <summary>
		/// 是否毒性药品
		/// </summary>
		[JsonProperty]
		public string Poison   { get { return this.GetString("Poison"); } set { this.SetValue(value, "Poison"); } }
		/// <summary>
		/// 是否OTC药品
		/// </summary>
		[JsonProperty]
		public string Otc   { get { return this.GetString("Otc"); } set { this.SetValue(value, "Otc"); } }
		/// <summary>
		/// 是否口服药
		/// </summary>
		[JsonProperty]
		public string Orally   { get { return this.GetString("Orally"); } set { this.SetValue(value, "Orally"); } }
		/// <summary>
		/// 是否限门诊、限住院、限(检查、注射),默认“门诊“
		/// </summary>
		[JsonProperty]
		public string ApplyTarget   { get { return this.GetString("ApplyTarget"); } set { this.SetValue(value, "ApplyTarget"); } }
		/// <summary>
		/// 是否普药、抗菌药、限制药、精神药、麻醉药品
		/// </summary>
		[JsonProperty]
		public string UseTarget   { get { return this.GetString("UseTarget"); } set { this.SetValue(value, "UseTarget"); } }
		/// <summary>
		/// (男性适用,女性适用,通用)
		/// </summary>
		[JsonProperty]
		public string UseGender   { get { return this.GetString("UseGender"); } set { this.SetValue(value, "UseGender"); } }
		/// <summary>
		/// 批准文号
		/// </summary>
		[JsonProperty]
		public string ApprovalNumber   { get { return this.GetString("ApprovalNumber"); } set { this.SetValue(value, "ApprovalNumber"); } }
		/// <summary>
		/// 备注
		/// </summary>
		[JsonProperty]
		public string Remark   { get { return this.GetString("Remark"); } set { this.SetValue(value, "Remark"); } }
		/// <summary>
		/// 售价
		/// </summary>
		[JsonProperty]
		public string Price   { get { return this.GetString("Price"); } set { this.SetValue(value, "Price"); } }
		/// <summary>
		/// 最近一次成本价
		/// </summary>
		[JsonProperty]
		public string LatelyCost   { get { return this.GetString("LatelyCost"); } set { this.SetValue(value, "LatelyCost"); } }
		/// <summary>
		/// 大包装进价
		/// </summary>
		[JsonProperty]
		public string BigPackPrice   { get { return this.GetString("BigPackPrice"); } set { this.SetValue(value, "BigPackPrice"); } }
		/// <summary>
		/// 大包装售价
		/// </summary>
		[JsonProperty]
		public string BigPackSelprice   { get { return this.GetString("BigPackSelprice"); } set { this.SetValue(value, "BigPackSelprice"); } }
		/// <summary>
		/// 院内代码
		/// </summary>
		[JsonProperty]
		public string HospitalCode   { get { return this.GetString("HospitalCode"); } set { this.SetValue(value, "HospitalCode"); } }
		/// <summary>
		/// 是否停用
		/// </summary>
		[JsonProperty]
		public string DisableSign   { get { return this.GetString("DisableSign"); } set { this.SetValue(value, "DisableSign"); } }
		/// <summary>
		/// 生产厂家
		/// </summary>
		[JsonProperty]
		public string Manufacturer   { get { return this.GetString("Manufacturer"); } set { this.SetValue(value, "Manufacturer"); } }
		/// <summary>
		/// 母药Id
		/// </summary>
		[JsonProperty]
		public string BaseDrugId   { get { return this.GetString("BaseDrugId"); } set { this.SetValue(value, "BaseDrugId"); } }
		/// <summary>
		/// 加成率
		/// </summary>
		[JsonProperty]
		public string JiaChengLv   { get { return this.GetString("JiaChengLv"); } set { this.SetValue(value, "JiaChengLv"); } }
		/// <summary>
		/// 是否抗生素
		/// </summary>
		[JsonProperty]
		public string Antibiotic   { get { return this.GetString("Antibiotic"); } set { this.SetValue(value, "Antibiotic"); } }
		/// <summary>
		/// 限定日剂量
		/// </summary>
		[JsonProperty]
		public string Ddd   { get { return this.GetString("Ddd"); } set { this.SetValue(value, "Ddd"); } }
		/// <summary>
		/// 剂量系数
		/// </summary>
		[JsonProperty]
		public string DoseFactor   { get { return this.GetString("DoseFactor"); } set { this.SetValue(value, "DoseFactor"); } }
		/// <summary>
		/// 是否允许拆分给药
		/// </summary>
		[JsonProperty]
		public string IsCanCheFen   { get { return this.GetString("IsCanCheFen"); } set { this.SetValue(value, "IsCanCheFen"); } }
		/// <summary>
		/// 五笔码
		/// </summary>
		[JsonProperty]
		public string WuBiCode   { get { return this.GetString("WuBiCode"); } set { this.SetValue(value, "WuBiCode"); } }
		/// <summary>
		/// 门诊单位
		/// </summary>
		[JsonProperty]
		public string MzUnit   { get { return this.GetString("MzUnit"); } set { this.SetValue(value, "MzUnit"); } }
		/// <summary>
		/// 门诊换算系数
		/// </summary>
		[JsonProperty]
		public string MzFactor   { get { return this.GetString("MzFactor"); } set { this.SetValue(value, "MzFactor"); } }
		/// <summary>
		/// 住院最小单位
		/// </summary>
		[JsonProperty]
		public string ZyUnit   { get { return this.GetString("ZyUnit"); } set { this.SetValue(value, "ZyUnit"); } }
		/// <summary>
		/// 住院换算系数
		/// </summary>
		[JsonProperty]
		public string ZyFactor   { get { return this.GetString("ZyFactor"); } set { this.SetValue(value, "ZyFactor"); } }
		/// <summary>
		/// 单次剂量
		/// </summary>
		[JsonProperty]
		public string OnceDosage   { get { return this.GetString("OnceDosage"); } set { this.SetValue(value, "OnceDosage"); } }
		/// <summary>
		/// 给药途径Code
		/// </summary>
		[JsonProperty]
		public string GiveDrugChannel   { get { return this.GetString("GiveDrugChannel"); } set { this.SetValue(value, "GiveDrugChannel"); } }
		/// <summary>
		/// 给药频率
		/// </summary>
		[JsonProperty]
		public string GiveDrugFrequency   { get { return this.GetString("GiveDrugFrequency"); } set { this.SetValue(value, "GiveDrugFrequency"); } }
		/// <summary>
		/// 静儿滴速
		/// </summary>
		[JsonProperty]
		public string JingEr   { get { return this.GetString("JingEr"); } set { this.SetValue(value, "JingEr"); } }
		/// <summary>
		/// 用药提示
		/// </summary>
		[JsonProperty]
		public string MedicationTips   { get { return this.GetString("MedicationTips"); } set { this.SetValue(value, "MedicationTips"); } }
		/// <summary>
		/// 皮试
		/// </summary>
		[JsonProperty]
		public string SkinTest   { get { return this.GetString("SkinTest"); } set { this.SetValue(value, "SkinTest"); } }
		/// <summary>
		/// 用药范围
		/// </summary>
		[JsonProperty]
		public string UseRange   { get { return this.GetString("UseRange"); } set { this.SetValue(value, "UseRange"); } }
		/// <summary>
		/// 条形码
		/// </summary>
		[JsonProperty]
		public string TiaoXingCode   { get { return this.GetString("TiaoXingCode"); } set { this.SetValue(value, "TiaoXingCode"); } }
		/// <summary>
		/// 产地
		/// </summary>
		[JsonProperty]
		public string OriginPlace   { get { return this.GetString("OriginPlace"); } set { this.SetValue(value, "OriginPlace"); } }
		/// <summary>
		/// HIS核算类别
		/// </summary>
		[JsonProperty]
		public string HisCoreType   { get { return this.GetString("HisCoreType"); } set { this.SetValue(value, "HisCoreType"); } }
		/// <summary>
		/// HIS财务分类
		/// </summary>
		[JsonProperty]
		public string HisFinanceType   { get { return this.GetString("HisFinanceType"); } set { this.SetValue(value, "HisFinanceType"); } }

		/// <summary>
		/// This undocumented run follows the same pattern as the documented properties above it: a
		/// string stored under a key literal that matches the property name. Renaming such a
		/// property without changing its literal would leave it reading and writing the old key,
		/// and data keyed by the new name would not be found.
		/// </summary>
		[JsonProperty]
		public string ZySplit   { get { return this.GetString("ZySplit"); } set { this.SetValue(value, "ZySplit"); } }

		/// <summary>
		/// Stored under its own key, apart from ZySplit; setting one never changes the other.
		/// </summary>
		[JsonProperty]
		public string ZyCalcSplit   { get { return this.GetString("ZyCalcSplit"); } set { this.SetValue(value, "ZyCalcSplit"); } }

		[JsonProperty]
		public string Gmp   { get { return this.GetString("Gmp"); } set { this.SetValue(value, "Gmp"); } }

		/// <summary>
		/// Unlike its neighbours this property has no [JsonProperty]. Whether it appears in JSON
		/// therefore rests on the serializer's member-selection settings, not on this class. It
		/// lives in the same store, so Clone still copies it.
		/// </summary>
		public string ErrorInfo { get { return this.GetString("ErrorInfo"); } set { this.SetValue(value, "ErrorInfo"); } }

		[JsonProperty]
		public string OtherName   { get { return this.GetString("OtherName"); } set { this.SetValue(value, "OtherName"); } }

		/// <summary>
		/// A string like the other flags, so any text is accepted; nothing in this class limits it
		/// to a fixed set of values.
		/// </summary>
		[JsonProperty]
		public string CanUse   { get { return this.GetString("CanUse"); } set { this.SetValue(value, "CanUse"); } }

		[JsonProperty]
		public string BaseTypeNote   { get { return this.GetString("BaseTypeNote"); } set { this.SetValue(value, "BaseTypeNote"); } }

		[JsonProperty]
		public string PackageMaterials   { get { return this.GetString("PackageMaterials"); } set { this.SetValue(value, "PackageMaterials"); } }

		/// <summary>
		/// A key separate from DrugCode and BaseDrugId; this class derives none of the three from
		/// another.
		/// </summary>
		[JsonProperty]
		public string DrugBaseCode   { get { return this.GetString("DrugBaseCode"); } set { this.SetValue(value, "DrugBaseCode"); } }

		[JsonProperty]
		public string MaterialMode   { get { return this.GetString("MaterialMode"); } set { this.SetValue(value, "MaterialMode"); } }

		[JsonProperty]
		public string SpecExt   { get { return this.GetString("SpecExt"); } set { this.SetValue(value, "SpecExt"); } }

		/// <summary>
		/// Last of the explicitly keyed properties. Below this point, the properties that are not
		/// strings read through GetInt and so hand back plain ints.
		/// </summary>
		[JsonProperty]
		public string Restrict   { get { return this.GetString("Restrict"); } set { this.SetValue(value, "Restrict"); } }

		/// <summary>
		/// 是否追溯药品1是0否
		/// </summary>
		[JsonProperty]
		public int TracingCode   { get { return this.GetInt("TracingCode"); } set { this.SetValue(value, "TracingCode"); } }

		/// <summary>
		/// 药品追溯码
		/// </summary>
		[JsonProperty]
		public string IdentificationCode   { get { return this.GetString("IdentificationCode"); } set { this.SetValue(value, "IdentificationCode"); } }

		/// <summary>
		/// 追溯码长度
		/// </summary>
		[JsonProperty]
		public int IdentyCodeLength   { get { return this.GetInt("IdentyCodeLength"); } set { this.SetValue(value, "IdentyCodeLength"); } }

		/// <summary>
		/// 生产批号
		/// </summary>
		[JsonProperty]
		public string ProductCode   { get { return this.GetString("ProductCode"); } set { this.SetValue(value, "ProductCode"); } }

		/// <summary>
		/// 追溯码分割符
		/// </summary>
		[JsonProperty]
		public string TracingSplit   { get { return this.GetString("TracingSplit"); } set { this.SetValue(value, "TracingSplit"); } }

		/// <summary>
		/// 追溯码开始位数，0为忽略
		/// </summary>
		[JsonProperty]
		public int TracingCount   { get { return this.GetInt("TracingCount"); } set { this.SetValue(value, "TracingCount"); } }

		/// <summary>
		/// 是否精密药品
		/// </summary>
		[JsonProperty]
		public string JmSupervise   { get { return this.GetString("JmSupervise"); } set { this.SetValue(value, "JmSupervise"); } }

		/// <summary>
		/// 最小配置数
		/// </summary>
		[JsonProperty]
		public int MinPrepareCount   { get { return this.GetInt("MinPrepareCount"); } set { this.SetValue(value, "MinPrepareCount"); } }

		/// <summary>
		/// 最大数量
		/// </summary>
		[JsonProperty]
		public int MaxQuantity   { get { return this.GetInt("MaxQuantity"); } set { this.SetValue(value, "MaxQuantity"); } }

		/// <summary>
		/// 最大天数
		/// </summary>
		[JsonProperty]
		public int MinDay   { get { return this.GetInt("MinDay"); } set { this.SetValue(value, "MinDay"); } }

		/// <summary>
		/// 门诊虚方药品Id
		/// </summary>
		[JsonProperty]
		public string SoldevexDrugId   { get { return this.GetString("SoldevexDrugId"); } set { this.SetValue(value, "SoldevexDrugId"); } }

        /// <summary>
        /// From here on the accessors pass no key. GetString(), SetValue(value) and the other calls
        /// leave the choice of key to the base model, whereas the properties above name their key
        /// as a literal. AssistCost is still a string even though it sits among cost values.
        /// </summary>
        [JsonProperty]
        public string AssistCost { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// A plain bool, unlike the nullable int? properties further down, so it cannot tell
        /// callers that no value was ever set.
        /// </summary>
        [JsonProperty]
        public bool Checked { get => GetBool(); set => SetValue(value); }

        [JsonProperty]
        public string Credence { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string HasDictate { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// A separate key from HisFinanceType above; this class does not keep the two in step.
        /// </summary>
        [JsonProperty]
        public string HisFinanceCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Kept as a string and separate from YpId, BaseDrugId and DrugCode, each under its own
        /// key, so setting one does not fill in the others.
        /// </summary>
        [JsonProperty]
        public string Id { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Declared int, so it cannot hold a fractional part, while Price, LatelyCost and
        /// BigPackPrice above are strings. Moving a value such as "12.50" from one of those into
        /// this property needs a parse and loses the decimals.
        /// </summary>
        [JsonProperty]
        public int InPrice { get => GetInt(); set => SetValue(value); }

        /// <summary>
        /// Kept apart from the string DisableSign; the class never derives one from the other.
        /// </summary>
        [JsonProperty]
        public bool IsEnable { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// Although it reads like a flag, this is a string, unlike IsEnable just above, which is a
        /// bool.
        /// </summary>
        [JsonProperty]
        public string IsNhiBxsyZfbl { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IsZiFeiYao { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string LastModifyOperatorId { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Nullable, so a record with no time holds null rather than DateTime.MinValue. The
        /// JsonConverter attribute makes Newtonsoft read and write this property through
        /// JavaDateTimeConvert instead of its default date handling; RecordTime below uses the same
        /// pairing.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? LastModifyTime { get => GetValue<DateTime?>(); set => SetValue(value); }

        /// <summary>
        /// 建档时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecordTime { get => GetValue<DateTime?>(); set => SetValue(value); }

        /// <summary>
        /// 批次标记 ("-1" 不列出)
        /// </summary>
        [JsonProperty]
        public string _batin { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 分类内序号
        /// </summary>
        [JsonProperty]
        public int? Sequence { get => GetValue<int?>(); set => SetValue(value); }

        /// <summary>
        /// 抗生素设置
        /// </summary>
        [JsonProperty]
        public int? SetAntibiotic { get => GetValue<int?>(); set => SetValue(value); }

        /// <summary>
        /// 精二设置
        /// </summary>
        [JsonProperty]
        public int? SetJingEr { get => GetValue<int?>(); set => SetValue(value); }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool EnableEdit { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// 关联的平台药品（无则为 null）
        /// </summary>
        public WdYaoPin SoldeVexDrugRow { get => GetValue<WdYaoPin>(); set => SetValue(value); }

        /// <summary>
        /// JsonProperty gives no name here, so Newtonsoft uses the member name exactly as written,
        /// including the underscore and casing, unless the serializer is set up with a naming
        /// strategy. The same applies to _batin, WareHouse_Id and uuid.
        /// </summary>
        [JsonProperty]
        public bool MaDC_Id { get => GetBool(); set => SetValue(value); }

        /// <summary>
        /// A plain string with no converter, so whatever text is set is stored and serialized as
        /// is. It is a different key from LastModifyTime and is not derived from it.
        /// </summary>
        [JsonProperty]
        public string ModifyTime { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Declared int, while SoldevexDrugId above is a string, so copying between the two needs a
        /// parse, and an id that is not numeric cannot be stored here.
        /// </summary>
        [JsonProperty]
        public int OldSoldevexDrugId { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public string Operator { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProductionUnit { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ProjCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Kept as a string, so a value such as "2020" is not checked as a year by this class.
        /// </summary>
        [JsonProperty]
        public string PsYear { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// The only double property in the class; a value such as 1.15 is held as the double 1.15,
        /// not as text like the string-typed rates above.
        /// </summary>
        [JsonProperty]
        public double SellRatio { get => GetDouble(); set => SetValue(value); }

        [JsonProperty]
        public string SplitTime { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Standard { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string UsabilitySign { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// A separate key from Warehouse below; the class does not keep the id and the name in
        /// step.
        /// </summary>
        [JsonProperty]
        public string WareHouse_Id { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Warehouse { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YiBaoType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YpId { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Declared int, so this value and YsBindWuliaoCodeJc below carry whole numbers only.
        /// </summary>
        [JsonProperty]
        public int YsBindJiaChenglv { get => GetInt(); set => SetValue(value); }

        [JsonProperty]
        public int YsBindWuliaoCodeJc { get => GetInt(); set => SetValue(value); }

        /// <summary>
        /// Clone copies this like every other entry, because it duplicates the whole store rather
        /// than a list of properties; a property added later is copied with no change to Clone.
        /// </summary>
        [JsonProperty]
        public string uuid { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// A copy holding its own store with the same values; listeners of this object are not
        /// carried over.
        /// </summary>
        public object Clone()
        {
            // The Dictionary copy constructor builds a new dictionary with the same entries, so
            // adding or replacing a key in the clone's store leaves the original's store
            // untouched. Reference-type values are shared, however: the WdYaoPin in
            // SoldeVexDrugRow is the same instance in both, so editing its properties through the
            // clone also changes the original's row. KeyValues is assigned in the object
            // initializer, which runs after the constructor, so any entries the constructor put in
            // the new store are replaced. A null KeyValues makes the copy constructor throw
            // ArgumentNullException. The result is typed object, so callers cast it back to
            // WdYaoPin.
            return new WdYaoPin { KeyValues = new Dictionary<string, object>(KeyValues) };
        }
    }
}
