/*
 * Converts Java-style epoch milliseconds to a local DateTime.
 */
using System;
using System.Runtime.CompilerServices;

namespace BribeFen.Utils
{
    public class TDateTimeUtil
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime ParseJavaTimeMillis(long timeMillis)
        {            
            DateTime dtStart = new DateTime(1970, 1, 1);

            // One millisecond is 10,000 ticks, so 1000 ms becomes one second after the epoch;
            // ToLocalTime reads this unspecified-kind value as UTC.
            dtStart = new DateTime(dtStart.Ticks + timeMillis * 10000);
            return dtStart.ToLocalTime();
        }
    }
}
