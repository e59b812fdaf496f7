using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// GyDictUserManageStoreroom  用户管理库
    /// </summary>
    public class GyDictUserManageStoreroom : DictionaryModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty]
        public long UserId { get => GetLong("UserId"); set => SetValue(value, "UserId"); }

        /// <summary>
        /// 药房ID
        /// </summary>
        [JsonProperty]
        public long KfId { get => GetLong("KfId"); set => SetValue(value, "KfId"); }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode { get => GetString("HospitalCode"); set => SetValue(value, "HospitalCode"); }
    }
}
