/*
 * Represents one department-attribute record as properties over DictionaryModel's keyed values.
 * Service is the only numeric field; the others are strings read with GetString.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// 科室属性表
    public class BaseDeptAtrr : DictionaryModel
    {
        /// 科室编码
        [JsonProperty]
        public string Code
        {
           
            get { return GetString("CODE"); }
            set { SetValue(value, "CODE"); }
        }
        /// 科室名称
        [JsonProperty]
        public string Name
        {
           
            get { return GetString("NAME"); }
            set { SetValue(value, "NAME"); }
        }
        /// 拼音码
        [JsonProperty]
        public string InputCode
        {
           
            get { return GetString("INPUT_CODE"); }
            set { SetValue(value, "INPUT_CODE"); }
        }
        /// 所属科室
        [JsonProperty]
        public long? Service
        {
            
            // Unboxing cast: SERVICE must hold a boxed long or null. An int 12 stored under this
            // key throws InvalidCastException instead of widening to 12L.
            get { return (long?) GetValue("SERVICE"); }
            set { SetValue(value, "SERVICE"); }
        }
        /// 备注
        [JsonProperty]
        public string Remark
        {
            
            get { return GetString("REMARK"); }
            set { SetValue(value, "REMARK"); }
        }
    }
}
