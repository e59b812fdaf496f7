using Newtonsoft.Json;
using System;
using System.Linq;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;
/// <summary>
///  数据元
/// </summary>
namespace RenneZa.DocView.Models
{
    /// <summary>
    /// A data element held as keyed dictionary entries. Each property reads and writes its own
    /// lowercase key, such as "standardcode", so its getter and setter must use the same key
    /// string. Type marks the element as structured (1), detail (2) or dictionary (3). ScriptType
    /// says whether Script holds a SQL script (1), a stored procedure name (2) or a table source
    /// (3).
    /// </summary>
    public class DictDeList : DictionaryModel
    {
        /// <summary>
        /// Sets no keys itself. IsEnable goes through JavaBoolConvert, so its JSON form follows the
        /// backend's boolean format rather than the serializer's default.
        /// </summary>
        public DictDeList()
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
        /// 数据元序号
        /// </summary>
        [JsonProperty()]
        public int Idx { get { return GetInt("idx"); } set { SetValue(value, "idx"); } }
        /// <summary>
        /// 数据元类型 1=结构化 2=明细 3=字典
        /// </summary>
        [JsonProperty()]
        public int Type { get { return GetInt("type"); } set { SetValue(value, "type"); } }
        /// <summary>
        /// 数据元字典类型 1=sql脚本, 2=SP存储过程, 3=表数据源
        /// </summary>
        [JsonProperty()]
        public int ScriptType { get { return GetInt("scripttype"); } set { SetValue(value, "scripttype"); } }
        /// <summary>
        /// 数据元字典脚本
        /// 字典类型 1=sql脚本 ：select id,name from t_dict_scripttype
        /// 字典类型 2=SP存储过程 ：SP_GETSCRIPTTYPE
        /// 字典类型 2=Excel列表
        /// </summary>
        [JsonProperty()]
        public string Script { get { return GetString("script"); } set { SetValue(value, "script"); } }
        /// <summary>
        /// 数据元是否启用 1=启用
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
        /// 医院唯一编码
        /// </summary>
        [JsonProperty()]
        public string HospCode { get { return GetString("hospcode"); } set { SetValue(value, "hospcode"); } }
    }
}
