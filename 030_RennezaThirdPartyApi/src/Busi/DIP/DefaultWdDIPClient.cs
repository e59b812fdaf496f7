/*
 * Sends DIP service calls over HTTP and returns typed responses. Execute validates the request,
 * joins its parameters into a key=value& body, posts it to the server URL plus the request's
 * service name, and parses the reply as JSON. Validation errors, transport errors, non-200 status
 * and parse errors come back as an error response instead of an exception. One HttpClient, created
 * in the constructor, is reused for every call.
 */
using EasyHttp.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Net;
using System.Text;
using RenneZa.ThirdParty.Api.Busi.DIP.Parser;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Parser;

namespace RenneZa.ThirdParty.Api.Busi.DIP
{
    public class DefaultWdDIPClient : EltaLiaBase
    {
        private string serverUrl;
        private string format = "json";       
        private HttpClient httpClient;
        public DefaultWdDIPClient(string serverUrl)
        {
        
            this.serverUrl = serverUrl;            
            httpClient = new HttpClient();
            httpClient.Request.Accept = HttpContentTypes.ApplicationJson;
            httpClient.Request.ContentEncoding= "utf-8";
        }

        /// <summary>
        /// Caller gets either the parsed reply or an error response; only WdException from Validate
        /// is turned into an error, other exception types from Validate propagate.
        /// </summary>
        public override T Execute<T>(IWdRequest<T> request)
        {
            try
            {
                request.Validate(); //参数判断
            }
            catch (WdException ex)
            {
                return this.createErrorResponse<T>(ex.ErrorCode, ex.ErrorMsg);
            }
            StringBuilder builder = new StringBuilder();
           
            foreach (var p in request.BuildParams())
            {
                builder.AppendFormat("{0}={1}&", p.Key, p.Value);
            }
            // Drops the trailing '&' left by the loop, so the request is expected to yield at
            // least one parameter.
            builder.Length -= 1;
            string reqbody = builder.ToString();
            string reqUrl = string.Format(serverUrl + (serverUrl.EndsWith("/") ? "" : "/") + request.ServiceName);
            string rawrsp = "";
            try
            {               
                HttpResponse hp = httpClient.Post(reqUrl, reqbody, HttpContentTypes.ApplicationJson, null);
                if (hp.StatusCode == HttpStatusCode.OK)
                {
                    rawrsp =  hp.RawText;
                    base.GetLogger().Info($"{ reqUrl} \r\n {reqbody} \r\n {rawrsp}");
                }
                else
                {
                    // A non-200 reply is raised here so the catch below turns it into error code
                    // "1111" with the reply text in the message.
                    throw new Exception("解析请求远程服务：" + hp.RawText);
                }
            }
            catch (Exception ex)
            {
                return this.createErrorResponse<T>("1111", ex.Message);
            }
            T rsp = null;
            // With parsing disabled the raw reply text is handed back in ResBody of a fresh
            // response.
            if (this.IsDisableParser)
            {
                rsp = new T();
                rsp.ResBody = rawrsp;
            }
            else if ("json".Equals(this.format))
            {
                IWdParser<T> parser = new WdDIPJsonParser<T>();
                try
                {
                    rsp = parser.Parse(rawrsp);
                }
                catch (Exception ex)
                {
                    return this.createErrorResponse<T>("1111", ex.Message);
                }
            }


            // Only replies typed as WdDIPResponse<JObject> that report Success get AnalysisData;
            // other response types pass through unchanged.
            WdDIPResponse<JObject> rsp1 = rsp as WdDIPResponse<JObject>;
            if (rsp1!=null&& rsp1.Success)
            {
                rsp1.AnalysisData();
            }
            // Tracing stamps the URL and body onto the response and logs them as a warning when
            // the reply is an error.
            if (!this.IsDisableTrace && rsp != null)
            {
                rsp.ReqUrl = reqUrl;
                rsp.ReqBody = reqbody;
                if (rsp.IsError)
                {
                    base.GetLogger().Warn(rsp.ReqUrl + "\r\n" + rsp.ReqBody);
                }
            }
            return rsp;
        }


        /// <summary>
        /// Error details are set only on WdDIPResponse&lt;JObject&gt;; any other T comes back as a
        /// bare new instance. errCode must be a numeric string in short range, such as "1111", or
        /// short.Parse throws.
        /// </summary>
        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            T rsp = new T();
            if ("json".Equals(this.format))
            {
                WdDIPResponse<JObject> realRsp = rsp as WdDIPResponse<JObject>;
                if (realRsp != null)
                {
                    realRsp.Code = short.Parse(errCode);
                    realRsp.Message = errMsg;
                }
            }
            return rsp;
        }
    }
}
