using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Renneza.Service.Client
{
    /// <summary>
    /// Calls of the API server's service gateway by service name and action: a JSON post to the route
    /// "service/{service}" whose body carries the action and its data; the reply's result is handed back.
    /// </summary>
    public static class ServiceClient
    {
        public static string ServiceRoute = "service/";

        /// <summary>
        /// A named server value for the given arguments, as JSON text (null when the server holds none).
        /// </summary>
        public static string GetValue(string name, object args)
        {
            var result = ServiceRequestV2.Post(ServiceRoute + "value").Json()
                .Add("name", name).Add("args", args).Request().ResponseEntity.One();
            return result == null ? null : (result as string ?? JsonConvert.SerializeObject(result));
        }

        /// <summary>
        /// Runs the request (its action and data) on the service with this id; the result is the reply's list.
        /// </summary>
        public static async Task<object> Process(int service, object request)
        {
            var resp = await ServiceRequestV2.Post(ServiceRoute + service).Json().AddDataValues(request).RequestAsync();
            return (resp.List<object>() ?? new List<object>()).ToArray();
        }

        /// <summary>
        /// Runs one action of the named service with its data, waiting for the reply.
        /// </summary>
        public static object Process(string service, string action, object data)
        {
            return ServiceRequestV2.Post(ServiceRoute + service).Json()
                .Add("action", action).Add("data", data).Request().ResponseEntity.One();
        }
    }
}
