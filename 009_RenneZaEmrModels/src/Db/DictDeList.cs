/*
 * Holds one data-element dictionary entry with names, codes, sort order, type fields, a script and
 * an enable flag. Each property reads its value through a typed DictionaryModel getter and writes
 * it with SetValue under one fixed key. The base store therefore holds all the state.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 数据元字典
    /// </summary>
    public class DictDeList : DictionaryModel
    {
        [JsonProperty]
        public long Id { get => GetLong("id"); set => SetValue(value, "id"); }
        [JsonProperty]
        public long Pid { get => GetLong("pid"); set => SetValue(value, "pid"); }
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name { get => GetString("name"); set => SetValue(value, "name"); }
        /// <summary>
        /// 输入码
        /// </summary>
        [JsonProperty]
        public string PyCode { get => GetString("pyCode"); set => SetValue(value, "pyCode"); }
        [JsonProperty]
        public string WbCode { get => GetString("wbCode"); set => SetValue(value, "wbCode"); }
        [JsonProperty]
        public string StandardCode { get => GetString("standardCode"); set => SetValue(value, "standardCode"); }
        /// <summary>
        /// 代码
        /// </summary>
        [JsonProperty]
        public string Code { get => GetString("code"); set => SetValue(value, "code"); }
        /// <summary>
        /// 排序号
        /// </summary>
        [JsonProperty]
        public int Idx { get => GetInt("idx"); set => SetValue(value, "idx"); }
        [JsonProperty]
        public int Type { get => GetInt("type"); set => SetValue(value, "type"); }
        /// <summary>
        /// SCRIPT_TYPE
        /// </summary>
        [JsonProperty]
        public int ScriptType { get => GetInt("scriptType"); set => SetValue(value, "scriptType"); }
        /// <summary>
        /// The key is "Script", spelled with a capital letter, unlike the camelCase keys of the
        /// other properties. Any code that reaches this value by key must use that exact spelling.
        /// </summary>
        [JsonProperty]
        public string Script { get => GetString("Script"); set => SetValue(value, "Script"); }
        /// <summary>
        /// Attribute order has no effect here. JavaBoolConvert governs how IsEnable is written to
        /// and read from JSON.
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsEnable { get => GetBool("isEnable"); set => SetValue(value, "isEnable"); }
        [JsonProperty]
        public string Remark { get => GetString("remark"); set => SetValue(value, "remark"); }
        [JsonProperty]
        public string HospCode { get => GetString("hospCode"); set => SetValue(value, "hospCode"); }

    }
}
