// A stand-in for the ET199 USB key's COM type library (ET199ComLib), which is not served here.
// It has no key driver: it always answers that no key is present, so the login key check
// never passes through it.
using System;

namespace ET199ComLib
{
    /// <summary>
    /// The key library: counts the keys plugged in, opens one by its index and reads its ATR.
    /// </summary>
    public interface ET199
    {
        int Enum();

        void Open(int index);

        string GetATR();

        void Close();
    }

    /// <summary>
    /// No key is ever present: Enum gives 0 and opening any index fails.
    /// </summary>
    public class ET199Class : ET199
    {
        public int Enum()
        {
            return 0;
        }

        public void Open(int index)
        {
            throw new InvalidOperationException("No ET199 key is present: " + index);
        }

        public string GetATR()
        {
            throw new InvalidOperationException("No ET199 key is open");
        }

        public void Close()
        {
        }
    }
}
