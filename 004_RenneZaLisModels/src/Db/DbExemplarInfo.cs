/*
 * Describes one exemplar info record. Each property reads and writes through the inherited
 * GetString or GetInt and SetValue under its own name as the key, and all are marked JsonProperty
 * for Newtonsoft.Json. IsUse is its only int value, and the rest are strings.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 标本类型
    /// </summary>
    public class DbExemplarInfo : DbAttributeBaseModel
    {
        /// <summary>
        /// 主键
        /// </summary> 
        [JsonProperty]
        public string Id { get => GetString("Id"); set => SetValue(value, "Id"); }


        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name { get => GetString("Name"); set => SetValue(value, "Name"); }


        [JsonProperty]
        public string PyCode { get => GetString("PyCode"); set => SetValue(value, "PyCode"); }

        [JsonProperty]
        public string WbCode { get => GetString("WbCode"); set => SetValue(value, "WbCode"); }

        /// <summary>
        /// Remark, like PyCode and WbCode above it, has no summary and uses the same name-keyed
        /// string accessors.
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString("Remark"); set => SetValue(value, "Remark"); }

        [JsonProperty]
        public int IsUse { get => GetInt("IsUse"); set => SetValue(value, "IsUse"); }


    }
}
