namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 质控项目
    /// </summary>
    public class QcProject : DbAttributeBaseModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Id { get { return GetString("Id"); } set { SetValue(value, "Id"); } }
        /// <summary>
        /// 样本Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string SampleId { get { return GetString("SampleId"); } set { SetValue(value, "SampleId"); } }
        /// <summary>
        /// 医院编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode { get { return GetString("HospitalCode"); } set { SetValue(value, "HospitalCode"); } }
        /// <summary>
        /// 医院设备Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HospitalEquipId { get { return GetString("HospitalEquipId"); } set { SetValue(value, "HospitalEquipId"); } }
        /// <summary>
        /// 项目Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ProjectId { get { return GetString("ProjectId"); } set { SetValue(value, "ProjectId"); } }
        /// <summary>
        /// 靶值
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string TargetValue { get { return GetString("TargetValue"); } set { SetValue(value, "TargetValue"); } }
        /// <summary>
        /// 标准差
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string StandardDeviation { get { return GetString("StandardDeviation"); } set { SetValue(value, "StandardDeviation"); } }
        /// <summary>
        /// CV
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Ccv { get { return GetString("Ccv"); } set { SetValue(value, "Ccv"); } }
        /// <summary>
        /// 备注
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Remark { get { return GetString("Remark"); } set { SetValue(value, "Remark"); } }
    }
}
