/*
 * Holds one outpatient insurance registration entry as a JSON-serializable record keyed by the
 * outpatient serial number, institution code and personal code. Each property reads and writes
 * through DictionaryModel's GetString and SetValue, and each is marked with JsonProperty for
 * Newtonsoft.Json.
 */
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Every property is a string, including Value, so a numeric value is kept as text, and any
    /// parsing falls to the code that reads it. Code, Name and Value sit beside ValueCode, and
    /// GroupId beside GroupName.
    /// </summary>
    public class YbMzDjsrxx : DictionaryModel
    {
        /// <summary>门诊流水号</summary>
        [JsonProperty]
        public string Mzlsh { get => GetString(); set => SetValue(value); }

        /// <summary>医疗机构经办机构编号  </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString(); set => SetValue(value); }

        /// <summary>个人编码    </summary>
        [JsonProperty]
        public string Grbm { get => GetString(); set => SetValue(value); }
        /// <summary>医疗类型</summary>
        [JsonProperty]
        public string YlType { get => GetString(); set => SetValue(value); }
        /// <summary>编码</summary>
        [JsonProperty]
        public string Code { get => GetString(); set => SetValue(value); }
        /// <summary>名称</summary>
        [JsonProperty]
        public string Name { get => GetString(); set => SetValue(value); }
        /// <summary>数值  </summary>
        [JsonProperty]
        public string Value { get => GetString(); set => SetValue(value); }
        /// <summary>医保登记流水号 </summary>
        [JsonProperty]
        public string YbDjlsh { get => GetString(); set => SetValue(value); }
        /// <summary>险种 险种编码   </summary>
        [JsonProperty]
        public string GroupId { get => GetString(); set => SetValue(value); }
        /// <summary>险种名称</summary>
        [JsonProperty]
        public string GroupName { get => GetString(); set => SetValue(value); }
        /// <summary>数值编码</summary>
        [JsonProperty]
        public string ValueCode { get => GetString(); set => SetValue(value); }
    }
}
