using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.Common
{
    /// <summary>
    /// A service answer: ResultCode "0" is success, Rows holds the data and Msg the server's text.
    /// </summary>
    public class HisResult<T>
    {
        public string ResultCode { get; set; }

        public string Msg { get; set; }

        public T Rows { get; set; }
    }

    /// <summary>
    /// Services of the HIS server.
    /// </summary>
    public static class HisService
    {
        public static class CommonMationApiService
        {
            /// <summary>
            /// Fetches the rows of a cache download path. A failed answer gives the server's code
            /// and message and no rows.
            /// </summary>
            public static async Task<HisResult<List<object>>> CacheMationRequest(string suburl)
            {
                var response = await ServiceRequestV2.Get(suburl).RequestAsync("", false, 1);
                if (response == null || !response.Status)
                {
                    return new HisResult<List<object>> { ResultCode = (response?.Code ?? -1).ToString(), Msg = response?.Message };
                }
                return new HisResult<List<object>> { ResultCode = "0", Msg = response.Message, Rows = response.Dynamics() ?? new List<object>() };
            }
        }
    }
}
