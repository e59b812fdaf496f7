/*
 * Turns a response body into a response object of type T. Parse creates an empty T, and only when
 * that instance is a WdGHResponse is the body deserialized from XML as UTF-8 and returned in its
 * place; any other T comes back empty.
 */
using RenneZa.ThirdParty.Api.Parser;
using RenneZa.ThirdParty.Api.Util;
using System;

using System.Web.Script.Serialization;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Response;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Domain;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Parser
{
    /// <summary>
    /// 环球解析XML
    /// </summary>
    /// <typeparam name="T">响应类型</typeparam>
    public class WdGHXmlParser<T> : IWdParser<T> where T : WdResponse
    {

        public T Parse(string body)
        {
            T rsp = System.Activator.CreateInstance<T>();
            WdGHResponse ghResp = rsp as WdGHResponse;
            if (null != ghResp)
            {
                ghResp.ResBody = body;
                rsp = XmlSerializeManager.XmlDeserialize<T>(body, "UTF-8");
            }
            return rsp;
        }
    }
}
