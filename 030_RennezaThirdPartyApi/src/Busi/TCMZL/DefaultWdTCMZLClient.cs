/*
 * Sends a TCMZL request to the web service and maps the XML reply onto the request's typed
 * response. Execute validates the request, builds the request XML with BuildReqXml, queries the
 * method named by ServiceName, and then either keeps the raw reply or parses its head,
 * typed-result or resultinfo element by reflection. Caught failures come back as responses from
 * createErrorResponse rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response.Base;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Core.WebServiceDataProvider;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL
{
    /// <summary>
    /// TCM痴症辨证系统客户端默认实现
    /// </summary>
    public class DefaultWdTCMZLClient : EltaLiaBase
    {
        private string serverUrl;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="serverUrl">服务器地址</param>
        public DefaultWdTCMZLClient(string serverUrl)
        {
            this.serverUrl = serverUrl;
        }

        /// <summary>
        /// 执行调用
        /// </summary>
        /// <typeparam name="T">接口参数类型</typeparam>
        /// <param name="request">接口入参</param>
        /// <returns>接口调用响应</returns>
        public override T Execute<T>(IWdRequest<T> request)
        {
            // Only WdException becomes an error response here; any other exception from Validate,
            // such as a null reference from an unset member, escapes Execute.
            try
            {
                // 请求参数验证。
                request.Validate();
            }
            catch (WdException exp)
            {
                return createErrorResponse<T>(exp.ErrorCode, exp.ErrorMsg);
            }

            try
            {
                Connection connection = new Connection(this.serverUrl, true);
                MethodCommand methodCmd = connection.GetMethodCommand(request.ServiceName, "");
                string reqXml = BuildReqXml(request);
                // A null query result gives a null respStr: with parsing off that null becomes
                // ResBody, and with parsing on LoadXml throws, so the catch returns TCMZL-999.
                string respStr = methodCmd.Query()?.ToString();

                T response = null;

                if (IsDisableParser)
                {
                    response = Activator.CreateInstance<T>();
                    response.ResBody = respStr;
                }
                else
                {
                    response = Activator.CreateInstance<T>();
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(respStr);
                    if(response is WdTCMZLResponse tcmResponse)
                    {
                        // A reply without a head element makes the indexer return null, so the
                        // OuterXml access throws and the call ends as TCMZL-999.
                        tcmResponse.Header = XmlSerializeManager.XmlDeserialize<HeaderInfo>(
                            doc.GetElementsByTagName("head")[0].OuterXml);
                    }
                    Type resultBase = response.GetType();
                    // Finds the closed BaseResultResponse<X>: for
                    // BelviVexTCMZLPullDiagInfoResponse one step up gives X = DiagInfoResp, while
                    // for BelviVexTCMZLNoResultResponse the walk passes object and ends at null.
                    while (resultBase != null && !(resultBase.IsGenericType
                        && resultBase.GetGenericTypeDefinition() == typeof(BaseResultResponse<>)))
                    {
                        resultBase = resultBase.BaseType;
                    }
                    if(resultBase != null)
                    {
                        // The base getter returns null, so typed responses must override
                        // RespDataNodeName with an element present in the reply, such as
                        // requestdata.
                        string nodeName = (string)resultBase.GetProperty("RespDataNodeName").GetValue(response, null);
                        // X is known only at run time, so XmlDeserialize is closed over X by
                        // reflection and then invoked as a static method.
                        object respData = typeof(XmlSerializeManager).GetMethod("XmlDeserialize")
                            .MakeGenericMethod(resultBase.GetGenericArguments()[0])
                            .Invoke(null, new object[] { doc.GetElementsByTagName(nodeName)[0].OuterXml, "UTF-8" });
                        resultBase.GetProperty("RespData").SetValue(response, respData, null);
                    }
                    else if(response is BelviVexTCMZLNoResultResponse noResultResponse)
                    {
                        noResultResponse.Result = XmlSerializeManager.XmlDeserialize<
                            BelviVexTCMZLNoResultResponse.ResultInfo>(doc.GetElementsByTagName("resultinfo")[0].OuterXml);
                    }
                }

                // The warning log is written only for error responses; for
                // BelviVexTCMZLNoResultResponse that includes any reply whose result code is
                // missing or not 0.
                if (!IsDisableTrace && response != null)
                {
                    response.ReqUrl = this.serverUrl;
                    response.ReqBody = reqXml;

                    if (response.IsError)
                    {
                        //执行失败才输出日志
                        GetLogger().Warn(response.ReqUrl + Environment.NewLine + response.ReqBody);
                    }
                }

                return response;
            }
            catch (Exception exp)
            {
                // Every exception after validation, including XML parse and reflection errors, is
                // reported as TCMZL-999 with the exception message.
                return createErrorResponse<T>("TCMZL-999", exp.Message);
            }
        }

        #region 组装请求的xml

        private string BuildReqXml<T>(IWdRequest<T> request) where T : WdResponse
        {
            // Only the values are serialized and keys such as receive are never written, so
            // element names come from how XmlSerializeManager serializes each value's type.
            Dictionary<string, object> paramters = request.BuildParams();

            XmlDocument doc = new XmlDocument();
            XmlElement ele = doc.CreateElement("root");
            StringBuilder strBuilder = new StringBuilder();
            foreach (var item in paramters)
            {
                strBuilder.Append(XmlSerializeManager.XmlSerialize(item.Value));
            }
            ele.InnerXml = strBuilder.ToString();
            doc.AppendChild(ele);
            return ele.OuterXml;
        }

        #endregion



        /// <summary>
        /// 创建有错误的响应
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="errCode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            // T needs a public parameterless constructor; only WdTCMZLResponse types receive the
            // message, and errCode is not copied onto the response.
            T rsp = Activator.CreateInstance<T>();
            if (rsp is WdTCMZLResponse tcmResponse)
            {
                tcmResponse.ErrMsg = errMsg;
            }

            return rsp;
        }
    }
}
