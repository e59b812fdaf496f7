/*
 * Describes a data element record kept in the DictionaryModel key store rather than in fields, so
 * every property is a pass-through: getters call GetLong, GetInt, GetString or GetBool with a
 * lowercase key, and setters call SetValue with that same key. Newtonsoft.Json sees each property
 * through [JsonProperty]. IsEnable is routed through JavaBoolConvert, so its JSON form is read and
 * written by that converter rather than as a default bool.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
/// <summary>
///  数据元
/// </summary>
namespace RenneZa.DocView.Models
{
    /// <summary>
    /// Shares the id, pid, name, pycode, wbcode, standardcode, code, idx, isenable, remark and
    /// hospcode keys with DictDeList, but carries caption, kind, tqcs, sql and sqlparam in place of
    /// type, scripttype and script; Sql and SqlParam are only stored as text here and nothing in
    /// this class runs them.
    /// </summary>
    public class DictDeSyllabus : DictionaryModel
    {
        /// <summary>
        /// Sets nothing itself, so a new instance holds only what the DictionaryModel base
        /// constructor sets up; values arrive later through the property setters or through
        /// deserialization.
        /// </summary>
        public DictDeSyllabus()
        {
        }
        /// <summary>
        /// 数据元ID
        /// </summary>
        [JsonProperty()]
        public long Id { get { return GetLong("id"); } set { SetValue(value, "id"); } }
        /// <summary>
        /// 数据元父ID
        /// </summary>
        [JsonProperty()]
        public long Pid { get { return GetLong("pid"); } set { SetValue(value, "pid"); } }
        /// <summary>
        /// 数据元名称
        /// </summary>
        [JsonProperty()]
        public string Name { get { return GetString("name"); } set { SetValue(value, "name"); } }
        /// <summary>
        /// 数据元拼音
        /// </summary>
        [JsonProperty()]
        public string PyCode { get { return GetString("pycode"); } set { SetValue(value, "pycode"); } }
        /// <summary>
        /// 数据元五笔
        /// </summary>
        [JsonProperty()]
        public string WbCode { get { return GetString("wbcode"); } set { SetValue(value, "wbcode"); } }
        /// <summary>
        /// 数据元标准编码
        /// 南方项目为院内对照编码
        /// </summary>
        [JsonProperty()]
        public string StandardCode { get { return GetString("standardcode"); } set { SetValue(value, "standardcode"); } }
        /// <summary>
        /// 数据元编码
        /// </summary>
        [JsonProperty()]
        public string Code { get { return GetString("code"); } set { SetValue(value, "code"); } }
        /// <summary>
        /// 数据元名称
        /// </summary>
        [JsonProperty()]
        public string Caption { get { return GetString("caption"); } set { SetValue(value, "caption"); } }
        /// <summary>
        /// 数据元序号
        /// </summary>
        [JsonProperty()]
        public int Idx { get { return GetInt("idx"); } set { SetValue(value, "idx"); } }
        /// <summary>
        /// 数据元类型 1=标准组件分类 2=方案分类 3=单位
        /// </summary>
        [JsonProperty()]
        public int Kind { get { return GetInt("kind"); } set { SetValue(value, "kind"); } }
        /// <summary>
        /// 数据元是否启用
        /// </summary>
        [JsonProperty()]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsEnable { get { return GetBool("isenable"); } set { SetValue(value, "isenable"); } }
        /// <summary>
        /// 数据元备注
        /// </summary>
        [JsonProperty()]
        public string Remark { get { return GetString("remark"); } set { SetValue(value, "remark"); } }
        /// <summary>
        /// 体裁参数
        /// </summary>
        [JsonProperty()]
        public string Tqcs { get { return GetString("tqcs"); } set { SetValue(value, "tqcs"); } }
        /// <summary>
        /// 数据元字典脚本
        /// 字典类型 1=sql脚本
        /// </summary>
        [JsonProperty()]
        public string Sql { get { return GetString("sql"); } set { SetValue(value, "sql"); } }
        /// <summary>
        /// 数据元字典脚本参数
        /// </summary>
        [JsonProperty()]
        public string SqlParam { get { return GetString("sqlparam"); } set { SetValue(value, "sqlparam"); } }
        /// <summary>
        /// 医院唯一编码
        /// </summary>
        [JsonProperty()]
        public string HospCode { get { return GetString("hospcode"); } set { SetValue(value, "hospcode"); } }
    }
}
