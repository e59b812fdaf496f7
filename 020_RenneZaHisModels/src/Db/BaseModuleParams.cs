/*
 * Holds one module-parameter record whose values live in the inherited DictionaryModel store
 * rather than in fields. Each getter reads, and each setter writes, the value filed under an
 * upper-case key such as MODULE_ID, and JsonProperty exposes every property to Json.NET.
 */
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Model 模块授权处理 
    /// </summary>
    public class BaseModuleParams : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("ID"); }
            set { SetValue(value, "ID"); }
        }

        /// <summary>
        /// 模块ID
        /// </summary>
        [JsonProperty]
        public string ModuleId
        {
            get { return GetString("MODULE_ID"); }
            set { SetValue(value, "MODULE_ID"); }
        }

        /// <summary>
        /// 编码
        /// </summary>
        [JsonProperty]
        public int Code
        {
            // Code is read with GetInt, so this property yields a plain int, while
            // BaseModuleReport keeps its CODE as a string.
            get { return GetInt("CODE"); }
            set { SetValue(value, "CODE"); }
        }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString("NAME"); }
            set { SetValue(value, "NAME"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark
        {
            get { return GetString("REMARK"); }
            set { SetValue(value, "REMARK"); }
        }
    }

}
