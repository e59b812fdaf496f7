/*
 * Adds edit-time helpers to the hospital equipment model. Choosing a monitor type sets the caption
 * for the port-or-path field and the serial-service flag. The port-or-path input is then checked
 * against that type before it is copied into PortOrPath. Validate enforces four required fields in
 * a fixed order, clears ProcessFunc and defers to the base checks.
 */
using System;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 医院设备 TB_HOSPITAL_EQUIP
    /// </summary>
    public class HospitalEquip : DbHospitalEquip
    {
        /// <summary>
        /// 监控类型
        /// </summary>
        [Common.Model.ValidateAttribute]
        public string MonitorType
        {
            get { return this.GetString("MonitorType"); }
            set
            {
                this.SetValue(value, "MonitorType");
                // Equals is called on the constant, so a null value matches nothing and falls
                // through to the port caption.
                if (LisConstant.ReadFile.Equals(value))
                {
                    PortOrPathTitle = "文件目录";
                }
                else if (LisConstant.ReadDb.Equals(value))
                {
                    PortOrPathTitle = "连接字符串";
                }
                else if (LisConstant.SerialSvr.Equals(value))
                {
                    PortOrPathTitle = "服务路径";
                }
                else
                {
                    PortOrPathTitle = "监控端口";
                }
                // Recomputed on every set, so switching away from the serial service clears the
                // flag.
                IsSerialSvr = LisConstant.SerialSvr.Equals(value);
            }
        }

        /// <summary>
        /// 端口或文件路径
        /// </summary>
        [Common.Model.ValidateAttribute]
        public string PortOrPathExt
        {
            get { return this.GetString("PortOrPathExt"); }
            set
            {
                this.SetValue(value, "PortOrPathExt");
                Validate(new Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return "监控端口不能为空";
                    }
                    // Only port-based types (anything other than file, database or serial service,
                    // null included) must parse as an integer: "8080" and "0" pass, "-1" and "abc"
                    // fail. For the other three any non-blank text is accepted. The rule uses
                    // whatever MonitorType holds when the check runs.
                    if (!LisConstant.ReadFile.Equals(MonitorType) && !LisConstant.ReadDb.Equals(MonitorType) && !LisConstant.SerialSvr.Equals(MonitorType))
                    {
                        if (!int.TryParse(value, out int port) || port < 0)
                        {
                            return "监控端口必须为0或为正整数";
                        }
                    }
                    PortOrPath = value;
                    return null;
                } }, "PortOrPathExt");
            }
        }

        /// <summary>
        /// 监控类型提示
        /// </summary>
        public string PortOrPathTitle
        {
            // Falls back to the port caption when no title has been set.
            get { return (string)this.GetValue("PortOrPathTitle") ?? "监控端口"; }
            set { this.SetValue(value, "PortOrPathTitle"); }
        }

        /// <summary>
        /// 是否串口服务
        /// </summary>
        public bool IsSerialSvr
        {
            get { return this.GetBool("IsSerialSvr"); }
            set { this.SetValue(value, "IsSerialSvr"); }
        }

        public override bool Validate()
        {
            // Checked in order EquipId, Name, WorkStationId, ReportName; the first null or empty
            // one sets its error and stops.
            if (string.IsNullOrEmpty(EquipId))
            {
                SetError("EquipId", "仪器编码不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(Name))
            {
                SetError("Name", "仪器名称不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(WorkStationId))
            {
                SetError("WorkStationId", "工作站不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(ReportName))
            {
                SetError("ReportName", "报告类型不能为空!");
                return false;
            }
            // ProcessFunc is reset to an empty string once the required fields pass, before the
            // base checks run.
            ProcessFunc = "";

            if (!base.Validate())
            {
                return false;
            }

            return true;
        }

    }
}
