/*
 * Holds one drug dictionary record as typed properties whose values live in the AttributeBaseModel
 * base rather than in fields of this class. Every getter calls GetLong, GetString or GetInt with a
 * key string, and every setter passes the value and that same key to SetValue. Each key literal
 * matches its property name, so a property and its stored entry stay paired. Each property carries
 * Newtonsoft's JsonProperty attribute, so JSON serialization writes it and reads it back under its
 * property name.
 */
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Declares no fields of its own, so what a getter returns for a key that was never set is
    /// decided by GetString, GetInt or GetLong in the base class.
    /// </summary>
    public class GyDictDrugInfo : AttributeBaseModel
    {
        /// <summary>
        /// Id is the only property read through GetLong. The getter and setter must name the same
        /// key, or a value set here would not be read back.
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong("Id"); set => SetValue(value, "Id"); }

        [JsonProperty]
        public string DrugCode { get => GetString("DrugCode"); set => SetValue(value, "DrugCode"); }

        [JsonProperty]
        public string SpellCode { get => GetString("SpellCode"); set => SetValue(value, "SpellCode"); }

        [JsonProperty]
        public string DrugName { get => GetString("DrugName"); set => SetValue(value, "DrugName"); }

        [JsonProperty]
        public string DrugSpecs { get => GetString("DrugSpecs"); set => SetValue(value, "DrugSpecs"); }

        [JsonProperty]
        public string AssistUnit { get => GetString("AssistUnit"); set => SetValue(value, "AssistUnit"); }

        [JsonProperty]
        public string PriceUnit { get => GetString("PriceUnit"); set => SetValue(value, "PriceUnit"); }

        /// <summary>
        /// Declared as string but tagged IntTypeValue, as are LowestStock, Price, LatelyCost and
        /// the other tagged members below. The tag is the only thing setting these apart from the
        /// plain string properties, so keep it in place when editing one.
        /// </summary>
        [JsonProperty]
        [IntTypeValue]
        public string ConvertRelate { get => GetString("ConvertRelate"); set => SetValue(value, "ConvertRelate"); }

        [JsonProperty]
        public string DrugClassify { get => GetString("DrugClassify"); set => SetValue(value, "DrugClassify"); }

        [JsonProperty]
        public string CostCategoryId { get => GetString("CostCategoryId"); set => SetValue(value, "CostCategoryId"); }

        [JsonProperty]
        [IntTypeValue]
        public string LowestStock { get => GetString("LowestStock"); set => SetValue(value, "LowestStock"); }

        [JsonProperty]
        public string DosageForm { get => GetString("DosageForm"); set => SetValue(value, "DosageForm"); }

        [JsonProperty]
        public string StorageCondition { get => GetString("StorageCondition"); set => SetValue(value, "StorageCondition"); }

        [JsonProperty]
        public string State { get => GetString("State"); set => SetValue(value, "State"); }

        [JsonProperty]
        public string Imported { get => GetString("Imported"); set => SetValue(value, "Imported"); }

        [JsonProperty]
        public string Precious { get => GetString("Precious"); set => SetValue(value, "Precious"); }

        [JsonProperty]
        public string Poison { get => GetString("Poison"); set => SetValue(value, "Poison"); }

        [JsonProperty]
        public string Otc { get => GetString("Otc"); set => SetValue(value, "Otc"); }

        [JsonProperty]
        public string Orally { get => GetString("Orally"); set => SetValue(value, "Orally"); }

        [JsonProperty]
        public string ApplyTarget { get => GetString("ApplyTarget"); set => SetValue(value, "ApplyTarget"); }

        [JsonProperty]
        public string UseTarget { get => GetString("UseTarget"); set => SetValue(value, "UseTarget"); }

        [JsonProperty]
        public string UseGender { get => GetString("UseGender"); set => SetValue(value, "UseGender"); }

        [JsonProperty]
        public string ApprovalNumber { get => GetString("ApprovalNumber"); set => SetValue(value, "ApprovalNumber"); }

        [JsonProperty]
        public string Remark { get => GetString("Remark"); set => SetValue(value, "Remark"); }

        [JsonProperty]
        [IntTypeValue]
        public string Price { get => GetString("Price"); set => SetValue(value, "Price"); }

        [JsonProperty]
        [IntTypeValue]
        public string LatelyCost { get => GetString("LatelyCost"); set => SetValue(value, "LatelyCost"); }

        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }

        /// <summary>
        /// Read through GetInt, so Newtonsoft writes it as a JSON number. The neighbouring
        /// flag-like properties such as State, Imported and Otc are strings and are written as JSON
        /// strings instead.
        /// </summary>
        [JsonProperty]
        public int DisableSign { get => GetInt("DisableSign"); set => SetValue(value, "DisableSign"); }

        [JsonProperty]
        public string Manufacturer { get => GetString("Manufacturer"); set => SetValue(value, "Manufacturer"); }

        /// <summary>
        /// An int key, unlike the long Id. The two use different getters and are not
        /// interchangeable in code that reads them.
        /// </summary>
        [JsonProperty]
        public int BaseDrugId { get => GetInt("BaseDrugId"); set => SetValue(value, "BaseDrugId"); }

        /// <summary>
        /// Another string tagged IntTypeValue. Changing its declared type would also change how it
        /// serializes and which base getter must be called.
        /// </summary>
        [JsonProperty]
        [IntTypeValue]
        public string JiaChengLv { get => GetString("JiaChengLv"); set => SetValue(value, "JiaChengLv"); }

        [JsonProperty]
        public int Antibiotic { get => GetInt("Antibiotic"); set => SetValue(value, "Antibiotic"); }

        [JsonProperty]
        [IntTypeValue]
        public string Ddd { get => GetString("Ddd"); set => SetValue(value, "Ddd"); }

        [JsonProperty]
        [IntTypeValue]
        public string DoseFactor { get => GetString("DoseFactor"); set => SetValue(value, "DoseFactor"); }

        [JsonProperty]
        [IntTypeValue]
        public string IsCanCheFen { get => GetString("IsCanCheFen"); set => SetValue(value, "IsCanCheFen"); }

        [JsonProperty]
        public string WuBiCode { get => GetString("WuBiCode"); set => SetValue(value, "WuBiCode"); }

        /// <summary>
        /// MzUnit and MzFactor form a pair: the unit is a plain string, while the factor is a
        /// string tagged IntTypeValue.
        /// </summary>
        [JsonProperty]
        public string MzUnit { get => GetString("MzUnit"); set => SetValue(value, "MzUnit"); }

        [JsonProperty]
        [IntTypeValue]
        public string MzFactor { get => GetString("MzFactor"); set => SetValue(value, "MzFactor"); }

        /// <summary>
        /// ZyUnit and ZyFactor repeat the same pattern as the MzUnit and MzFactor pair: a plain
        /// string unit and a tagged string factor.
        /// </summary>
        [JsonProperty]
        public string ZyUnit { get => GetString("ZyUnit"); set => SetValue(value, "ZyUnit"); }

        [JsonProperty]
        [IntTypeValue]
        public string ZyFactor { get => GetString("ZyFactor"); set => SetValue(value, "ZyFactor"); }

        [JsonProperty]
        public string OnceDosage { get => GetString("OnceDosage"); set => SetValue(value, "OnceDosage"); }

        [JsonProperty]
        public string GiveDrugChannel { get => GetString("GiveDrugChannel"); set => SetValue(value, "GiveDrugChannel"); }

        [JsonProperty]
        public string GiveDrugFrequency { get => GetString("GiveDrugFrequency"); set => SetValue(value, "GiveDrugFrequency"); }

        /// <summary>
        /// Int-valued, read through GetInt like DisableSign, Antibiotic and UseRange.
        /// </summary>
        [JsonProperty]
        public int JingEr { get => GetInt("JingEr"); set => SetValue(value, "JingEr"); }

        [JsonProperty]
        public string MedicationTips { get => GetString("MedicationTips"); set => SetValue(value, "MedicationTips"); }

        [JsonProperty]
        public string SkinTest { get => GetString("SkinTest"); set => SetValue(value, "SkinTest"); }

        [JsonProperty]
        public int UseRange { get => GetInt("UseRange"); set => SetValue(value, "UseRange"); }

        [JsonProperty]
        public string TiaoXingCode { get => GetString("TiaoXingCode"); set => SetValue(value, "TiaoXingCode"); }

        [JsonProperty]
        public string OriginPlace { get => GetString("OriginPlace"); set => SetValue(value, "OriginPlace"); }

        /// <summary>
        /// HisCoreType is tagged IntTypeValue while HisFinanceType below is a plain string, even
        /// though both are declared as string.
        /// </summary>
        [JsonProperty]
        [IntTypeValue]
        public string HisCoreType { get => GetString("HisCoreType"); set => SetValue(value, "HisCoreType"); }

        [JsonProperty]
        public string HisFinanceType { get => GetString("HisFinanceType"); set => SetValue(value, "HisFinanceType"); }

        [JsonProperty]
        [IntTypeValue]
        public string ZySplit { get => GetString("ZySplit"); set => SetValue(value, "ZySplit"); }

        [JsonProperty]
        public string Gmp { get => GetString("Gmp"); set => SetValue(value, "Gmp"); }

        #region 追溯追踪

        /// <summary>
        /// TracingCode is an int, while the IdentificationCode and ProductCode entries in this
        /// region are strings.
        /// </summary>
        [JsonProperty]
        public int TracingCode { get => GetInt("TracingCode"); set => SetValue(value, "TracingCode"); }

        [JsonProperty]
        public string IdentificationCode { get => GetString("IdentificationCode"); set => SetValue(value, "IdentificationCode"); }

        /// <summary>
        /// The key literal is spelled IdentyCodeLength, exactly as the property is. If one of them
        /// is renamed, the other must be renamed to match, or the value will be stored under a
        /// different key.
        /// </summary>
        [JsonProperty]
        public int IdentyCodeLength { get => GetInt("IdentyCodeLength"); set => SetValue(value, "IdentyCodeLength"); }

        [JsonProperty]
        public string ProductCode { get => GetString("ProductCode"); set => SetValue(value, "ProductCode"); }

        [JsonProperty]
        public string TracingSplit { get => GetString("TracingSplit"); set => SetValue(value, "TracingSplit"); }

        /// <summary>
        /// TracingCount is stored through GetInt and SetValue like the other int members, under its
        /// own property name as the key.
        /// </summary>
        [JsonProperty]
        public int TracingCount { get => GetInt("TracingCount"); set => SetValue(value, "TracingCount"); }

        #endregion
    }
}
