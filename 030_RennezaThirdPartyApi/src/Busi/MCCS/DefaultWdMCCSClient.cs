/*
 * Sends one MCCS request as a form POST and turns the reply into the request's response type.
 * Execute first runs the request's own Validate. It then posts sysToken, the service name and the
 * request's "ask" JSON to serverUrl, logs the exchange with the token masked, and either keeps the
 * raw body or deserializes it. Validation and transport failures are not thrown to the caller;
 * they go through createErrorResponse, which writes the code and message into State and ErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Core;

using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using log4net;
using RenneZa.Common;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;

namespace RenneZa.ThirdParty.Api.Busi.MCCS

{
    /// <summary>
    /// MCCS客户端
    /// </summary>
    public class DefaultWdMCCSClient : EltaLiaBase
    {
        private readonly String serverUrl;

        /// <summary>
        /// Sent in every form body but replaced by asterisks in the log line.
        /// </summary>
        private readonly String sysToken;
        private readonly String format;


        public DefaultWdMCCSClient(String serverUrl, String sysToken)
        {
            // Fixed to JSON here, so the JSON branches in Execute and createErrorResponse are the
            // ones taken.
            format = WdConstants.FORMAT_JSON;
            this.serverUrl = serverUrl;
            this.sysToken = sysToken;
        }

        /// <summary>
        /// 请求接口执行请求命令
        /// </summary>
        public override T Execute<T>(IWdRequest<T> request)
        {
            try
            {
                 request.Validate();
            }
            catch (WdException ex)
            {
                return this.createErrorResponse<T>(ex.ErrorCode, ex.ErrorMsg);
            }

            // Only the "ask" entry of the built parameters is sent, as the text of a JSON
            // object in the "reqStr" field.
            JObject reqObj = request.BuildParams()?["ask"] as JObject;
            //拼接Http请求的数据体
            var forms = new Dictionary<string, string>
            {
                 {"sysToken", sysToken},
                 {"method", request.ServiceName},
                 {"reqStr", reqObj?.ToString()},
            };

            var content = new FormUrlEncodedContent(forms);
            string responseString;
            try
            {
                var client = new HttpClient();
                // Blocks on both async calls, and the body is read whatever the HTTP status, so a
                // non-success reply still reaches the parser.
                responseString = client.PostAsync(serverUrl, content).Result.Content
                    .ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                // Any send or read failure becomes an error response with code "-9", which IsError
                // reports as an error because it is not "0".
                return this.createErrorResponse<T>("-9", ex.Message);
            }
            IWdLogger log = GetLogger();
            log.Info(serverUrl + ";sysToken:" + "******" + "," + "method:" + request.ServiceName + ",reqStr:"
                + (reqObj == null ? null : reqObj.ToString()) + ",response:" + responseString);

            T rsp = default(T);

            // With parsing disabled, the caller gets a fresh T whose only content is the raw body
            // in ResBody.
            if (IsDisableParser)
            {
                rsp = new T();
                rsp.ResBody = responseString;
            }
            else
            {
                if (WdConstants.FORMAT_JSON.Equals(format))
                {
                    rsp = JsonNewtonsoft.FromJSON<T>(responseString.ToString());
                }

            }


            return rsp;
        }




        /// <summary>
        /// 创建错误返回
        /// </summary>
        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            T rsp = new T();
            if (WdConstants.FORMAT_JSON.Equals(format))
            {
                // Only responses derived from WdMCCSResponse get the code and message; any other T
                // comes back with its defaults.
                WdMCCSResponse jsonRsp = rsp as WdMCCSResponse;
                if (jsonRsp != null)
                {
                    jsonRsp.State = errCode;
                    jsonRsp.ErrorMsg = errMsg;
                }
            }
            return rsp;
        }
    }
}
