/*
 * Wraps the equipment record with validated input properties: each setter stores the raw input
 * under its own name, then runs a check that returns an error message or null. Only when the check
 * passes does the setter copy the value into the matching inherited field (Name, TypeId,
 * InterfaceType, InterfaceParam, PortOrPath, CommunicationSpeed). The interface type also sets
 * PortOrPathTitle and IsSerialSvr. The PortOrPathExt and BandRate checks read that type, so
 * MonitorType should be set before them.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class BaseEquipInfo : DbBaseEquipInfo
    {
        [Validate]
        public string EquipName
        {
            get { return GetString(nameof(EquipName)); }
            set
            {
                // The raw input is stored before the check, so the getter returns it even when the
                // check fails, while the inherited Name keeps its previous value.
                SetValue(value, nameof(EquipName));
                Validate(new Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                        return "设备名称不能为空！";
                    Name = value;
                    return null;
                } }, nameof(EquipName));
            }
        }
        [Validate]
        public string TestTypeId
        {
            get { return GetString(nameof(TestTypeId)); }
            set
            {
                SetValue(value, nameof(TestTypeId));
                Validate(new Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                        return "检验类型不能为空！";
                    TypeId = value;
                    return null;
                } }, nameof(TestTypeId));
            }
        }
        [Validate]
        public string MonitorType
        {
            get { return GetString(nameof(MonitorType)); }
            set
            {
                SetValue(value, nameof(MonitorType));
                Validate(new Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                        return "接口类型不能为空！";
                    // Picks the label for the connection field by interface type: file read,
                    // database read and the serial service each get their own label, and any other
                    // type falls back to the port label.
                    InterfaceType = value;
                    if (LisConstant.ReadFile.Equals(InterfaceType))
                        PortOrPathTitle = "文件路径：";
                    else if (LisConstant.ReadDb.Equals(InterfaceType))
                        PortOrPathTitle = "数据库连接语句：";
                    else if (LisConstant.SerialSvr.Equals(InterfaceType))
                        PortOrPathTitle = "协议通信服务名称：";
                    else
                        PortOrPathTitle = " 端口：";
                    // BandRate likewise applies its check only when MonitorType is the serial
                    // service.
                    IsSerialSvr = LisConstant.SerialSvr.Equals(InterfaceType);
                    return null;
                } }, nameof(MonitorType));
            }
        }
        [Validate]
        public string MonitorClass
        {
            get { return GetString(nameof(MonitorClass)); }
            set
            {
                SetValue(value, nameof(MonitorClass));
                Validate(new Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                        return "通信类不能为空！";
                    InterfaceParam = value;
                    return null;
                } }, nameof(MonitorClass));
            }
        }
        [Validate]
        public string PortOrPathExt
        {
            get { return GetString(nameof(PortOrPathExt)); }
            set
            {
                SetValue(value, nameof(PortOrPathExt));
                Validate(new Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                        return "连接信息！";
                    // Only types other than file, database and serial service need a numeric port,
                    // judged by the InterfaceType stored when MonitorType last passed its check.
                    if (!LisConstant.ReadFile.Equals(InterfaceType) && !LisConstant.ReadDb.Equals(InterfaceType) && !LisConstant.SerialSvr.Equals(InterfaceType))
                    {
                        // Accepts non-negative integers: "9100" and "0" pass, while "-1" and
                        // "COM1" fail and leave PortOrPath unchanged.
                        if (!int.TryParse(value, out int intSql) || (intSql < 0))
                            return "端口格式必须为数字！";
                    }
                    PortOrPath = value;
                    return null;
                } }, nameof(PortOrPathExt));
            }
        }
        [Validate]
        public string BandRate
        {
            get { return GetString(nameof(BandRate)); }
            set
            {
                SetValue(value, nameof(BandRate));
                Validate(new Func<string>[] { () =>
                {
                    // For any other type, a blank rate passes and CommunicationSpeed is left
                    // untouched.
                    if (LisConstant.SerialSvr.Equals(MonitorType))
                    {
                        if (string.IsNullOrWhiteSpace(value))
                            return "连接信息！";
                        CommunicationSpeed = value;
                    }
                    return null;
                } }, nameof(BandRate));
            }
        }

        public string PortOrPathTitle
        {
            // Falls back to the port label when MonitorType has not yet set a title.
            get { return (string)GetValue(nameof(PortOrPathTitle)) ?? " 端口："; }
            set { SetValue(value, nameof(PortOrPathTitle)); }
        }

        public bool IsSerialSvr
        {
            get { return GetBool(nameof(IsSerialSvr)); }
            set { SetValue(value, nameof(IsSerialSvr)); }
        }

        public override bool Validate()
        {
            if (!base.Validate())
                return false;
            return true;
        }
    }
}
