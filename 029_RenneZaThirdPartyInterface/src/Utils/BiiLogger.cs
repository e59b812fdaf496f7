/*
 * Writes timestamped Warn-level log entries, sending each to a log4net logger chosen by an integer
 * kind. RegisterLog fills a per-kind map, and FindLog reads it, falling back to the shared default
 * logger for any kind never registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using log4net;
using System.Runtime.CompilerServices;

namespace RenneZa.ThirdParty.Interface.Utils
{
    public class BiiLogger
    {
       private static readonly ILog log = LogManager.GetLogger("LogSince");
        /// <summary>
        /// Keyed by kind; only the first logger registered for a kind is kept.
        /// </summary>
        private static readonly Dictionary<int, ILog> LogMap = new Dictionary<int, ILog>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Log(int kind, string titile, string instr, string outstr)
        {
            var relTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
            StringBuilder sb = new StringBuilder(3000);
            // Entry layout is title, millisecond timestamp, then input and output, each after a
            // '+++++ ===>>' marker, ending with a star separator.
            sb.Append("" + titile + " " + relTime + " ");
            sb.Append("  +++++  ===>> " + instr);
            sb.Append("  +++++  ===>> " + outstr);
            sb.Append("  ***********  ");
            FindLog(kind).Warn(sb);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ILog FindLog(int kind)
        {
            if (LogMap.ContainsKey(kind))
            {
                return LogMap[kind];
            }
            return log;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterLog(int kind, ILog log)
        {
            // Registering a kind a second time is ignored rather than replacing the first logger.
            if (LogMap.ContainsKey(kind))
            {
                return;
            }
            LogMap.Add(kind, log);
        }
    }
}
