using System.Threading.Tasks;
using Renneza.Service.Client.Data;

namespace Renneza.Service.Client
{
    /// <summary>
    /// The chain methods (Api, Json, Add, ...) return ServiceRequestV2, so a chain started with
    /// new ReqV2() or with ServiceRequestV2.Get/Post reaches the paged requests through these. They
    /// read the reply as ReqV2's do: "totalCount" and "list".
    /// </summary>
    public static class ReqV2Extensions
    {
        public static async Task<Paged<T>> ListPage<T>(this ServiceRequestV2 request)
        {
            var response = await request.RequestAsync("", true, 1);
            return new Paged<T>(response.One<int>("totalCount"), response.List<T>("list"));
        }

        public static async Task<Paged<object>> ListPageDynamics(this ServiceRequestV2 request)
        {
            var response = await request.RequestAsync("", true, 1);
            return new Paged<object>(response.One<int>("totalCount"), response.Dynamics());
        }
    }
}
