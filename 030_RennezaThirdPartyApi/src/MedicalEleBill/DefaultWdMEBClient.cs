/*
 * Sends one request to the remote service and turns the reply into a typed response. Execute
 * validates the request and builds appid, a fresh UUID as version, a fixed noise, the Base64
 * request data and finally an MD5 sign over those four. It posts them as a JSON object to
 * serverUrl/services/ServiceName, then parses the body or stores it raw. Validation and transport
 * failures come back as error responses from createErrorResponse rather than as exceptions, and
 * error results are logged as warnings unless tracing is disabled.
 */
using EasyHttp.Http;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Common;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Api.MedicalEleBill.Parser;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill.Util;
using RenneZa.ThirdParty.Api.Parser;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill
{
    public class DefaultWdMEBClient : EltaLiaBase
    {
        private string appId;
        private string appKey;
        private string serverUrl;
        private string format = "json";
        private HttpClient httpClient;

        public DefaultWdMEBClient(string serverUrl, string appId, string appKey)
        {
            this.appId = appId;
            this.appKey = appKey;
            this.serverUrl = serverUrl;

            // Sets the process-wide ServicePointManager protocol, so it affects every later
            // connection in the process; the test matches "https" anywhere in the URL.
            if (this.serverUrl?.Contains("https") == true)
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            }

            httpClient = new HttpClient();
            httpClient.Request.Accept = "application/json";
            httpClient.Request.ContentEncoding = "utf-8";
        }

        /// <summary>
        /// The error Result is "-1" plus errCode, so "ClientError" becomes "-1ClientError", which
        /// never equals "S0000" and makes IsError true. T must derive from WdMEBResponse, because
        /// otherwise the as-cast gives null and setting Data throws.
        /// </summary>
        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            var result = new T();
            if ("json".Equals(format))
            {
                var rsp = new ResultData
                {
                    Result = "-1" + errCode,
                    Message = errMsg,
                };
                (result as WdMEBResponse).Data = rsp;
            }
            return result;
        }

        /// <summary>
        /// Empty keys and values are skipped, and a repeated key keeps its first value. An empty
        /// parameter is therefore left out of the posted body, while the signed string still
        /// includes it as nothing.
        /// </summary>
        public static JObject BuildQuery(IDictionary<string, string> parameters)
        {
            JObject query = new JObject();

            foreach (KeyValuePair<string, string> kv in parameters)
            {
                string key = kv.Key;
                string value = kv.Value;

                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value) && !query.ContainsKey(key))
                {
                    query.Add(key, value);
                }
            }

            return query;
        }

        public override T Execute<T>(IWdRequest<T> request)
        {
            try
            {
                request.Validate();
            }
            catch (WdException ex)
            {
                return createErrorResponse<T>(ex.ErrorCode, ex.ErrorMsg);
            }

            var rpcParameters = new WdDictionary();
            rpcParameters.Add(MEBConstants.APP_ID, appId);
            // A new UUID on each call makes the signed string, and so the sign, differ on every
            // request even for identical data.
            rpcParameters.Add(MEBConstants.VERSION, UuidHelper.NewUuid());
            rpcParameters.Add(MEBConstants.NOISE, "WEB2020");
            rpcParameters.Add(MEBConstants.DATA, BelviVexUtils.Base64Encode(request.GetParam(format), null));
            // Must follow the four Adds above, because the signer reads those entries by key.
            rpcParameters.Add(MEBConstants.SIGN, MEBSignHelper.SignWdMEBRequest(rpcParameters, appKey));

            JObject requestContent = BuildQuery(rpcParameters);
            // The doubled braces survive interpolation as {0}, which string.Format then fills, so
            // serverUrl S and ServiceName X give S/services/X.
            var url = string.Format($"{serverUrl}/services/{{0}}", request.ServiceName);

            string body;
            try
            {
                HttpResponse response = httpClient.Post(url, requestContent.ToString(), "application/json");
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    body = response.RawText;
                }
                else
                {
                    // A non-200 status is raised here and caught below, becoming a ClientError
                    // whose message carries the response body.
                    throw new Exception("NotOkayStatusCodeientError : " + response.RawText);
                }
            }
            catch (Exception e)
            {
                return createErrorResponse<T>("ClientError", e.Message);
            }

            // If parsing is enabled but format is not "json", result stays default and is returned
            // without the trace step.
            T result = default(T);

            if (IsDisableParser)
            {
                result = new T
                {
                    ResBody = body
                };
            }
            else
            {
                if ("json".Equals(format))
                {
                    IWdParser<T> wdParser = new WdMEBJsonParser<T>();
                    result = wdParser.Parse(body);
                }
            }

            // 响应日志
            // 调用失败，记录一个告警日志
            if (!IsDisableTrace && result != null)
            {
                result.ReqUrl = url;
                result.ReqBody = requestContent == null ? null : requestContent.ToString();
                // Only error results are logged, as a warning holding the URL and the posted JSON.
                if (result.IsError)
                {
                    GetLogger().Warn(result.ReqUrl + " : " + result.ReqBody);
                }

            }

            return result;
        }
    }
}
