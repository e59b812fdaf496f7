/*
 * Parses a JSON reply: the "body" object is deserialized into T with the base class serializer,
 * and for WdGXEHBResponse types the "headers" object supplies result_code and err_msg. Invalid
 * JSON makes JObject.Parse throw to the caller.
 */
using Newtonsoft.Json.Linq;
using System;
using RenneZa.ThirdParty.Api.Parser;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Parser
{
    public class WdGXEHBXmlParser<T> : JsonSerializerBaseParser<T> where T : WdResponse
    {
        public override  T Parse(string body)
        {
            T t = default(T);
            var jo = Newtonsoft.Json.Linq.JObject.Parse(body);
            if (jo != null)
            {
                var header=jo["headers"] as Newtonsoft.Json.Linq.JObject;
                var bodyJO = jo["body"] as Newtonsoft.Json.Linq.JObject;
                // A missing or non-object "body" yields an empty instance instead of a
                // deserialized one.
                var obj= bodyJO != null ? bodyJO.ToObject<T>(GetJsonSerializer()) : Activator.CreateInstance<T>();
                t=obj;

                var  r=t as WdGXEHBResponse;
                if (r!=null)
                {
                    r.ResultCode = header["result_code"]?.ToString();
                    r.ErrMsg= header["err_msg"]?.ToString();
                }
            }
            // Fallback so a response object always exists and always carries the raw reply text in
            // ResBody.
            if (t == null)
            {
                t = Activator.CreateInstance<T>();
            }
            if (t != null)
            {
                t.ResBody = body;
            }
            return t;
        }
    }
}
