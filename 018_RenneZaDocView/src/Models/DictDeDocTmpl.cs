/*
 * Holds one entry of the document-template dictionary as a typed view over the key-value store
 * inherited from DictionaryModel. No property has a field of its own. Each getter reads, and each
 * setter writes, the base store under a fixed camelCase key, so a get returns whatever was last
 * stored under that key by any code. JsonProperty is given no name, so Newtonsoft.Json writes each
 * property under its property name. The boolean and date properties go through JavaBoolConvert and
 * JavaDateTimeConvert instead of the default converters.
 */
using System;
using RenneZa.Common.Model;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 电子病历文档模板数据字典
    /// </summary>
	public class DictDeDocTmpl : DictionaryModel
	{
        /// <summary>
        ///编号
        /// </summary>
        [JsonProperty]
        public long Id
        {
            get
            {
                // Reads the "id" entry as a long through the base accessor. The key string here
                // and in the setter must stay identical, or writes and reads go to different
                // entries.
                return GetLong("id");
            }
            set
            {
                SetValue(value, "id");
            }
        }
        
        /// <summary>
        ///父编号
        /// </summary>
        [JsonProperty]
        public Int64 Pid
        {
            get
            {
                // Pid is declared Int64, the same type as long, so it uses the same GetLong
                // accessor as Id under its own "pid" key.
                return GetLong("pid");
            }
            set
            {
                SetValue(value, "pid");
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
        ///显示序号
        /// </summary>
        [JsonProperty]
        public Int32 Idx
        {
            get
            {
                // Display order is kept as a 32-bit int through GetInt, not the long accessor used
                // for the id fields.
                return GetInt("idx");
            }
            set
            {
                SetValue(value, "idx");
            }
        }
        
        /// <summary>
        ///科室编号
        /// </summary>
        [JsonProperty]
        public Int64 DeptId
        {
            get
            {
                return GetLong("deptId");
            }
            set
            {
                SetValue(value, "deptId");
            }
        }
        
        /// <summary>
        ///模板分类
        /// </summary>
        [JsonProperty]
        public Int32 Type
        {
            get
            {
                return GetInt("type");
            }
            set
            {
                SetValue(value, "type");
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
                // The store is read directly with GetBool. Only JSON reading and writing of this
                // property passes through JavaBoolConvert.
                return GetBool("isEnable");
            }
            set
            {
                SetValue(value, "isEnable");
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
        ///用户编号
        /// </summary>
        [JsonProperty]
        public Int64? UserId
        {
            get
            {
                // Unlike the other numeric fields, this reads the raw object and unboxes it to a
                // nullable long, so a stored null comes back as null rather than a number. The
                // cast succeeds only when the stored object is null or a boxed long; a boxed int,
                // for example, throws InvalidCastException.
                return (Int64?)GetValue("userId");
            }
            set
            {
                SetValue(value, "userId");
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
                // Serialization takes this DateTime from GetDateTime and hands it to
                // JavaDateTimeConvert. Deserialization writes the converted value back through the
                // setter.
                return GetDateTime("updateTime");
            }
            set
            {
                SetValue(value, "updateTime");
            }
        }
        
        /// <summary>
        ///医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get
            {
                return GetString("hospCode");
            }
            set
            {
                SetValue(value, "hospCode");
            }
        }
	}
}
