using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenneZa.Common.Model;
using Renneza.Service.Client.Network;

namespace RenneZa.Admin.Tests
{
    /// <summary>
    /// Stands for the API server on 127.0.0.1 (a free port), named by the ApiUrl setting: answers
    /// each path with the reply set for it (404 otherwise) and records the requests.
    /// </summary>
    public sealed class ApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<string>> replies = new Dictionary<string, Func<string>>();
        public readonly List<KeyValuePair<string, byte[]>> Requests = new List<KeyValuePair<string, byte[]>>();
        public readonly List<string> Queries = new List<string>();
        public string Url { get; }

        public ApiServer()
        {
            Url = "http://127.0.0.1:" + FreePort();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Loop);
            AppConfig.Config.ApiUrl = Url;
            NetUtils.SetApiUrl("");
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>The standard reply envelope around a result.</summary>
        public static string Ok(string result) => "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}";

        public void On(string path, string body) => On(path, () => body);

        public void On(string path, Func<string> body)
        {
            lock (replies) replies[path] = body;
        }

        public List<string> Bodies(string path)
        {
            lock (Requests) return Requests.Where(r => r.Key == path).Select(r => Encoding.UTF8.GetString(r.Value)).ToList();
        }

        public bool WaitFor(string path, int count = 1)
        {
            for (int i = 0; i < 200; i++)
            {
                lock (Requests) if (Requests.Count(r => r.Key == path) >= count) return true;
                Thread.Sleep(50);
            }
            return false;
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                var ms = new MemoryStream();
                ctx.Request.InputStream.CopyTo(ms);
                lock (Requests)
                {
                    Requests.Add(new KeyValuePair<string, byte[]>(path, ms.ToArray()));
                    Queries.Add(ctx.Request.Url.Query);
                }
                Func<string> reply;
                lock (replies) replies.TryGetValue(path, out reply);
                ctx.Response.StatusCode = reply == null ? 404 : 200;
                var bytes = Encoding.UTF8.GetBytes(reply == null ? "{}" : reply());
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
