using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Renneza.Service.Client.Network;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>
    /// Stands for the API server on 127.0.0.1 (a free port) for several requests in a row: each request
    /// (method, path, query, body) is kept and answered by the handler; the client is pointed at it.
    /// </summary>
    internal sealed class EmrServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<string, string, string, string, string> handle;
        public readonly List<string> Requests = new List<string>();

        public EmrServer(Func<string, string, string, string, string> handle)
        {
            this.handle = handle;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            Task.Run(Loop);
            AppConfig.Config.ApiUrl = url;
            NetUtils.SetApiUrl("");
        }

        public static string Ok(string result) => "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}";

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                string body, reply;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                lock (Requests)
                {
                    Requests.Add($"{ctx.Request.HttpMethod} {ctx.Request.Url.AbsolutePath}");
                    reply = handle(ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, ctx.Request.Url.Query, body);
                }
                var bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
