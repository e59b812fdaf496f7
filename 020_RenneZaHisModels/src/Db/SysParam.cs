/*
 * Holds one system parameter row as a keyed dictionary: every property reads and writes an entry
 * of the inherited DictionaryModel store under a lowercase or snake_case key, and Newtonsoft.Json
 * serializes each marked property by its property name.
 */
using System;


using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// CreateTime unboxes whatever object is stored under "create_time", so that entry must be null
    /// or a boxed DateTime; a string or long there makes the cast throw InvalidCastException when
    /// the property is read.
    /// </summary>
    public class SysParam : DictionaryModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty]
        public int Id { get { return GetInt("id"); } set { this.SetValue(value, "id"); } }

        /// <summary>
        /// 系统名
        /// </summary>
        [JsonProperty]
        public string Sysname { get { return GetString("sysname"); } set { this.SetValue(value, "sysname"); } }

        /// <summary>
        /// 系统参数
        /// </summary>
        [JsonProperty]
        public string Sysvalue { get { return GetString("sysvalue"); } set { this.SetValue(value, "sysvalue"); } }

        /// <summary>
        /// 参数说明
        /// </summary>
        [JsonProperty]
        public string Sysexplain { get { return GetString("sysexplain"); } set { this.SetValue(value, "sysexplain"); } }

        /// <summary>
        /// 医疗机构代码
        /// </summary>
        [JsonProperty]
        public string Choscode { get { return GetString("choscode");} set { this.SetValue(value, "choscode"); } }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? CreateTime { get { return (DateTime?)this.GetValue("create_time"); } set { this.SetValue(value, "create_time"); } }
    }
}
