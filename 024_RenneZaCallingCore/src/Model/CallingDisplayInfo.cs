/*
 * Holds the connection details and state of one calling display. Status is written by
 * CallingRequest.Test: 1 after a 200 reply, otherwise the failing response code, and IsConnect
 * reads only that value.
 */
namespace RenneZa.Calling.Core.Model
{
    public class CallingDisplayInfo
    {
        public int QueueId { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        public string DeviceType { get; set; }

        public int Status { get; set; }

        public bool IsConnect => Status == 1;

        /// <summary>
        /// False as soon as QueueId or Port is 0 or Ip or Name is blank; DeviceType and Status are
        /// not checked.
        /// </summary>
        public bool IsNotEmpty()
        {
            if (this.QueueId == 0)
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.Ip))
            {
                return false;
            }
            if (this.Port == 0)
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                return false;
            }
            return true;
        }
    }
}
