/*
 * Declares a three-level logging contract, Error, Warn and Info, each taking one message.
 */
using log4net;
using log4net.Repository;

namespace RenneZa.ThirdParty.Api
{
    public interface IWdLogger
    {
        void Error(string message);
        void Warn(string message);
        void Info(string message);
    }
}
