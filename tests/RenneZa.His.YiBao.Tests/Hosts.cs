using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xunit;

namespace RenneZa.His.YiBao.Tests
{
    /// <summary>
    /// An HTTP host on 127.0.0.1 (a free port) standing for the API server: records every
    /// request and answers from the routes set by the test (path -> body).
    /// </summary>
    public sealed class Host : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }
        public readonly ConcurrentDictionary<string, string> Routes = new ConcurrentDictionary<string, string>();
        public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();
        /// <summary>When set, answers every request (200) in place of the routes.</summary>
        public Func<Request, string> Answer;

        public class Request
        {
            public string Method, Path, Query, Body;
        }

        public Host()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Loop);
        }

        /// <summary>The requests made to a path (the last part of it), oldest first.</summary>
        public List<Request> To(string path) => Requests.Where(r => r.Path.EndsWith(path)).ToList();

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                var req = new Request
                {
                    Method = ctx.Request.HttpMethod,
                    Path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath),
                    Query = ctx.Request.Url.Query.TrimStart('?'),
                };
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) req.Body = reader.ReadToEnd();
                Requests.Enqueue(req);
                var route = Routes.Keys.FirstOrDefault(k => req.Path.EndsWith(k));
                var answer = Answer?.Invoke(req);
                var bytes = Encoding.UTF8.GetBytes(answer ?? (route == null ? "" : Routes[route]));
                ctx.Response.StatusCode = answer != null || route != null ? 200 : 404;
                if (answer != null && answer.Contains("soap:Fault")) ctx.Response.StatusCode = 500;
                if (answer != null) ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => listener.Close();

        /// <summary>The API server's answer envelope around a JSON result.</summary>
        public static string Ok(string result) => "{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":" + result + "}";
    }

    /// <summary>
    /// The API server for the whole collection, and the signed-in session the insurance calls read.
    /// </summary>
    public sealed class HostsFixture : IDisposable
    {
        public Host Api { get; } = new Host();

        public HostsFixture()
        {
            RenneZa.Common.Model.AppConfig.Config.ApiUrl = Api.Url;
            Renneza.Service.Client.Network.NetUtils.SetApiUrl("");
            var his = RenneZa.His.Common.His.his;
            his.HospitalCode = "H01";
            his.UserId = 7;
            his.UserName = "tester";
            his.PlatformDate = DateTime.Now;
            // YBService's type constructor starts the type-map load in the background (the program
            // reaches every plug-in through YBService, so it has run first); let it end before a test
            // sets the map, or it may overwrite it. Under Mono the plug-ins' base class YBBase, whose
            // members name WPF types, loads only after that load has read the local cache; without it
            // every plug-in's constructor throws a TypeLoadException.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(RenneZa.His.YiBao.Service.YBService).TypeHandle);
            for (int i = 0; i < 100 && RenneZa.His.YiBao.Service.YBService.YBTypeMap == null; i++) System.Threading.Thread.Sleep(20);
        }

        public void Dispose() => Api.Dispose();
    }

    [CollectionDefinition("yb hosts")]
    public class HostsCollection : ICollectionFixture<HostsFixture> { }
}
