/*
 * Forwards error, info and warning messages to a log4net logger named "WdLog", held in one static
 * field shared by all instances.
 */
using log4net;

namespace RenneZa.ThirdParty.Api.Core
{
    public class DefaultWdLogger : IWdLogger
    {

        private static readonly ILog log = LogManager.GetLogger("WdLog");

        public void Error(string message)
        {
            log.Error(message);
        }

        public void Info(string message)
        {
            log.Info(message);
        }

        public void Warn(string message)
        {
            log.Warn(message);
        }
    }
}
