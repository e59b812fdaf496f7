// A stand-in for the EasyHttp library: only the members the project calls, handing the work on to
// System.Net.HttpWebRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace EasyHttp.Http
{
    /// <summary>
    /// Sends requests with the settings held in <see cref="Request"/> and returns the status and text
    /// of the reply, whatever the status.
    /// </summary>
    public class HttpClient
    {
        public HttpClient()
        {
            Request = new HttpRequest();
        }

        public HttpRequest Request { get; private set; }

        /// <summary>
        /// Posts <paramref name="data"/> (text as it is, nothing for null, any other object as its
        /// ToString()) with the given content type. <paramref name="query"/> is an object whose
        /// public properties are appended to the url as a query string.
        /// </summary>
        public HttpResponse Post(string uri, object data, string contentType, object query = null)
        {
            var web = (HttpWebRequest)WebRequest.Create(AppendQuery(uri, query));
            web.Method = "POST";
            if (!string.IsNullOrEmpty(Request.Accept))
            {
                web.Accept = Request.Accept;
            }
            foreach (var header in Request.RawHeaders)
            {
                web.Headers[header.Key] = header.Value == null ? "" : header.Value.ToString();
            }
            Encoding encoding = Request.GetEncoding();
            web.ContentType = string.IsNullOrEmpty(contentType) ? null : contentType + "; charset=" + encoding.WebName;
            byte[] body = data == null ? new byte[0] : encoding.GetBytes(data.ToString());
            web.ContentLength = body.Length;
            using (Stream stream = web.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            try
            {
                using (var response = (HttpWebResponse)web.GetResponse())
                {
                    return HttpResponse.Read(response);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                using (var response = (HttpWebResponse)ex.Response)
                {
                    return HttpResponse.Read(response);
                }
            }
        }

        private static string AppendQuery(string uri, object query)
        {
            if (query == null)
            {
                return uri;
            }
            var parts = new List<string>();
            foreach (var property in query.GetType().GetProperties())
            {
                var value = property.GetValue(query, null);
                parts.Add(Uri.EscapeDataString(property.Name) + "=" + Uri.EscapeDataString(value == null ? "" : value.ToString()));
            }
            if (parts.Count == 0)
            {
                return uri;
            }
            return uri + (uri.Contains("?") ? "&" : "?") + string.Join("&", parts);
        }
    }

    /// <summary>
    /// Settings applied to every request of a client.
    /// </summary>
    public class HttpRequest
    {
        public HttpRequest()
        {
            RawHeaders = new Dictionary<string, object>();
        }

        public string Accept { get; set; }

        /// <summary>
        /// Name of the text encoding of the body; a name that is no encoding leaves UTF-8 in use.
        /// </summary>
        public string ContentEncoding { get; set; }

        /// <summary>
        /// Extra headers sent as they are.
        /// </summary>
        public IDictionary<string, object> RawHeaders { get; private set; }

        internal Encoding GetEncoding()
        {
            if (!string.IsNullOrEmpty(ContentEncoding))
            {
                try
                {
                    return Encoding.GetEncoding(ContentEncoding);
                }
                catch (ArgumentException)
                {
                }
            }
            return new UTF8Encoding(false);
        }
    }

    /// <summary>
    /// Status and text of a reply.
    /// </summary>
    public class HttpResponse
    {
        public HttpStatusCode StatusCode { get; private set; }

        public string RawText { get; private set; }

        internal static HttpResponse Read(HttpWebResponse response)
        {
            Encoding encoding = Encoding.UTF8;
            if (!string.IsNullOrEmpty(response.CharacterSet))
            {
                try
                {
                    encoding = Encoding.GetEncoding(response.CharacterSet);
                }
                catch (ArgumentException)
                {
                }
            }
            using (var reader = new StreamReader(response.GetResponseStream(), encoding))
            {
                return new HttpResponse { StatusCode = response.StatusCode, RawText = reader.ReadToEnd() };
            }
        }
    }

    /// <summary>
    /// Content type names.
    /// </summary>
    public static class HttpContentTypes
    {
        public const string ApplicationJson = "application/json";
        public const string ApplicationXWwwFormUrlEncoded = "application/x-www-form-urlencoded";
        public const string Utf8 = "utf-8";
    }

    /// <summary>
    /// Text encoding names.
    /// </summary>
    public static class HttpContentEncoding
    {
        public const string UTF8 = "utf-8";
    }
}
