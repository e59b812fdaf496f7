using System.Collections.Generic;

namespace Renneza.Service.Client
{
    /// <summary>
    /// The blocking form of ServiceRequestV2: RequestList runs the request and waits for the reply
    /// on the calling thread.
    /// </summary>
    public class ServiceRequestV8 : ServiceRequestV2
    {
        public static new ServiceRequestV8 Get(string api = "")
        {
            return new ServiceRequestV8
            {
                Method = METHOD_GET,
                ApiPath = api
            };
        }

        public new ServiceRequestV8 Args(Dictionary<string, object> args)
        {
            base.Args(args);
            return this;
        }

        public new List<T> RequestList<T>(string filed = "result")
        {
            return Request().ResponseEntity.List<T>(filed);
        }
    }
}
