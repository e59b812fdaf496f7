using Newtonsoft.Json;

namespace RenneZa.Admin.Model.Calling
{
    /// <summary>
    /// One calling display in the display-screen settings file: one JSON object per line, read back
    /// by the outpatient workstation as a calling display (queue, address, name, device type) plus
    /// the "deptId" key it filters departments by.
    /// </summary>
    public class CallingSetting
    {
        /// <summary>
        /// 队列号
        /// </summary>
        public int QueueId { get; set; }

        /// <summary>
        /// 屏幕IP
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// 屏幕端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 屏幕名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// 科室ID
        /// </summary>
        [JsonProperty("deptId")]
        public string DeptId { get; set; }

        /// <summary>
        /// 科室名称
        /// </summary>
        [JsonProperty("deptName")]
        public string DeptName { get; set; }

        /// <summary>
        /// 刷新间隔（秒）
        /// </summary>
        public int Tick { get; set; }

        /// <summary>
        /// A row counts only with a queue, an address, a port and a name, the same fields the
        /// workstation needs to reach the screen.
        /// </summary>
        public bool IsNotEmpty()
        {
            return QueueId != 0 && !string.IsNullOrWhiteSpace(Ip) && Port != 0 && !string.IsNullOrWhiteSpace(Name);
        }
    }
}
