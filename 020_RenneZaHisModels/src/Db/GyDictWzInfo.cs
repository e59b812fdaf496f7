/*
 * Describes one supply item as a DictionaryModel whose properties keep no fields of their own:
 * each getter and setter reads or writes a named entry in the base class's value store through
 * GetLong, GetString, GetDecimal, GetBool or GetValue and SetValue, so the key string, not the
 * property name, is what links them (Id is stored under "ID"). The JsonProperty attributes mark
 * every property for Newtonsoft.Json, and IsCanUse is read and written through JavaBoolConvert
 * rather than as a plain JSON boolean. LowestStock casts the stored object straight to long?, so
 * the entry must be null or a boxed long, or the getter throws InvalidCastException.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// GyDictWzInfo 物资信息
    /// </summary>
    public class GyDictWzInfo: DictionaryModel
    {
        /// <summary>
        /// 物资ID
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong("ID"); set => SetValue(value, "ID"); }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }

        /// <summary>
        /// SpellCode has no summary of its own, but it works like the other string properties,
        /// stored and read back under the key "SpellCode".
        /// </summary>
        [JsonProperty]
        public string SpellCode { get => GetString("SpellCode"); set => SetValue(value, "SpellCode"); }

        /// <summary>
        /// 物资名称
        /// </summary>
        [JsonProperty]
        public string WzName { get => GetString("WzName"); set => SetValue(value, "WzName"); }

        /// <summary>
        /// 五笔编码
        /// </summary>
        [JsonProperty]
        public string WuBiCode { get => GetString("WuBiCode"); set => SetValue(value, "WuBiCode"); }

        /// <summary>
        /// 辅助单位
        /// </summary>
        [JsonProperty]
        public string AssistUnit { get => GetString("AssistUnit"); set => SetValue(value, "AssistUnit"); }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString("Remark"); set => SetValue(value, "Remark"); }

        /// <summary>
        /// 零售价
        /// </summary>
        [JsonProperty]
        public decimal Price { get => GetDecimal("Price"); set => SetValue(value, "Price"); }

        /// <summary>
        /// 物资代码
        /// </summary>
        [JsonProperty]
        public string WzCode { get => GetString("WzCode"); set => SetValue(value, "WzCode"); }

        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty]
        public string WzSpecs { get => GetString("WzSpecs"); set => SetValue(value, "WzSpecs"); }

        /// <summary>
        /// 材料类型
        /// </summary>
        [JsonProperty]
        public string WzClassify { get => GetString("WzClassify"); set => SetValue(value, "WzClassify"); }

        /// <summary>
        /// 最低库存
        /// </summary>
        [JsonProperty]
        public long? LowestStock { get => (long?)GetValue("LowestStock"); set => SetValue(value, "LowestStock"); }

        /// <summary>
        /// 启用:0禁用 1启用
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaBoolConvert))]
        public bool IsCanUse { get => GetBool("IsCanUse"); set => SetValue(value, "IsCanUse"); }
    }
}
