/*
 * Validates barcode numbering settings: the length must lie in 4 to 20, the initial barcode must
 * be non-blank and no longer than that length, and the current barcode must match the length
 * exactly. Checks stop at the first failure.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class EquipMachineNumber : DbEquipMachineNumber
    {
        public override bool Validate()
        {
            if (this.MachineLength > 20 || this.MachineLength < 4)
            {
                SetError(nameof(MachineLength), new[] { "请设置条码长度，范围4~20！" });
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.MachineMin))
            {
                SetError(nameof(MachineMin), new[] { "请设置初始条码！" });
                return false;
            }
            if (this.MachineMin.Length > this.MachineLength)
            {
                SetError(nameof(MachineMin), new[] { "请设置初始条码！" });
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.MachineNumber))
            {
                SetError(nameof(MachineNumber), new[] { "请设置当前条码！" });
                return false;
            }
            // With length 8, "00001001" passes while "1001" fails, although "1001" is accepted as
            // the initial value.
            if (this.MachineNumber.Length != this.MachineLength)
            {
                SetError(nameof(MachineNumber), new[] { "请设置初始条码！" });
                return false;
            }
            return base.Validate();
        }
    }
}
