/*
 * Links an internal department code to a local department code for one medical institution, kept
 * as entries of the inherited DictionaryModel store.
 */
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// IsEnable is a string stored under the snake_case key "is_enable", not a bool, so an enabled
    /// check compares text values rather than testing a flag.
    /// </summary>
    public class ThirdDeptRelation : DictionaryModel
    {
        /// <summary>
        /// 内部科室代码
        /// </summary>
        [JsonProperty]
        public string CoreDeptCode { get { return this.GetString("CoreDeptCode"); } set { this.SetValue(value, "CoreDeptCode"); } }

        /// <summary>
        /// 本地科室代码
        /// </summary>
        [JsonProperty]
        public string HisDeptCode { get { return this.GetString("HisDeptCode"); } set { this.SetValue(value, "HisDeptCode"); } }

        /// <summary>
        /// 医疗机构代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get { return this.GetString("HospitalCode"); } set { this.SetValue(value, "HospitalCode"); } }

        /// <summary>
        /// 是否启用
        /// </summary>
        [JsonProperty]
        public string IsEnable { get { return this.GetString("is_enable"); } set { this.SetValue(value, "is_enable"); } }
    }
}
