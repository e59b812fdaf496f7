using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RenneZa.His.YaoKu.Tests
{
    /// <summary>
    /// Stands for the API server on 127.0.0.1 (a free port): keeps the last request and answers
    /// every request with the reply set before the call.
    /// </summary>
    public sealed class ApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }
        public string Reply = "";
        public string Method, Path, Query, Body;

        public ApiServer()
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
                Method = ctx.Request.HttpMethod;
                Path = ctx.Request.Url.AbsolutePath;
                Query = ctx.Request.Url.Query.TrimStart('?');
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) Body = reader.ReadToEnd();
                var bytes = Encoding.UTF8.GetBytes(Reply);
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
