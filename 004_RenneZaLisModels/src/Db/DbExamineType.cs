/*
 * Describes one examine type record. Each of its properties reads and writes through the inherited
 * GetString or GetInt and SetValue, keyed by the property name, and all of them are marked
 * JsonProperty for Newtonsoft.Json. Id and TypeId are separate string values, and IsUse is the
 * only int.
 */
using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 检验类型
    /// </summary>
    public class DbExamineType : DbAttributeBaseModel
    {
        /// <summary>
        /// 主键
        /// </summary> 
        [JsonProperty]
        public string Id { get => GetString("Id"); set => SetValue(value, "Id"); }

        /// <summary>
        /// 类型ID
        /// </summary>
        [JsonProperty]
        public string TypeId { get => GetString("TypeId"); set => SetValue(value, "TypeId"); }

        /// <summary>
        /// HospitalCode, PyCode, WbCode and IsUse carry no summary and use the same name-keyed
        /// accessors as the documented properties.
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }

        /// <summary>
        /// 类型名称
        /// </summary>
        [JsonProperty]
        public string TypeName { get => GetString("TypeName"); set => SetValue(value, "TypeName"); }

        [JsonProperty]
        public string PyCode { get => GetString("PyCode"); set => SetValue(value, "PyCode"); }

        [JsonProperty]
        public string WbCode { get => GetString("WbCode"); set => SetValue(value, "WbCode"); }

        [JsonProperty]
        public int IsUse { get => GetInt("IsUse"); set => SetValue(value, "IsUse"); }


    }
}
