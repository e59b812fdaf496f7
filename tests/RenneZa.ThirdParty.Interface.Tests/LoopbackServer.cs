using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RenneZa.ThirdParty.Interface.Tests
{
    /// <summary>
    /// Stands for the API server and the outside services on 127.0.0.1 (a free port): each request
    /// is recorded by its path and answered by the handler.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }
        public Func<string, string, string> Handler = (path, body) => "";
        public readonly ConcurrentDictionary<string, string> Bodies = new ConcurrentDictionary<string, string>();
        public readonly ConcurrentDictionary<string, string> Queries = new ConcurrentDictionary<string, string>();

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

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                string path = ctx.Request.Url.AbsolutePath, body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                Bodies[path] = body;
                Queries[path] = ctx.Request.Url.Query;
                string reply;
                try { reply = Handler(path, body) ?? ""; } catch (Exception e) { reply = e.Message; }
                var bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = "application/json";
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
