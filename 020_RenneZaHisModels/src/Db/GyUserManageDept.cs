using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// HIS管理医生科室对应表
    /// </summary>
    public class GyUserManageDept : DictionaryModel
    {
        /// <summary>
        /// 内部编码
        /// </summary>
        [JsonProperty]
        public long UserId{ get { return this.GetLong("UserId"); } set { this.SetValue(value, "UserId"); }}
        /// <summary>
        /// 科室编码
        /// </summary>
        [JsonProperty]
        public long DeptId{ get { return this.GetLong("DeptId"); } set { this.SetValue(value, "DeptId"); }}
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode{ get { return this.GetString("HospitalCode"); } set { this.SetValue(value, "HospitalCode"); }}
    }
}
