using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Servers and routes of the front-page export's calls. "main" is the HIS API server the program is
    /// signed in to (ServiceRequestV2's own address); the routes follow the server's "/Api/..." pattern.
    /// </summary>
    internal static class RenneZaApi
    {
        public const string main = "";
        public const string patientBillingList = "/Api/PatientBilling/List";
        public const string getPatientBillingDetailCaseList = "/Api/PatientBilling/ListDetailCase";
        public const string patientBillingSumList = "/Api/PatientBilling/ListSum";
    }

    /// <summary>
    /// HTTP method of a call described by a ReCaller.
    /// </summary>
    internal enum CallTypes
    {
        GET,
        POST
    }

    /// <summary>
    /// One call to a given address: the address (absolute, or a route of the server), its method, the
    /// name of the job for the log and messages, and the body.
    /// </summary>
    internal class ReCaller
    {
        public string url;
        public CallTypes type = CallTypes.POST;
        public string section;
        public object data;
    }

    /// <summary>
    /// The result node of a server answer, read as the type the caller asks for.
    /// </summary>
    internal class ApiResult
    {
        private readonly ResponseEntityV2 _response;

        public ApiResult(ResponseEntityV2 response)
        {
            _response = response;
        }

        public T As<T>()
        {
            return _response == null ? default(T) : _response.One<T>();
        }
    }

    /// <summary>
    /// Calls of the front-page export through the program's HTTP client, which sends the signed-in
    /// session's token with every request.
    /// </summary>
    internal static class RenneZaCaller
    {
        /// <summary>
        /// Posts the query as JSON to the route of the server. A failure is logged and, when showError is
        /// set, thrown again with the given message in front; otherwise the result is empty.
        /// </summary>
        public static async Task<ApiResult> CallApiWithTokenAsync(string api, string route, Dictionary<string, object> query, string errorMessage, bool showError)
        {
            try
            {
                var response = await ServiceRequestV2.Post(api + route).Json().AddDataValues(query).RequestAsync();
                return new ApiResult(response);
            }
            catch (Exception ex)
            {
                LogUtil.GetErrorLogger(typeof(RenneZaCaller)).Error(errorMessage, ex);
                if (showError)
                {
                    throw new Exception(errorMessage + "：" + ex.Message, ex);
                }
                return new ApiResult(null);
            }
        }

        /// <summary>
        /// Sends the described call and reads its result as T. An absolute address is called as it is;
        /// otherwise it is a route of the given server.
        /// </summary>
        public static async Task<T> ReCallApiWithTokenAsync<T>(string api, ReCaller caller)
        {
            string url = caller.url ?? "";
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                url = api + url;
            }
            var request = caller.type == CallTypes.GET ? ServiceRequestV2.Get(url) : ServiceRequestV2.Post(url).Json();
            if (caller.data != null)
            {
                request.AddDataValues(caller.data);
            }
            try
            {
                var response = await request.RequestAsync();
                return response.One<T>();
            }
            catch (Exception ex)
            {
                LogUtil.GetErrorLogger(typeof(RenneZaCaller)).Error(caller.section, ex);
                throw new Exception(caller.section + "失败：" + ex.Message, ex);
            }
        }
    }
}
