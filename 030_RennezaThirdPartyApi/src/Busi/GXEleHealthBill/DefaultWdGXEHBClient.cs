/*
 * Sends requests to an HTTP service and turns the replies into typed responses, using the switches
 * and logger it inherits from EltaLiaBase. Execute validates the request, posts its JSON
 * parameters to the server URL joined with the request's service name, and then either keeps the
 * raw reply text or runs it through WdGXEHBXmlParser. Failures inside the main try block come back
 * as responses built by createErrorResponse rather than as exceptions, so callers inspect the
 * response. BuildQuery is a standalone helper that copies string pairs into a JSON object.
 */
using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Parser;
using EasyHttp.Http;
using System.Net;
using System.Web;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using log4net;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Parser;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill
{
        /// <summary>
        /// 广西电子健康票据客户端
        /// </summary>
        public class DefaultWdGXEHBClient : EltaLiaBase
        {
                private string serverUrl;

                /// <summary>
                /// HttpClient
                /// </summary>
                private HttpClient httpClient;

                /// <summary>
                /// 请求格式
                /// </summary>
                private string format;

                /// <summary>
                /// Execute puts '/' and the service name after serverUrl, so base "S" with service
                /// "N" gives "S/N", and a base ending in '/' gives a double slash. The one
                /// HttpClient built here is reused for every call made through this instance.
                /// </summary>
                public DefaultWdGXEHBClient(string serverUrl)
                {
                        // format is only assigned here, so the XML parser branch in Execute is
                        // taken whenever parsing is not disabled.
                        this.format = WdConstants.FORMAT_XML;
                        this.serverUrl = serverUrl;
                        this.httpClient = new HttpClient();
                        //设置请求类型（Content-type: application/x-www-form-urlencoded）
                        this.httpClient.Request.Accept = HttpContentTypes.ApplicationJson;
                        this.httpClient.Request.ContentEncoding = HttpContentTypes.ApplicationXWwwFormUrlEncoded;
                }

                public override T Execute<T>(IWdRequest<T> request)
                {

                        try
                        {
                                // A WdException keeps the request's own error code and message;
                                // other exception types are not caught by this block and leave
                                // Execute.
                                request.Validate();
                        }
                        catch (WdException e)
                        {
                                return createErrorResponse<T>(e.ErrorCode, e.ErrorMsg);
                        }
                        try
                        {
                                // The parameters are built as JSON and posted with a JSON content
                                // type, while the reply is parsed according to format.
                                var param = request.GetParam(WdConstants.FORMAT_JSON);

                                var uri = string.Format(this.serverUrl + "/{0}", request.ServiceName);
                                string rsp;
                                try
                                {
                                        // A transport exception, or any status other than 200,
                                        // ends here with code "500" and the exception's message,
                                        // and no parsing is attempted.
                                        var response = this.httpClient.Post(uri, param, HttpContentTypes.ApplicationJson);
                                        if (response.StatusCode == HttpStatusCode.OK)
                                        {
                                                rsp = response.RawText;
                                        }
                                        else
                                        {
                                                throw new Exception("接口请求失败!");
                                        }
                                }
                                catch (Exception exception)
                                {
                                        return createErrorResponse<T>("500", exception.Message);
                                }
                                // rspObject would stay null only if parsing were enabled and
                                // format were not XML, which the constructor's setting rules out.
                                T rspObject = default(T);
                                //不需要解析
                                if (IsDisableParser)
                                {
                                        // With the parser disabled, the caller gets an otherwise
                                        // empty response whose ResBody is the raw reply text.
                                        rspObject = new T();
                                        rspObject.ResBody = rsp;
                                }
                                else if (WdConstants.FORMAT_XML == format)
                                {
                                        rspObject = ((IWdParser<T>)new WdGXEHBXmlParser<T>()).Parse(rsp);
                                }
                                // Tracing stamps the URL and the sent body on the response so that
                                // a failed call can be logged with what was sent; a warning is
                                // written only when the response reports IsError.
                                if (!IsDisableTrace && rspObject != null)
                                {
                                        rspObject.ReqUrl = uri;
                                        rspObject.ReqBody = param;
                                        if (rspObject.IsError)
                                        {
                                                GetLogger().Warn(rspObject.ReqUrl + "错误信息:" + rspObject.ReqBody);
                                        }
                                }
                                return rspObject;
                        }
                        catch (Exception exception)
                        {
                                // Exceptions from building the parameters or from parsing become
                                // code "0000" with the exception's message.
                                return createErrorResponse<T>("0000", exception.Message);
                        }

                }

	/// <summary>
	/// Copies only pairs whose name and value are both non-empty, so {"a":"1", "b":"", "":"2"}
	/// gives {"a":"1"}. The ContainsKey check keeps the first value when a name repeats.
	/// </summary>
	public static JObject BuildQuery(IDictionary<string, string> parameters)
	{
                        var query = new JObject();
                        var enu = parameters.GetEnumerator();

                        while (enu.MoveNext())
                        {
                                var name = enu.Current.Key;
                                var value = enu.Current.Value;

                                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(value) && !query.ContainsKey(name))
                                {
                                        query.Add(name, value);
                                }
                        }

                        return query;
                }

                protected override T createErrorResponse<T>(string errCode, string errMsg)
                {
                        // T must have a parameterless constructor. When T is not a
                        // WdGXEHBResponse, the blank instance is returned without the code or the
                        // message.
                        var result = new T();

                        var gxeh = result as WdGXEHBResponse;
                        if (gxeh != null)
                        {
                                gxeh.ResultCode = errCode;
                                gxeh.ErrMsg = errMsg;
                        }

                        return result;
                }
        }
}
