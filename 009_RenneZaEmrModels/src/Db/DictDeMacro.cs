/*
 * Defines a dictionary-table row that keeps no fields of its own. Each property stores its value
 * in the DictionaryModel base under a camelCase key, read through GetLong, GetString, GetInt or
 * GetBool and written through SetValue.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 分类数据(电子病历分类方法系统对照映射数据表)
    /// </summary>
    public class DictDeMacro : DictionaryModel
    {
        [JsonProperty]
        public long Id { get => GetLong("id"); set => SetValue(value, "id"); }
        [JsonProperty]
        public string Name { get => GetString("name"); set => SetValue(value, "name"); }
        [JsonProperty]
        public string PyCode { get => GetString("pyCode"); set => SetValue(value, "pyCode"); }
        [JsonProperty]
        public string WbCode { get => GetString("wbCode"); set => SetValue(value, "wbCode"); }
        [JsonProperty]
        public string StandardCode { get => GetString("standardCode"); set => SetValue(value, "standardCode"); }
        [JsonProperty]
        public string Code { get => GetString("code"); set => SetValue(value, "code"); }
        [JsonProperty]
        public int Idx { get => GetInt("idx"); set => SetValue(value, "idx"); }
        /// <summary>
        /// Type is a bool here. Its JSON reads and writes go through JavaBoolConvert instead of
        /// Newtonsoft's built-in boolean handling, and its getter and setter must keep the same
        /// "type" key.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool Type { get => GetBool("type"); set => SetValue(value, "type"); }
        [JsonProperty]
        public string SqlScript { get => GetString("sqlScript"); set => SetValue(value, "sqlScript"); }

        public DictDeMacro()
        {
        }
    }
}
