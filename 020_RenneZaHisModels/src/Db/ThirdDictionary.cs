/*
 * Describes one entry of a named code table, pairing a table code and name with an internal code,
 * an internal name and free-form fields, all stored as strings in the inherited DictionaryModel
 * under camelCase or lowercase keys.
 */
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Every property here goes through GetString, so no unboxing cast is involved; values such as
    /// the booking kind in Reserved1 are kept as text like "0", "1" or "2", not as numbers.
    /// </summary>
    public class ThirdDictionary : DictionaryModel
    {
        /// <summary>
        /// 表名
        /// </summary>
        [JsonProperty]
        public string TableCode { get { return this.GetString("tableCode"); } set { this.SetValue(value, "tableCode"); } }

        /// <summary>
        /// 表名称
        /// </summary>
        [JsonProperty]
        public string TableName { get { return this.GetString("tableName"); } set { this.SetValue(value, "tableName"); } }

        /// <summary>
        /// 内部代码
        /// </summary>
        [JsonProperty]
        public string Code { get { return this.GetString("code"); } set { this.SetValue(value, "code"); } }

        /// <summary>
        /// 内部名称
        /// </summary>
        [JsonProperty]
        public string Name { get { return this.GetString("name"); } set { this.SetValue(value, "name"); } }

        /// <summary>
        /// 备注；
        /// </summary>
        [JsonProperty]
        public string Remark { get { return this.GetString("remark"); } set { this.SetValue(value, "remark"); } }

        /// <summary>
        /// 预约  0：预约检查    1：预约挂号    2：预约手术
        /// </summary>
        [JsonProperty]
        public string Reserved1 { get { return this.GetString("reserved1"); } set { this.SetValue(value, "reserved1"); } }

        /// <summary>
        /// Second reserved text field, stored under "reserved2"; the code gives it no meaning.
        /// </summary>
        [JsonProperty]
        public string Reserved2 { get { return this.GetString("reserved2"); } set { this.SetValue(value, "reserved2"); } }

        /// <summary>
        /// Usage flag kept as a string under the key "useFlag".
        /// </summary>
        [JsonProperty]
        public string UseFlag { get { return this.GetString("useFlag"); } set { this.SetValue(value, "useFlag"); } }

        /// <summary>
        /// Text stored under the lowercase key "hiscontent".
        /// </summary>
        [JsonProperty]
        public string Hiscontent { get { return this.GetString("hiscontent"); } set { this.SetValue(value, "hiscontent"); } }

    }
}
