using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace RenneZa.Service.Client
{
    /// <summary>
    /// Plain HTTP GET of a text answer (report pages outside the API server).
    /// </summary>
    public class HttpWebRequester
    {
        /// <summary>
        /// GETs url with args (may be null) added as an URL-encoded query string; returns the body as UTF-8 text.
        /// </summary>
        public async Task<string> Get(string url, Dictionary<string, object> args)
        {
            if (args?.Count > 0)
            {
                url += (url.Contains("?") ? "&" : "?") + string.Join("&", args.Select(a => WebUtility.UrlEncode(a.Key) + "=" + WebUtility.UrlEncode(a.Value?.ToString() ?? "")));
            }
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            using (var response = await request.GetResponseAsync())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return await reader.ReadToEndAsync();
            }
        }
    }
}
