using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    /// <summary>
    /// Posts a request of the assistant's user interfaces (case analysis, word search) and returns
    /// the reply text. The body is the request's fields as JSON; the token goes in Authorization (as
    /// the assistant's other posts send it) and the request's unique id in a "bizid" header. A failed
    /// request throws its WebException, which the callers read.
    /// </summary>
    public class HttpHelper
    {
        public string Post(string url, string token, Hashtable props, string bizid)
        {
            var headers = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(token))
                headers["Authorization"] = token;
            if (!string.IsNullOrEmpty(bizid))
                headers["bizid"] = bizid;
            try
            {
                HttpUtils.HttpPost<JToken>(url, props ?? new Hashtable(), headers);
            }
            catch (JsonReaderException)
            {
                // a reply that is empty or not JSON is handed back as it came
            }
            return HttpUtils.GetResult();
        }
    }
}
