using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RenneZa.DocView.Api.Tests
{
    /// <summary>
    /// Stands for the document server on 127.0.0.1 (a free port): records each request
    /// ("METHOD /path?query" and its body) and answers through Answer.
    /// </summary>
    public sealed class DocServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public string Url { get; }
        public readonly List<string> Requests = new List<string>();
        public readonly Dictionary<string, string> Bodies = new Dictionary<string, string>();
        public Func<string, string, string> Answer = (request, body) => null;

        public DocServer()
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

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                string request = ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + ctx.Request.Url.Query;
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                lock (Requests) { Requests.Add(request); Bodies[request] = body; }
                string reply = Answer(request, body);
                ctx.Response.StatusCode = reply == null ? 500 : 200;
                var bytes = Encoding.UTF8.GetBytes(reply ?? "");
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public static string Ok(string result) => "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}";

        public void Dispose() => listener.Close();
    }
}
