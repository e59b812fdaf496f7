using System;
using System.Threading;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// Snowflake id: milliseconds since 2020-01-01 UTC shifted left 22 bits, a 10-bit worker id
    /// taken from the machine name, and a 12-bit sequence within the millisecond. Ids rise
    /// strictly within the process.
    /// </summary>
    public static class SnowflakeTool
    {
        private const int WorkerBits = 10;
        private const int SequenceBits = 12;
        private const long SequenceMask = (1L << SequenceBits) - 1;
        private static readonly DateTime Epoch = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly long WorkerId = (Environment.MachineName.GetHashCode() & 0x7fffffff) % (1 << WorkerBits);
        private static readonly object Sync = new object();
        private static long lastTime = -1;
        private static long sequence;

        public static long NextId()
        {
            lock (Sync)
            {
                long now = CurrentTime();
                if (now < lastTime)
                {
                    // The clock went back: keep counting from the last time used.
                    now = lastTime;
                }
                if (now == lastTime)
                {
                    sequence = (sequence + 1) & SequenceMask;
                    if (sequence == 0)
                    {
                        while ((now = CurrentTime()) <= lastTime)
                        {
                            Thread.Yield();
                        }
                    }
                }
                else
                {
                    sequence = 0;
                }
                lastTime = now;
                return (now << (WorkerBits + SequenceBits)) | (WorkerId << SequenceBits) | sequence;
            }
        }

        private static long CurrentTime()
        {
            return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
        }
    }
}
