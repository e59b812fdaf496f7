/*
 * Holds one dictionary-explanation record, tied to a dictionary group through DictGrpId, in the
 * DictionaryModel key store. Each property proxies one upper-case key and is serialized under its
 * own property name.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// 字典说明表
    public class BaseDcitExplanation: DictionaryModel
    {
        /// 字典分组ID
        [JsonProperty]
        public long DictGrpId
        {
           
            get { return GetLong("DICT_GRP_ID"); }
            set { SetValue(value, "DICT_GRP_ID"); }
        }
        /// 备注
        [JsonProperty]
        public string Remark
        {
            
            get { return GetString("REMARK"); }
            set { SetValue(value, "REMARK"); }
        }
        /// 是否启用
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsUse
        {
            
            // IsUse is nullable and read by unboxing, so IS_USE must contain a boxed bool or null.
            // The JavaBoolConvert attribute applies only when this property is converted to or
            // from JSON, not to what SetValue stores.
            get { return (bool?) GetValue("IS_USE"); }
            set { SetValue(value, "IS_USE"); }
        }
        /// 拼音码
        [JsonProperty]
        public string PyCode
        {
            
            get { return GetString("PY_CODE"); }
            set { SetValue(value, "PY_CODE"); }
        }
        /// 使用范围
        [JsonProperty]
        public string UseRange
        {
            
            get { return GetString("USE_RANGE"); }
            set { SetValue(value, "USE_RANGE"); }
        }
        /// 备用
        [JsonProperty]
        public string Memo
        {
            
            get { return GetString("MEMO"); }
            set { SetValue(value, "MEMO"); }
        }
    }
}
