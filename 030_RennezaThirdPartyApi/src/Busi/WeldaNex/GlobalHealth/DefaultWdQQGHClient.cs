/*
 * Sends a request to a web service and turns the reply into a typed response object. Execute
 * validates the request and builds a GBK-declared XML document from its parameters with
 * BuildRequestXml. It then Base64-encodes that XML as GBK into the "xml" argument of the service's
 * "exec" method and runs the query. The reply body is either stored raw in ResBody or parsed by
 * WdGHXmlParser, depending on IsDisableParser. Trace fields are filled unless IsDisableTrace is
 * set, and validation failures and caught exceptions come back from createErrorResponse instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Core.WebServiceDataProvider;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Domain;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Parser;
using RenneZa.ThirdParty.Api.Parser;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth
{
    /// <summary>
    /// 景气全民健康接口的默认实现类
    /// </summary>
    public class DefaultWdQQGHClient : EltaLiaBase
    {

        /// <summary>
        /// BuildRequestXml writes values whose exact runtime type is listed here as nested XML;
        /// Contains compares Type objects, so subclasses of a listed type still go out as plain
        /// text.
        /// </summary>
        private static readonly List<Type> CUS_TYPE_LIST = new List<Type>();

        private string serverUrl;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="serverUrl">服务URL</param>
        public DefaultWdQQGHClient(string serverUrl)
        {
            this.serverUrl = serverUrl;
        }

        /// <summary>
        /// 发送请求并执行对应的动作
        /// </summary>
        /// <typeparam name="T">响应类型</typeparam>
        /// <param name="request">请求</param>
        /// <returns>T</returns>
        public override T Execute<T>(IWdRequest<T> request)
        {
            try
            {
                // Only WdException is caught here, so any other exception from Validate leaves
                // Execute uncaught, since it sits outside the second try.
                request.Validate();
            }
            catch (WdException e)
            {
                return createErrorResponse<T>(e.ErrorCode, e.ErrorMsg);
            }
            try
            {
                //创建连接器
                Connection connector = new Connection(serverUrl, true);
                //根据服务名称 创建方法
                MethodCommand methodCommand = connector.GetMethodCommand(request.ServiceName, "exec");
                //构造请求xml  
                string reqXml = BuildRequestXml(request.BuildParams());
                //赋值 执行方法的第一个参数xml 格式
                methodCommand["xml"] = BelviVexUtils.Base64Encode(reqXml, Encoding.GetEncoding("GBK"));

                //xml 格式的返回值
                object wsRes = methodCommand.Query();

                // When Query yields null or empty text, the body comes from the last entry of
                // ParameterValues; an empty ParameterValues gives index -1 and ends in error code
                // "1".
                string resBody = string.IsNullOrEmpty(wsRes?.ToString()) ?
                    methodCommand.ParameterValues[methodCommand.ParameterValues.Length - 1]?.ToString()
                    : wsRes?.ToString();
                T wdResponse = default(T);
                if (IsDisableParser)
                {
                    // Raw mode builds T through its parameterless constructor and leaves Result
                    // unset, so a WdGHResponse-based T reports IsError as true.
                    wdResponse = Activator.CreateInstance<T>();

                    wdResponse.ResBody = resBody;

                }
                else
                {
                    //解析xml 赋值给具体响应
                    wdResponse = new WdGHXmlParser<T>().Parse(resBody);
                }
                if (!IsDisableTrace && wdResponse != null)
                {
                    // No separator is added, so serverUrl must already end where "exec" can be
                    // appended directly.
                    wdResponse.ReqUrl = this.serverUrl + "exec";
                    wdResponse.ReqBody = reqXml;
                    if (wdResponse.IsError)
                    {
                        // The warning is only logged when tracing is on, because it sits inside
                        // the trace branch.
                        GetLogger().Warn(wdResponse.ReqUrl + " error, reqBody=" + wdResponse.ReqBody);
                    }
                }
                return wdResponse;
            }
            catch (Exception ex)
            {
                // Failures from connecting, encoding, querying or parsing all map to error code
                // "1" with the exception message.
                return createErrorResponse<T>("1", ex.Message);
            }
        }

        /// <summary>
        /// 构造请求xml
        /// </summary>
        /// <param name="reqData">整个请求体的参数值</param>
        private string BuildRequestXml(Dictionary<string, Object> reqData)
        {
            // A null parameter dictionary gives an empty string, which Execute still encodes and
            // sends.
            if (reqData == null)
            {
                return "";
            }
            XmlDocument xmlDoc = new XmlDocument();
            // The "gbk" declaration matches the GBK encoding Execute applies before Base64.
            XmlDeclaration newXmlDeclaration = xmlDoc.CreateXmlDeclaration("1.0", "gbk", null);
            xmlDoc.AppendChild(newXmlDeclaration);
            XmlElement rootElement = xmlDoc.CreateElement("Request");
            xmlDoc.AppendChild(rootElement);
            // Each key becomes a child of Request in dictionary order; a key that is not a valid
            // XML name makes CreateElement throw, which Execute turns into error "1".
            foreach (var keyAnyKeyValuePair in reqData)
            {
                XmlElement xe = xmlDoc.CreateElement(keyAnyKeyValuePair.Key);
                if (keyAnyKeyValuePair.Value != null)
                {
                    Type valType = keyAnyKeyValuePair.Value.GetType();
                    if (CUS_TYPE_LIST.Contains(valType))
                    {
                        var serialStr = XmlSerializeManager.XmlSerialize(keyAnyKeyValuePair.Value);
                        XmlDocument serDoc = new XmlDocument();
                        serDoc.LoadXml(serialStr);
                        // Only the contents of the serialized document's first top-level node are
                        // copied into the element named by the key.
                        xe.InnerXml = serDoc.FirstChild.InnerXml;
                    }
                    else
                    {
                        // InnerText escapes markup, so a string such as "a<b" is sent as text
                        // rather than as XML.
                        xe.InnerText = keyAnyKeyValuePair.Value?.ToString();
                    }
                }
                else
                {
                    // A null value still produces the element, but empty.
                    xe.InnerText = "";
                }
                rootElement.AppendChild(xe);
            }
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Creates T through its parameterless constructor and, for WdGHResponse types only, fills
        /// Result with the code, message and zero counts; because IsError tests Flag against "0",
        /// any code other than "0" reads as an error, while other T types come back with no error
        /// details.
        /// </summary>
        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            T response = Activator.CreateInstance<T>();
            if (response is WdGHResponse)
            {
                GHResult result = new GHResult();
                result.Flag = errCode;
                result.Message = errMsg;
                result.Count = "0";
                result.TotalCount = "0";
                ((WdGHResponse)(object)response).Result = result;
            }
            return response;
        }
    }
}
