using System.Threading.Tasks;
using RenneZa.ThirdParty.Api.Core.WebServiceDataProvider;

namespace RenneZa.His.Client.Sql
{
    /// <summary>
    /// Calls one method of the SOAP service at url (its description read from "?wsdl") with
    /// positional arguments; the values the method hands back through ref/out parameters are
    /// written into the same array, so callers read their out slots after the call.
    /// </summary>
    public class WebServiceProxy
    {
        private readonly string url;
        private readonly string serviceName;

        public WebServiceProxy(string url, string serviceName)
        {
            this.url = url;
            this.serviceName = serviceName;
        }

        /// <summary>Runs the method and gives its return value.</summary>
        public Task<object> ExecuteQuery(string methodName, object[] args)
        {
            return Task.Run(() =>
            {
                var connection = new Connection(url, true);
                var command = connection.GetMethodCommand(serviceName, methodName);
                var names = command.ParameterNames;
                for (int i = 0; i < names.Length && i < args.Length; i++)
                {
                    command[names[i]] = args[i];
                }
                object result = command.Query();
                for (int i = 0; i < command.ParameterValues.Length && i < args.Length; i++)
                {
                    args[i] = command.ParameterValues[i];
                }
                return result;
            });
        }
    }
}
