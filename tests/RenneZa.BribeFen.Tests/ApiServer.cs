using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace RenneZa.BribeFen.Tests
{
    /// <summary>
    /// Stands for the API server on 127.0.0.1 (a free port): each request's path and JSON body are
    /// kept, and the handler gives the status and the "result" of the answer.
    /// </summary>
    public sealed class ApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<string, JObject, (int status, string result)> handler;

        public string Url { get; }
        public List<(string Path, JObject Body)> Requests { get; } = new List<(string, JObject)>();

        public ApiServer(Func<string, JObject, (int, string)> handler)
        {
            this.handler = handler;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Loop);
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                string text;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
                var body = string.IsNullOrEmpty(text) ? new JObject() : JObject.Parse(text);
                var path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                (int status, string result) answer;
                lock (Requests)
                {
                    Requests.Add((path, body));
                    answer = handler(path, body);
                }
                ctx.Response.StatusCode = answer.status;
                var bytes = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + answer.result + "}");
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
