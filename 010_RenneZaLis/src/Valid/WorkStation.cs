/*
 * Workstation model that requires name, PC name, department, MAC and IP address to be non-empty
 * before deferring to base validation.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class WorkStation : DbWorkStation
    {
        public override bool Validate()
        {
            // Each check returns at the first empty field, so only one error is set per call;
            // whitespace-only values pass because IsNullOrEmpty is used.
            if (string.IsNullOrEmpty(this.Name))
            {
                this.SetError("Name", "工作站编码【工作站】<br/>请指定工作站编码");
                return false;
            }
            if (string.IsNullOrEmpty(this.PcName))
            {
                this.SetError("PcName", "工作站名称【工作站】<br/>请指定工作站名称");
                return false;
            }
            if (string.IsNullOrEmpty(this.DeptId))
            {
                this.SetError("DeptId", "科室编码【工作站】<br/>未指定科室编码");
                return false;
            }
            if (string.IsNullOrEmpty(this.Mac))
            {
                this.SetError("Mac", "工作站地址【工作站】<br/>未指定工作站Mac码");
                return false;
            }
            if (string.IsNullOrEmpty(this.IpAddress))
            {
                this.SetError("IpAddress", "工作站IP地址【工作站】<br/>未指定工作站IP地址");
                return false;
            }
            if (!base.Validate()) return false;
            return true;
        }
    }
}
