using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.Common
{
    public static class RequestExtension
    {
        /// <summary>
        /// Adds the current hospital as the "orgCode" argument.
        /// </summary>
        public static ServiceRequestV2 AddOrgCode(this ServiceRequestV2 request)
        {
            return request.Arg("orgCode", His.his.HospitalCode);
        }

        /// <summary>
        /// One&lt;T&gt; for callers that await the answer.
        /// </summary>
        public static Task<T> OneAsync<T>(this ResponseEntityV2 response, string field)
        {
            return Task.FromResult(response.One<T>(field));
        }
    }
}
