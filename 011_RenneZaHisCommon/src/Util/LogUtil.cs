using System;
using log4net;

namespace RenneZa.His.Common
{
    public static class LogUtil
    {
        /// <summary>
        /// The error log of a class (log4net logger named after the type).
        /// </summary>
        public static ILog GetErrorLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }
    }
}
