using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    /// 字典基本属性
    /// </summary>
    public class CachedBaseDict : LocalCachedBase
    {
        /// <summary>
        /// A per-instance readonly field set only in the constructor, so every instance, including
        /// derived ones, reports BaseCacheNames.BASE_DICTIONARY as its table.
        /// </summary>
        public readonly string TABLE_NAME;

        /// <summary>
        /// 手术字典分组：手术级别、切口等级、愈合等级、麻醉方式
        /// </summary>
        public static readonly string DictTypeOp_LV = "OP_LV";
        public static readonly string DictTypeOp_INCISION_LV = "OP_INCISION_LV";
        public static readonly string DictTypeOp_HEALING_LV = "OP_HEALING_LV";
        public static readonly string DictTypeOp_ANESTHESIAS_EXC = "OP_ANESTHESIAS_EXC";

        public int GroupId { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 编码 (the entry's code column, filled from the cached rows like Name)
        /// </summary>
        public string Code { get; set; }

        public string PyCode { get; set; }

        public string WbCode { get; set; }

        public int? LevelType { get; set; }

        public int? DefValue { get; set; }

        public int? OrderNo { get; set; }

        /// <summary>
        /// 状态 (1: in force)
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 其他列: the cached row's columns that no property above holds, each with its name and value as text
        /// </summary>
        [JsonIgnore]
        public List<CachedDictColumn> ColValue => (columns ?? new Dictionary<string, JToken>())
            .Select(c => new CachedDictColumn { Name = c.Key, Value = c.Value is JValue v ? v.Value?.ToString() : c.Value?.ToString() }).ToList();

        [JsonExtensionData]
        private IDictionary<string, JToken> columns;

        /// <summary>
        /// 表名
        /// </summary>
        /// <returns></returns>
        public override string GetTable()
        {
            return TABLE_NAME;
        }
        public CachedBaseDict()
        {
            //表明跟着不同的本地缓存而不同
            TABLE_NAME = BaseCacheNames.BASE_DICTIONARY;
        }
    }

    /// <summary>
    /// 字典列 (one column of a cached dictionary row)
    /// </summary>
    public class CachedDictColumn
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
