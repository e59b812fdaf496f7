using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RenneZa.ThirdParty.Api.Tests
{
    /// <summary>
    /// Stands for a service on 127.0.0.1 (a free port): keeps the last request and answers each
    /// request with what <see cref="Handler"/> gives for it (status 200 text by default).
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }
        public Func<HttpListenerRequest, string, Tuple<int, string>> Handler = (r, b) => Tuple.Create(200, "");
        public string Method, Path, Query, Body, ContentType;
        public WebHeaderCollection Headers;

        public LoopbackServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Loop);
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                if (ctx.Request.HttpMethod == "POST")
                {
                    Method = ctx.Request.HttpMethod;
                    Path = ctx.Request.Url.AbsolutePath;
                    Query = ctx.Request.Url.Query.TrimStart('?');
                    ContentType = ctx.Request.ContentType;
                    Headers = (WebHeaderCollection)ctx.Request.Headers;
                    Body = body;
                }
                var reply = Handler(ctx.Request, body);
                var bytes = Encoding.UTF8.GetBytes(reply.Item2);
                ctx.Response.StatusCode = reply.Item1;
                ctx.Response.ContentType = reply.Item2.StartsWith("<") ? "text/xml; charset=utf-8" : "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Reply(string text, int status = 200) => Handler = (r, b) => Tuple.Create(status, text);

        public void Dispose() => listener.Close();
    }
}
