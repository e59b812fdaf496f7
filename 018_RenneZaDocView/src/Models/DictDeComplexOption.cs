/*
 * Puts typed, JSON-serialized properties over the inherited key-value store for an option record.
 * Each getter and setter shares one key, and Idx alone reads as a nullable.
 */
using Newtonsoft.Json;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// The option's own key set includes deCID, which is absent from the other two models.
    /// </summary>
    public class DictDeComplexOption : RenneZa.Common.Model.DictionaryModel
    {
        /// <summary>
        /// DeId is a long under deCID, while Id below is an int under deId.
        /// </summary>
        [JsonProperty]
        public long DeId { get { return GetLong("deCID"); } set { SetValue(value, "deCID"); } }

        [JsonProperty]
        public int Id { get { return GetInt("deId"); } set { SetValue(value, "deId"); } }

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
        /// 定义场所代码，区分不同医疗机构的数据源
        /// </summary>
        [JsonProperty]
        public string HospCode { get { return GetString("deCode"); } set { SetValue(value, "deCode"); } }

        /// <summary>
        /// This casts the raw stored object to int?, which yields null when that object is null and
        /// throws InvalidCastException when it is not a boxed int.
        /// </summary>
        [JsonProperty]
        public int? Idx { get { return (int?)GetValue("deIdx"); } set { SetValue(value, "deIdx"); } }

        public DictDeComplexOption()
            :base()
        {

        }
    }
}
