/*
 * Turns a raw JSON response body into a typed response object using the base parser's serializer
 * settings. If deserialization gives nothing, it creates an empty instance, and the raw text is
 * stored in ResBody.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using RenneZa.ThirdParty.Api.Busi.DIP.Response;
using RenneZa.ThirdParty.Api.Parser;

namespace RenneZa.ThirdParty.Api.Busi.DIP.Parser
{
    public class WdDIPJsonParser<T> : JsonSerializerBaseParser<T> where T : WdResponse
    {
        public override T Parse(string body)
        {
            T t = default(T);
            JObject jb = JObject.Parse(body);
            if (jb != null)
            {
                // Deserializing through GetJsonSerializer keeps the base parser's converters and
                // naming settings in effect.
                t = jb.ToObject<T>(GetJsonSerializer());
            }
            if (t == null)
            {
                // CreateInstance needs T to have a public parameterless constructor.
                t = Activator.CreateInstance<T>();//返回空的Response 对象   
            }
            if (t != null)
            {
                t.ResBody = body;
            }
            return t;
        }
    }
}
