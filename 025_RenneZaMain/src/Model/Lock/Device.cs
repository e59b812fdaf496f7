using ET199ComLib;

namespace RenneZa.Admin.Model.Lock
{
    /// <summary>
    /// 已打开的加密锁：ATR 文本及其开头的客户标识（前 8 个字符，如 "LANRILIN"）
    /// </summary>
    public class Device
    {
        /// <summary>
        /// 客户标识的长度
        /// </summary>
        private const int CustomerLength = 8;

        /// <summary>
        /// Reads the ATR of the key that et199 has open at index.
        /// </summary>
        public Device(ET199 et199, int index)
        {
            Index = index;
            Atr = et199.GetATR() ?? "";
            Customer = Atr.Length > CustomerLength ? Atr.Substring(0, CustomerLength) : Atr;
        }

        public int Index { get; }

        public string Atr { get; }

        public string Customer { get; }
    }
}
