/*
 * Holds one chronic-disease dictionary entry as string fields kept in the inherited
 * DictionaryModel storage rather than in backing fields. Each property reads with GetString and
 * writes with SetValue under a key equal to its own name. Because [JsonProperty] gives no explicit
 * name, Newtonsoft.Json uses that same property name in JSON.
 */
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  慢性病字典
    /// </summary>
    public class YbDictChronicDise : DictionaryModel
    {
        /// <summary>
        /// 地区编码(医保区）AreaCode
        /// </summary>
       [JsonProperty]
        public string AreaCode
        {
            // The compiler does not tie the key string to the property name. If AreaCode is
            // renamed, change the getter and setter keys together, or reads will look under a
            // different key than writes used.
            get { return base.GetString("AreaCode"); }
            set { SetValue(value, "AreaCode"); }
        }

        /// <summary>
        /// 病种编号
        /// </summary>
       [JsonProperty]
        public string Code
        {
            get { return base.GetString("Code"); }
            set { SetValue(value, "Code"); }
        }

        /// <summary>
        /// 名称
        /// </summary>
       [JsonProperty]
        public string Name
        {
            get { return base.GetString("Name"); }
            set { SetValue(value, "Name"); }
        }

        /// <summary>
        /// 国家编码
        /// </summary>
       [JsonProperty]
        public string CountryCode
        {
            get { return base.GetString("CountryCode"); }
            set { SetValue(value, "CountryCode"); }
        }

        /// <summary>
        /// 国家名称
        /// </summary>
       [JsonProperty]
        public string CountryName
        {
            get { return base.GetString("CountryName"); }
            set { SetValue(value, "CountryName"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
       [JsonProperty]
        public string Mark
        {
            get { return base.GetString("Mark"); }
            set { SetValue(value, "Mark"); }
        }
       

    }
}
