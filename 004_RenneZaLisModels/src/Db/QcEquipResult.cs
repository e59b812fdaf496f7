namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 仪器质控结果
    /// </summary>
    public class QcEquipResult : DbAttributeBaseModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Id { get { return GetString("Id"); } set { SetValue(value, "Id"); } }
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
        /// 仪器测试号
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string MachineNumber { get { return GetString("MachineNumber"); } set { SetValue(value, "MachineNumber"); } }
        /// <summary>
        /// 仪器日期
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string MachineDate { get { return GetString("MachineDate"); } set { SetValue(value, "MachineDate"); } }
        /// <summary>
        /// 通道名称（质控品名称）
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ChannelName { get { return GetString("ChannelName"); } set { SetValue(value, "ChannelName"); } }
        /// <summary>
        /// 项目结果
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ProjectResult { get { return GetString("ProjectResult"); } set { SetValue(value, "ProjectResult"); } }
        /// <summary>
        /// 通道结果
        /// </summary>
        public double ChannelResult { get { return GetDouble("ChannelResult"); } set { SetValue(value, "ChannelResult"); } }
        /// <summary>
        /// 失控规则
        /// </summary>
        public string OutControlRule { get { return GetString("OutControlRule"); } set { SetValue(value, "OutControlRule"); } }
        /// <summary>
        /// 是否失控
        /// </summary>
        public bool IsOutControl { get { return GetBool("IsOutControl"); } set { SetValue(value, "IsOutControl"); if (value) OutControlInfo = "失控"; } }
        /// <summary>
        /// 失控结果
        /// </summary>
        public string OutControlInfo { get { return ((string)GetValue("OutControlInfo")) ?? "在控"; } set { SetValue(value, "OutControlInfo"); } }
    }
}
