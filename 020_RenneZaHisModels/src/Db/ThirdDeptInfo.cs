/*
 * Represents an internal department record with pinyin and wubi lookup codes, each property
 * storing its value in the inherited DictionaryModel under a key identical to the property name.
 */
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// CoreCode and CoreName carry the same documentation as CoreDeptCode and CoreDeptName but use
    /// their own keys, so assigning one pair leaves the other unchanged; callers that need both
    /// pairs filled must set both.
    /// </summary>
    public class ThirdDeptInfo : DictionaryModel
    {
        /// <summary>
        /// 内部科室代码
        /// </summary>
        [JsonProperty]
        public string CoreDeptCode { get { return this.GetString("CoreDeptCode"); } set { this.SetValue(value, "CoreDeptCode"); } }

        /// <summary>
        /// 内部科室名称
        /// </summary>
        [JsonProperty]
        public string CoreDeptName { get { return this.GetString("CoreDeptName"); } set { this.SetValue(value, "CoreDeptName"); } }

        /// <summary>
        /// 内部科室代码
        /// </summary>
        [JsonProperty]
        public string CoreCode { get { return this.GetString("CoreCode"); } set { this.SetValue(value, "CoreCode"); } }

        /// <summary>
        /// 内部科室名称
        /// </summary>
        [JsonProperty]
        public string CoreName { get { return this.GetString("CoreName"); } set { this.SetValue(value, "CoreName"); } }

        /// <summary>
        /// 拼音
        /// </summary>
        [JsonProperty]
        public string PyCode { get { return this.GetString("PyCode"); } set { this.SetValue(value, "PyCode"); } }

        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode { get { return this.GetString("WbCode"); } set { this.SetValue(value, "WbCode"); } }
    }
}
