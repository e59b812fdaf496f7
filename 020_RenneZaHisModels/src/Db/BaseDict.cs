/*
 * Models one data-dictionary entry, grouped by DictGrpId and stored through DictionaryModel's
 * key-value accessors. The nullable ints are read by unboxing casts, the strings by GetString, and
 * the flag by GetBool. Fixed is stored under a key whose spelling differs from its property name.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// 数据字典表
    public class BaseDict : DictionaryModel
    {
        /// 字典分组ID
        [JsonProperty]
        public long DictGrpId
        {
           
            get { return GetLong("DICT_GRP_ID"); }
            set { SetValue(value, "DICT_GRP_ID"); }
        }
        /// 字典编码
        [JsonProperty]
        public string DictCode
        {
           
            get { return GetString("DICT_CODE"); }
            set { SetValue(value, "DICT_CODE"); }
        }
        /// 字典名称
        [JsonProperty]
        public string DictDesc
        {
           
            get { return GetString("DICT_DESC"); }
            set { SetValue(value, "DICT_DESC"); }
        }
        /// 拼音码
        [JsonProperty]
        public string PyCode
        {
            
            get { return GetString("PY_CODE"); }
            set { SetValue(value, "PY_CODE"); }
        }
        /// 是否固定              1：是；0：否
        [JsonProperty]
        public int? Fixed
        {
            
            // Fixed maps to the key IS_FIX, not FIXED, so raw rows or key lookups must use IS_FIX.
            // The cast also requires a boxed int or null.
            get { return (int?) GetValue("IS_FIX"); }
            set { SetValue(value, "IS_FIX"); }
        }
        /// 默认值（只有固定字典有此字段）
        [JsonProperty]
        public int? DefValue
        {
            
            // DefValue and OrdId use the same int? unboxing as Fixed. A value stored as long or
            // decimal under DEF_VALUE or ORD_ID throws on read.
            get { return (int?) GetValue("DEF_VALUE"); }
            set { SetValue(value, "DEF_VALUE"); }
        }
        /// 排序
        [JsonProperty]
        public int? OrdId
        {
            
            get { return (int?) GetValue("ORD_ID"); }
            set { SetValue(value, "ORD_ID"); }
        }
        /// 父节点编码（项目及项目分类类型的词典）
        [JsonProperty]
        public string PtCode
        {
            
            get { return GetString("PT_CODE"); }
            set { SetValue(value, "PT_CODE"); }
        }
        /// 业务类型
        [JsonProperty]
        public string BaCode
        {
           
            get { return GetString("BA_CODE"); }
            set { SetValue(value, "BA_CODE"); }
        }
        /// 是否启用
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsUse
        {
           
            // Unlike the nullable IsUse in BaseDcitExplanation, this one is a plain bool read
            // through GetBool, so callers never see null here. The value returned for an absent
            // key comes from GetBool.
            get { return GetBool("IS_USE"); }
            set { SetValue(value, "IS_USE"); }
        }
    }
}
