using System;
using System.Diagnostics;

namespace Log4NetDemo
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum LogType
    {
        ERROR
    }

    /// <summary>
    /// log4net 日志工具
    /// </summary>
    public class Log4NetDemo
    {
        /// <summary>
        /// The class whose code called this method, for naming its logger: called from a static
        /// field's initializer it gives the class that holds the field.
        /// </summary>
        public static Type GetCurrentClassType()
        {
            return new StackTrace().GetFrame(1).GetMethod().DeclaringType;
        }

        /// <summary>
        /// Writes the message and the exception to the log under the level the type names, with the
        /// calling class as the logger.
        /// </summary>
        public static void WriteLog(LogType type, string message, Exception ex = null)
        {
            var log = log4net.LogManager.GetLogger(new StackTrace().GetFrame(1).GetMethod().DeclaringType);
            if (type == LogType.ERROR)
            {
                log.Error(message, ex);
            }
        }
    }
}
