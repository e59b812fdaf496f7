/*
 * Wraps the key-value store inherited from DictionaryModel in typed properties. Each property
 * reads through a Get helper and writes through SetValue, with both using the same fixed key.
 * Every property carries JsonProperty, so Newtonsoft.Json serializes it under the C# property name
 * rather than its store key. The two boolean flags and UpdateTime go through custom converters
 * from RenneZa.Common.Converter. UserId alone casts the raw stored object to long?, so it can be
 * null, but the stored object must then be a boxed long or null.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// Id and Pid are plain longs under deId and deSuper. Nothing in this class checks that a Pid
    /// matches any Id, or validates Type against the codes listed on that property.
    /// </summary>
    public class DictDeComplex : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// The getter and setter share the key deId, so a value set here is what GetLong later
        /// reads back.
        /// </summary>
        [JsonProperty]
        public long Id { get { return GetLong("deId"); } set { SetValue(value, "deId"); } }

        /// <summary>
        /// Pid is stored under deSuper, separate from Id's deId, so changing one never alters the
        /// other.
        /// </summary>
        [JsonProperty]
        public long Pid { get { return GetLong("deSuper"); } set { SetValue(value, "deSuper"); } }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name { get { return GetString("deName"); } set { SetValue(value, "deName"); } }

        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode { get { return GetString("dePyCode"); } set { SetValue(value, "dePyCode"); } }

        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode { get { return GetString("deWbCode"); } set { SetValue(value, "deWbCode"); } }

        /// <summary>
        /// 状态/分组/父节点
        /// </summary>
        [JsonProperty]
        public int Idx { get { return GetInt("deIdx"); } set { SetValue(value, "deIdx"); } }

        /// <summary>
        /// 是否是分组
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsType { get { return GetBool("deKind"); } set { SetValue(value, "deKind"); } }

        /// <summary>
        /// 类型:0=非复合元素，1=病史，2=症状，3=检查单，4=体征
        /// </summary>
        [JsonProperty]
        public int Type { get { return GetInt("deType"); } set { SetValue(value, "deType"); } }

        /// <summary>
        /// 科室ID
        /// </summary>
        [JsonProperty]
        public long DeptId { get { return GetLong("deDept"); } set { SetValue(value, "deDept"); } }

        /// <summary>
        /// 是否启用
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsEnable { get { return GetBool("deEnable"); } set { SetValue(value, "deEnable"); } }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get { return GetString("deRemark"); } set { SetValue(value, "deRemark"); } }

        /// <summary>
        /// 修改人ID
        /// </summary>
        [JsonProperty]
        public long? UserId { get { return (long?)GetValue("deUser"); } set { SetValue(value, "deUser"); } }

        /// <summary>
        /// 修改时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime UpdateTime { get { return GetDateTime("deTime"); } set { SetValue(value, "deTime"); } }

        /// <summary>
        /// 定义场所代码，区分不同医疗机构的数据源
        /// </summary>
        [JsonProperty]
        public string HospCode { get { return GetString("deCode"); } set { SetValue(value, "deCode"); } }

        /// <summary>
        /// Forwards to the base constructor and seeds no keys. Until a setter runs, each getter
        /// returns whatever its base helper gives for an absent key.
        /// </summary>
        public DictDeComplex()
            :base()
        {
        }
    }
}
