using System.Collections.Concurrent;
using log4net;

namespace RenneZa.His.YiBao.Util
{
    /// <summary>
    /// 医保交易日志：each insurance plug-in registers its own log under its ID, then logs every
    /// exchange with the centre (title, request, response) through it.
    /// </summary>
    public static class YBLogger
    {
        private static readonly ConcurrentDictionary<int, ILog> Logs = new ConcurrentDictionary<int, ILog>();

        private static readonly ILog DefaultLog = LogManager.GetLogger("YbLog");

        /// <summary>
        /// Registers the log used for this ID; a later registration under the same ID replaces it.
        /// </summary>
        public static void RegisterLog(int id, ILog log)
        {
            Logs[id] = log;
        }

        /// <summary>
        /// Writes one exchange. An ID with no registered log goes to the shared insurance log.
        /// </summary>
        public static void Log(int id, string title, string request, string response)
        {
            ILog log = Logs.TryGetValue(id, out ILog registered) && registered != null ? registered : DefaultLog;
            log.Info($"[{id}] {title}\r\n请求：{request}\r\n返回：{response}");
        }
    }
}
