/*
 * Holds one data-element dictionary entry, with identity and lookup codes, ordering, and numeric
 * settings such as digits, length, upper and lower bounds and normal bounds. No property has a
 * backing field of its own. Each getter calls a typed reader of the DictionaryModel base with a
 * camelCase key, and each setter passes the value and that same key to SetValue. The base class's
 * keyed store is therefore the only state the properties share. JsonProperty exposes every
 * property to Newtonsoft.Json, and the two bool properties use JavaBoolConvert in place of the
 * default bool handling. Renaming a key string moves where that value lives in the store.
 */
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 数据元字典
    /// </summary>
    public class DictDeDateNumberText : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong("id"); set => SetValue(value, "id"); }
        /// <summary>
        /// Pid is read and written under the key "pid". As with every property here, the getter and
        /// setter must use the identical key, or a value that was set could never be read back.
        /// </summary>
        [JsonProperty]
        public long Pid { get => GetLong("pid"); set => SetValue(value, "pid"); }
        /// <summary>
        /// NAME
        /// </summary>
        [JsonProperty]
        public string Name { get => GetString("name"); set => SetValue(value, "name"); }
        /// <summary>
        /// PY_CODE
        /// </summary>
        [JsonProperty]
        public string PyCode { get => GetString("pyCode"); set => SetValue(value, "pyCode"); }
        /// <summary>
        /// WB_CODE
        /// </summary>
        [JsonProperty]
        public string WbCode { get => GetString("wbCode"); set => SetValue(value, "wbCode"); }
        /// <summary>
        /// STANDARD_CODE
        /// </summary>
        [JsonProperty]
        public string StandardCode { get => GetString("standardCode"); set => SetValue(value, "standardCode"); }
        /// <summary>
        /// CODE
        /// </summary>
        [JsonProperty]
        public string Code { get => GetString("code"); set => SetValue(value, "code"); }
        /// <summary>
        /// IDX
        /// </summary>
        [JsonProperty]
        public int Idx { get => GetInt("idx"); set => SetValue(value, "idx"); }
        /// <summary>
        /// DIGITS
        /// </summary>
        [JsonProperty]
        public int Digits { get => GetInt("digits"); set => SetValue(value, "digits"); }
        /// <summary>
        /// MAX_VALUE
        /// </summary>
        [JsonProperty]
        public decimal MaxValue { get => GetDecimal("maxValue"); set => SetValue(value, "maxValue"); }
        /// <summary>
        /// MIN_VALUE
        /// </summary>
        [JsonProperty]
        public decimal MinValue { get => GetDecimal("minValue"); set => SetValue(value, "minValue"); }
        /// <summary>
        /// NORMAL_MAX_VALUE
        /// </summary>
        [JsonProperty]
        public decimal NormalMaxValue { get => GetDecimal("normalMaxValue"); set => SetValue(value, "normalMaxValue"); }
        /// <summary>
        /// NORMAL_MIN_VALUE
        /// </summary>
        [JsonProperty]
        public decimal NormalMinValue { get => GetDecimal("normalMinValue"); set => SetValue(value, "normalMinValue"); }
        /// <summary>
        /// IS_TYPE
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsType { get => GetBool("isType"); set => SetValue(value, "isType"); }
        /// <summary>
        /// IS_ENABLE
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsEnable { get => GetBool("isEnable"); set => SetValue(value, "isEnable"); }
        /// <summary>
        /// REMARK
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString("remark"); set => SetValue(value, "remark"); }
        /// <summary>
        /// FORMAT
        /// </summary>
        [JsonProperty]
        public string Format { get => GetString("format"); set => SetValue(value, "format"); }
        /// <summary>
        /// LENGTH
        /// </summary>
        [JsonProperty]
        public int Length { get => GetInt("length"); set => SetValue(value, "length"); }
        /// <summary>
        /// KIND
        /// </summary>
        [JsonProperty]
        public int Kind { get => GetInt("kind"); set => SetValue(value, "kind"); }
        /// <summary>
        /// HOSP_CODE
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString("hospCode"); set => SetValue(value, "hospCode"); }
    }
}
