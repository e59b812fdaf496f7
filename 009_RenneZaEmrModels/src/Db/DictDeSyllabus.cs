/*
 * Models a configuration row that, like the other dictionary models here, keeps no fields: each
 * property forwards to the DictionaryModel base by a fixed key string. Newtonsoft.Json serializes
 * every property marked [JsonProperty]. Pid is a long alongside Id, and the row also carries Sql
 * and SqlParam as plain strings.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 模板拆分项配置信息表(反射字典表)
    /// </summary>
    public class DictDeSyllabus : DictionaryModel
    {
        [JsonProperty]
        public long Id { get => GetLong("id"); set => SetValue(value, "id"); }
        /// <summary>
        /// Pid is read with GetLong, so it has the same numeric type as Id. Its getter and setter
        /// both use the "pid" key, and changing one without the other would leave written values
        /// unreadable by the getter.
        /// </summary>
        [JsonProperty]
        public long Pid { get => GetLong("pid"); set => SetValue(value, "pid"); }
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
        public string Caption { get => GetString("caption"); set => SetValue(value, "caption"); }
        [JsonProperty]
        public int Idx { get => GetInt("idx"); set => SetValue(value, "idx"); }
        [JsonProperty]
        public int Kind { get => GetInt("kind"); set => SetValue(value, "kind"); }
        /// <summary>
        /// IsEnable is serialized through JavaBoolConvert, the same converter DictDeMacro.Type
        /// uses, rather than Newtonsoft's default bool handling.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsEnable { get => GetBool("isEnable"); set => SetValue(value, "isEnable"); }
        [JsonProperty]
        public string Remark { get => GetString("remark"); set => SetValue(value, "remark"); }
        [JsonProperty]
        public string Tqcs { get => GetString("tqcs"); set => SetValue(value, "tqcs"); }
        [JsonProperty]
        public string Sql { get => GetString("sql"); set => SetValue(value, "sql"); }
        [JsonProperty]
        public string SqlParam { get => GetString("sqlParam"); set => SetValue(value, "sqlParam"); }
        /// <summary>
        /// HospCode is a string read by GetString under "hospCode", as in DictNursingTmpl, while Id
        /// and Pid are numeric.
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString("hospCode"); set => SetValue(value, "hospCode"); }

        public DictDeSyllabus()
        {
        }
    }
}
