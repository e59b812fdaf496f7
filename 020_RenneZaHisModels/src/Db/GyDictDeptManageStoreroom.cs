using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 科室_可管理库房
    /// GY_DICT_DEPT_MANAGE_STOREROOM
    /// </summary>
    public class GyDictDeptManageStoreroom : DictionaryModel
    {
        /// <summary>
        /// DEPT_ID
        /// 科室ID
        /// </summary>
        [JsonProperty]
        public long DeptId { get => GetLong(); set => SetValue(value); }
        /// <summary>
        /// KF_ID
        /// 库房ID
        /// </summary>
        [JsonProperty]
        public long KfId { get => GetLong(); set => SetValue(value); }
        /// <summary>
        /// HOSPITAL_CODE
        /// 院代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString(); set => SetValue(value); }
    }
}
