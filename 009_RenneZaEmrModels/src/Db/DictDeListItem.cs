using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 数据元字典
    /// </summary>
    public class DictDeListItem : DictionaryModel
    {
        /// <summary>
        /// DE_ID
        /// </summary>
        [JsonProperty]
        public long DeId { get => GetLong("deId"); set => SetValue(value, "deId"); }
        /// <summary>
        /// IDX
        /// </summary>
        [JsonProperty]
        public int Idx { get => GetInt("idx"); set => SetValue(value, "idx"); }
        /// <summary>
        /// ITEM_VALUE
        /// </summary>
        [JsonProperty]
        public string ItemValue { get => GetString("itemValue"); set => SetValue(value, "itemValue"); }
    }
}
