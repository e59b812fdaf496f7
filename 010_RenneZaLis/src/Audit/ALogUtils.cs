using System;
using log4net;

namespace RenneZa.Audit
{
    /// <summary>Error log lines of a business area (the area names the log4net logger).</summary>
    public static class ALogUtils
    {
        public static void WriteErrorLine(string message, string area)
        {
            LogManager.GetLogger(area ?? nameof(ALogUtils)).Error(message);
        }

        public static void WriteError(Exception ex, string area)
        {
            LogManager.GetLogger(area ?? nameof(ALogUtils)).Error(ex?.Message, ex);
        }
    }
}
