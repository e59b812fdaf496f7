using RenneZa.His.Models.Db;
using Newtonsoft.Json;

namespace RenneZa.His.Models.View
{
    /// <summary>
    /// 盘点记录明细扩充类
    /// </summary>
    public class YfSamplingDetailExt : YfSamplingDetail
    {
		/// <summary>
        /// 查询选中
        /// </summary>
        public bool IsSelected { get { return GetBool(nameof(IsSelected)); } set { SetValue(value, nameof(IsSelected)); } }

        /// <summary>
        /// 药房Id(YF_PHARMACY.ID)
        /// </summary>
        [JsonProperty]
        public long PharmacyId { get { return GetLong(nameof(PharmacyId)); } set { SetValue(value, nameof(PharmacyId)); } }

        /// <summary>
        /// 住院患者挂号记录Id
        /// </summary>
        public string RegisterId { get{ return GetString(nameof(RegisterId)); } set{ SetValue(value, nameof(RegisterId));} } 

    }
}
