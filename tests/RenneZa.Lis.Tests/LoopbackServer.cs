using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RenneZa.Lis.Tests
{
    /// <summary>
    /// Stands for the API server on 127.0.0.1 (a free port): records each request and answers
    /// through Handler (path, query, body) with the server's JSON envelope.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }
        public List<string> Requests { get; } = new List<string>();
        public Func<string, string, string, string> Handler = (path, query, body) => Ok("null");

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

        public static string Ok(string result, int code = 200) => "{\"status\":200,\"code\":" + code + ",\"message\":\"msg\",\"result\":" + result + "}";

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                var req = ctx.Request;
                string body;
                using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                var query = Uri.UnescapeDataString(req.Url.Query.TrimStart('?'));
                lock (Requests) Requests.Add(req.HttpMethod + " " + req.Url.AbsolutePath + " " + query + " " + body);
                string reply;
                try { reply = Handler(req.Url.AbsolutePath, query, body); } catch (Exception ex) { reply = "{\"status\":500,\"message\":\"" + ex.Message + "\"}"; }
                var bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
