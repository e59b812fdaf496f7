/*
 * Holds one item of a data element's dictionary in the DictionaryModel key store: DeId, Idx and
 * ItemValue each read through GetLong, GetInt or GetString and write through SetValue under a
 * lowercase key, while [JsonProperty] exposes them to Newtonsoft.Json.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 数据元字典
    /// </summary>
    public class DictDeListItem : DictionaryModel
    {
        public DictDeListItem()
        {
        }
        /// <summary>
        /// 数据元ID
        /// </summary>
        [JsonProperty()]
        public long DeId { get { return GetLong("deid"); } set { SetValue(value, "deid"); } }
        /// <summary>
        /// 数据元字典序号
        /// </summary>
        [JsonProperty()]
        public int Idx { get { return GetInt("idx"); } set { SetValue(value, "idx"); } }
        /// <summary>
        /// 数据元字典值
        /// </summary>
        [JsonProperty()]
        public string ItemValue { get { return GetString("itemvalue"); } set { SetValue(value, "itemvalue"); } }
    }
}
