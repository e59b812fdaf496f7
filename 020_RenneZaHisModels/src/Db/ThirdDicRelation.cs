/*
 * Maps a HIS code to a HIS JqCode, with an optional remark, as string entries of the inherited
 * DictionaryModel store.
 */
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Keys match the property names except for Remark, which reads and writes the lowercase key
    /// "remark".
    /// </summary>
    public class ThirdDicRelation : DictionaryModel
    {
        /// <summary>
        /// HIS代码
        /// </summary>
        [JsonProperty]
        public string HisCode { get { return this.GetString("HisCode"); } set { this.SetValue(value, "HisCode"); } }

        /// <summary>
        /// HIS聚群代码
        /// </summary>
        [JsonProperty]
        public string JqCode { get { return this.GetString("JqCode"); } set { this.SetValue(value, "JqCode"); } }

        /// <summary>
        /// 备注；
        /// </summary>
        [JsonProperty]
        public string Remark { get { return this.GetString("remark"); } set { this.SetValue(value, "remark"); } }
    }
}
