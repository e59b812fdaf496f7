/*
 * Parses a reply body whose "data" field is a Base64 string: it is decoded into a JSON object,
 * that object's "Message" is Base64-decoded again into plain text, and the rewritten tree is
 * deserialized into T with the base parser's serializer. A blank T replaces a null result, and the
 * raw body always ends up in ResBody.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Parser;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Parser
{
    public class WdMEBJsonParser<T> : JsonSerializerBaseParser<T> where T : WdResponse, new()
    {
        public override T Parse(string body)
        {
            T result = null;

            // A malformed or non-object body makes JObject.Parse throw, and nothing here catches
            // it.
            JObject jObject = JObject.Parse(body);
            if (jObject != null)
            {
                // 进行一次解码处理
                if (jObject.ContainsKey("data") && !string.IsNullOrEmpty(jObject["data"].ToString()))
                {
                    JObject jTemp = JObject.Parse(BelviVexUtils.Base64Decode(jObject["data"].ToString(), null));
                    if (jTemp != null && jTemp.ContainsKey("Message"))
                    {
                        jTemp["Message"] = BelviVexUtils.Base64Decode(jTemp["Message"]?.ToString(), null);
                    }
                    jObject["data"] = jTemp;
                }
                result = jObject.ToObject<T>(GetJsonSerializer());
            }
            if (result == null)
            {
                result = new T();
            }

            if (result != null)
            {
                result.ResBody = body;
            }

            return result;
        }
    }
}
