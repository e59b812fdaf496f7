/*
 * Holds one business-paper index entry, including the paper size, as a typed view over the
 * key-value store inherited from DictionaryModel. No property has a field of its own: the getter
 * reads and the setter writes the base store under a fixed camelCase key. Values are therefore
 * shared with any code using the same keys. Unlike the template and macro dictionaries, the
 * identifier is a string read with GetString. Boolean flags and the update time are serialized
 * through JavaBoolConvert and JavaDateTimeConvert.
 */
using System;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 业务用纸索引数据字典
    /// </summary>
	public class DictPaper : DictionaryModel
	{
        /// <summary>
        ///编号
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                // The id goes through GetString, not GetLong, so it is not limited to numeric
                // values.
                return GetString("id");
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
        ///用纸宽度
        /// </summary>
        [JsonProperty]
        public Int32 Width
        {
            get
            {
                // Width and height are separate int entries read with GetInt. The model keeps no
                // unit and does not check that either value is positive.
                return GetInt("width");
            }
            set
            {
                SetValue(value, "width");
            }
        }
        
        /// <summary>
        ///用纸高度
        /// </summary>
        [JsonProperty]
        public Int32 Height
        {
            get
            {
                return GetInt("height");
            }
            set
            {
                SetValue(value, "height");
            }
        }
        
        /// <summary>
        ///备注
        /// </summary>
        [JsonProperty]
        public String Remark
        {
            get
            {
                return GetString("remark");
            }
            set
            {
                SetValue(value, "remark");
            }
        }
        
        /// <summary>
        ///是否内置
        /// </summary>
        [JsonProperty]
		[JsonConverter(typeof(JavaBoolConvert))]
        public Boolean IsSys
        {
            get
            {
                // IsSys and IsEnable are independent flags stored under "isSys" and "isEnable", so
                // setting one does not change the other.
                return GetBool("isSys");
            }
            set
            {
                SetValue(value, "isSys");
            }
        }
        
        /// <summary>
        ///是否启用
        /// </summary>
        [JsonProperty]
		[JsonConverter(typeof(JavaBoolConvert))]
        public Boolean IsEnable
        {
            get
            {
                return GetBool("isEnable");
            }
            set
            {
                SetValue(value, "isEnable");
            }
        }
        
        /// <summary>
        ///更新时间
        /// </summary>
        [JsonProperty]
		[JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime UpdateTime
        {
            get
            {
                // The update time is read with GetDateTime and, in JSON, passes through
                // JavaDateTimeConvert in both directions.
                return GetDateTime("updateTime");
            }
            set
            {
                SetValue(value, "updateTime");
            }
        }
	}
}
