/*
 * Validates a device channel mapping. It requires the hospital equipment id, the equipment channel
 * name and the change channel name, in that order. The first empty one gets the only error and
 * stops validation before the base checks run.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class ProjectChange : DbProjectChange
    {
        public override bool Validate()
        {
            if (string.IsNullOrEmpty(HospitalEquipId))
            {
                SetError(nameof(HospitalEquipId), "设备不能为空");
                return false;
            }

            if (string.IsNullOrEmpty(EquipChannelName))
            {
                SetError(nameof(EquipChannelName), "设备通道名称不能为空");
                return false;
            }

            if (string.IsNullOrEmpty(ChangeChannelName))
            {
                SetError(nameof(ChangeChannelName), "通道名称不能为空");
                return false;
            }
            return base.Validate();
        }
    }
}
