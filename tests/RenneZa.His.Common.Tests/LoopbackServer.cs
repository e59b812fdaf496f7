using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RenneZa.His.Common.Tests
{
    /// <summary>
    /// Stands for the API server on 127.0.0.1 (a free port): records each request and answers
    /// with the reply set for the next call.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }
        public int StatusCode = 200;
        public string Body = "";
        public Dictionary<string, string> ReplyHeaders = new Dictionary<string, string>();

        public string Method, Path, Query, RequestBody, ContentType;
        /// <summary>Replies by request path, before the default Body.</summary>
        public Dictionary<string, string> Routes = new Dictionary<string, string>();
        /// <summary>Files served as they are, by request path.</summary>
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public System.Collections.Specialized.NameValueCollection Headers;

        public LoopbackServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}";
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Loop);
        }

        public void Reply(string body, int status = 200, params string[] headers)
        {
            Body = body;
            StatusCode = status;
            ReplyHeaders = new Dictionary<string, string>();
            for (int i = 0; i + 1 < headers.Length; i += 2) ReplyHeaders[headers[i]] = headers[i + 1];
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                var req = ctx.Request;
                Method = req.HttpMethod;
                Path = req.Url.AbsolutePath;
                Query = req.Url.Query.TrimStart('?');
                ContentType = req.ContentType;
                Headers = req.Headers;
                using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) RequestBody = reader.ReadToEnd();
                ctx.Response.StatusCode = StatusCode;
                foreach (var kv in ReplyHeaders) ctx.Response.Headers[kv.Key] = kv.Value;
                var bytes = Files.TryGetValue(Path, out var file) ? file : Encoding.UTF8.GetBytes(Routes.TryGetValue(Path, out var routed) ? routed : Body);
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
