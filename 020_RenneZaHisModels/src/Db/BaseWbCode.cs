/*
 * Pairs a name with its Wubi code as two strings held in the DictionaryModel store, each property
 * reading and writing the entry whose key equals its own name.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 五笔码
    /// </summary>
    public class BaseWbCode : DictionaryModel
    {

        /// <summary>
        /// 五笔名称--模糊查询用
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get { return GetString("Name"); }
            set { SetValue(value, "Name"); }
        }

        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string Code
        {
            get { return GetString("Code"); }
            set { SetValue(value, "Code"); }
        }
    }
}
