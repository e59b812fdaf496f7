/*
 * Holds one department macro-element dictionary entry as a typed view over the key-value store
 * inherited from DictionaryModel. Every property reads through GetLong, GetString, GetInt or
 * GetBool and writes through SetValue, each under a fixed camelCase key. There are no fields of
 * its own, and a get returns what was last set under the same key. Newtonsoft.Json serializes each
 * property under its property name, because JsonProperty is given no name.
 */
using System;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 科室宏元素数据字典
    /// </summary>
	public class DictDeMacro : DictionaryModel
	{
        /// <summary>
        ///编号
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get
            {
                // Id is a long here, read with GetLong under "id".
                return GetLong("id");
            }
            set
            {
                SetValue(value, "id");
            }
        }
        
        /// <summary>
        ///名称
        /// </summary>
        [JsonProperty]
        public string Name
        {
            get
            {
                return GetString("name");
            }
            set
            {
                SetValue(value, "name");
            }
        }
        
        /// <summary>
        ///拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            get
            {
                return GetString("pyCode");
            }
            set
            {
                SetValue(value, "pyCode");
            }
        }
        
        /// <summary>
        ///五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode
        {
            get
            {
                return GetString("wbCode");
            }
            set
            {
                SetValue(value, "wbCode");
            }
        }
        
        /// <summary>
        ///国标编号
        /// </summary>
        [JsonProperty]
        public string StandardCode
        {
            get
            {
                // The standard code and the treatment code are separate string keys,
                // "standardCode" and "code", so changing one leaves the other untouched.
                return GetString("standardCode");
            }
            set
            {
                SetValue(value, "standardCode");
            }
        }
        
        /// <summary>
        ///诊疗编号
        /// </summary>
        [JsonProperty]
        public string Code
        {
            get
            {
                return GetString("code");
            }
            set
            {
                SetValue(value, "code");
            }
        }
        
        /// <summary>
        ///显示序号
        /// </summary>
        [JsonProperty]
        public Int32 Idx
        {
            get
            {
                return GetInt("idx");
            }
            set
            {
                SetValue(value, "idx");
            }
        }
        
        /// <summary>
        ///分类
        /// </summary>
        [JsonProperty]
		[JsonConverter(typeof(JavaBoolConvert))]
        public Boolean Type
        {
            get
            {
                // Type is declared Boolean and read with GetBool, so it can hold only two
                // categories. Its JSON form goes through JavaBoolConvert.
                return GetBool("type");
            }
            set
            {
                SetValue(value, "type");
            }
        }
        
        /// <summary>
        ///SQL脚本
        /// </summary>
        [JsonProperty]
        public string SqlScript
        {
            get
            {
                // The script is kept as plain text under "sqlScript". This model only stores and
                // returns it and runs nothing.
                return GetString("sqlScript");
            }
            set
            {
                SetValue(value, "sqlScript");
            }
        }
	}
}
