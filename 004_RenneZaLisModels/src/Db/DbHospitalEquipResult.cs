/*
 * Describes one result received from a device and keeps it in the base class's value store, like
 * the other Db models here. Each property maps to a string key through a typed getter and the
 * shared SetValue setter. The device, hospital and result text are kept as strings, and only the
 * receive time is typed as a DateTime.
 */
using Newtonsoft.Json;
using System;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 设备结果信息
    /// </summary>
    public class DbHospitalEquipResult : DbAttributeBaseModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("Id"); }
            set { SetValue(value, "Id"); }
        }

        /// <summary>
        /// 设备ID
        /// </summary>
        [JsonProperty]
        public string HospitalEquipId
        {
            // Holds the device Id as a plain string; nothing in this class checks that it refers
            // to an existing device.
            get { return GetString("HospitalEquipId"); }
            set { SetValue(value, "HospitalEquipId"); }
        }

        /// <summary>
        /// 机构编码：院所分配唯一识别码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 接收时间
        /// </summary>
        [JsonProperty]
        public DateTime ReceiveDate
        {
            // Only this property is read with GetDateTime, while the setter hands the DateTime to
            // the same SetValue that the string properties use.
            get { return GetDateTime("ReceiveDate"); }
            set { SetValue(value, "ReceiveDate"); }
        }

        /// <summary>
        /// 仪器编号
        /// </summary>
        [JsonProperty]
        public string MachineNumber
        {
            get { return GetString("MachineNumber"); }
            set { SetValue(value, "MachineNumber"); }
        }

        /// <summary>
        /// 设备采集日期时间
        /// </summary>
        [JsonProperty]
        public string MachineDate
        {
            // Unlike ReceiveDate, the device's collection time is kept as a string, so no date
            // parsing or conversion happens in this class.
            get { return GetString("MachineDate"); }
            set { SetValue(value, "MachineDate"); }
        }

        /// <summary>
        /// 通道名称
        /// </summary>
        [JsonProperty]
        public string ChannelName
        {
            get { return GetString("ChannelName"); }
            set { SetValue(value, "ChannelName"); }
        }

        /// <summary>
        /// 项目结果
        /// </summary>
        [JsonProperty]
        public string ProjectResult
        {
            get { return GetString("ProjectResult"); }
            set { SetValue(value, "ProjectResult"); }
        }

        /// <summary>
        /// 结果备注
        /// </summary>
        [JsonProperty]
        public string ResultRemark
        {
            get { return GetString("ResultRemark"); }
            set { SetValue(value, "ResultRemark"); }
        }

    }
}
