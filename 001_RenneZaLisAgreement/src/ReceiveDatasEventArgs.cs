/*
 * Carries one received payload to DataReceivedAction handlers: raw bytes, save-result message and
 * sending equipment id, set once at construction.
 */
namespace RenneZa.Lis.Agreement
{
    public class ReceiveDatasEventArgs
    {
        /// <summary>
        /// Keeps the array reference as passed in: either the caller's bytes or GB2312-encoded
        /// text.
        /// </summary>
        public ReceiveDatasEventArgs(byte[] btRecDates, string strOptMsg,string equpmentID)
        {
            this.RecDates = btRecDates;
            this.OptMsg = strOptMsg;
            this.EquipmentID = equpmentID;
        }

        /// <summary>
        /// 接受到的数据
        /// </summary>
        public byte[] RecDates { get; private set; }

        /// <summary>
        /// 数据操作信息
        /// </summary>
        public string OptMsg { get; private set; }

        /// <summary>
        /// 设备ID
        /// </summary>
        public string EquipmentID { get; private set; }
    }
}
