using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.KeDongSmartAudit
{
    /// <summary>
    /// Posts the request's parameters as JSON to "{serverUrl}/{ServiceName}" and reads the JSON
    /// reply into the response type.
    /// </summary>
    public partial class DefaultKdSmartAuditClient
    {
        private readonly string serverUrl;

        public DefaultKdSmartAuditClient(string serverUrl)
        {
            this.serverUrl = serverUrl;
        }

        public override T Execute<T>(IWdRequest<T> request)
        {
            try
            {
                request.Validate();
            }
            catch (WdException e)
            {
                return createErrorResponse<T>(e.ErrorCode, e.ErrorMsg);
            }
            string url = serverUrl.TrimEnd('/') + "/" + request.ServiceName.TrimStart('/');
            string body = request.GetParam(WdConstants.FORMAT_JSON);
            try
            {
                string reply;
                using (var client = new HttpClient())
                using (var content = new StringContent(body, Encoding.UTF8, "application/json"))
                using (var message = client.PostAsync(url, content).Result)
                {
                    reply = message.Content.ReadAsStringAsync().Result;
                    if (!message.IsSuccessStatusCode)
                    {
                        return createErrorResponse<T>(((int)message.StatusCode).ToString(), reply);
                    }
                }
                T response = IsDisableParser ? new T() : (JsonConvert.DeserializeObject<T>(reply) ?? new T());
                response.ResBody = reply;
                if (!IsDisableTrace)
                {
                    response.ReqUrl = url;
                    response.ReqBody = body;
                    if (response.IsError)
                    {
                        GetLogger().Warn(url + " error, reqBody=" + body);
                    }
                }
                return response;
            }
            catch (Exception e)
            {
                return createErrorResponse<T>("-1", (e.InnerException ?? e).Message);
            }
        }

        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            T response = new T();
            if (response is KdSmartAuditReponse audit)
            {
                audit.Code = errCode;
                audit.Message = errMsg;
            }
            return response;
        }
    }
}
