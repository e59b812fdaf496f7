using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace RenneZa.Lis.Agreement.Tests
{
    internal static class Loopback
    {
        public static int FreePort(SocketType type = SocketType.Stream)
        {
            using (var s = new Socket(AddressFamily.InterNetwork, type, type == SocketType.Stream ? ProtocolType.Tcp : ProtocolType.Udp))
            {
                s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                return ((IPEndPoint)s.LocalEndPoint).Port;
            }
        }

        public static T Take<T>(BlockingCollection<T> got)
        {
            Assert.True(got.TryTake(out T item, 5000), "nothing received");
            return item;
        }

        public static byte[] ReadSome(Socket s)
        {
            s.ReceiveTimeout = 5000;
            var buf = new byte[256];
            int n = s.Receive(buf);
            return buf.Take(n).ToArray();
        }

        /// <summary>
        /// Stands for the API server on 127.0.0.1: answers one request with the given reason and
        /// hands on "path body" (body read as Latin-1).
        /// </summary>
        public static string ApiServer(string reason, BlockingCollection<string> posted)
        {
            var api = new HttpListener();
            string url = $"http://127.0.0.1:{FreePort()}";
            api.Prefixes.Add(url + "/");
            api.Start();
            Task.Run(() =>
            {
                var ctx = api.GetContext();
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.GetEncoding(28591))) posted.Add(ctx.Request.Url.AbsolutePath + " " + reader.ReadToEnd());
                var body = Encoding.UTF8.GetBytes("{\"status\":200,\"code\":200,\"message\":\"ok\",\"result\":{\"reason\":\"" + reason + "\"}}");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
                api.Close();
            });
            return url;
        }
    }
}
