using System.Threading.Tasks;
using Renneza.Service.Client.Data;

namespace Renneza.Service.Client
{
    /// <summary>
    /// The chain methods (Api, Json, Add, ...) return ServiceRequestV2, so a chain started with
    /// new ReqV2() reaches ReqV2's paged requests through these.
    /// </summary>
    public static class ReqV2Extensions
    {
        public static Task<Paged<T>> ListPage<T>(this ServiceRequestV2 request)
        {
            return ((ReqV2)request).ListPage<T>();
        }

        public static Task<Paged<object>> ListPageDynamics(this ServiceRequestV2 request)
        {
            return ((ReqV2)request).ListPageDynamics();
        }
    }
}
