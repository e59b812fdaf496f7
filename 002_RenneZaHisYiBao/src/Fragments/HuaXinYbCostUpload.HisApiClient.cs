using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// The API server's item queries as the LiaoNing cost builder reads them (written from its caller in HuaXinYbCostUpload):
    /// a GET of the route with the query's values through the program's client (ServiceRequestV2).
    /// </summary>
    internal static class HisApiClient
    {
        /// <summary>
        /// The reply's result as a map of its members (read by key, e.g. costData["mxcf_result"]); its rows read by member.
        /// Null when the reply has no result.
        /// </summary>
        public static async Task<T> GetItemListAsync<T>(string route, Dictionary<string, object> query)
        {
            object result = await ServiceRequestV2.Get(route).Args(query).RequestOne();
            IDictionary<string, object> members = result as IDictionary<string, object>;
            return (T)(object)(members == null ? null : new Dictionary<string, object>(members));
        }
    }
}
