using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RenneZa.Admin.Utils;
using Xunit;

namespace RenneZa.Admin.Tests
{
    /// <summary>
    /// Remote assistance relays a VNC session between the support server and the local viewer, as
    /// unframed bytes both ways, on loopback here.
    /// </summary>
    public class RelayTests
    {
        private static string Read(NetworkStream s, int count)
        {
            var buf = new byte[count];
            s.ReadTimeout = 5000;
            for (int got = 0; got < count;) got += s.Read(buf, got, count - got);
            return Encoding.UTF8.GetString(buf);
        }

        private static T Take<T>(BlockingCollection<T> queue)
        {
            Assert.True(queue.TryTake(out T item, 5000));
            return item;
        }

        [Fact]
        public void RelayCarriesRawBytesBothWaysAndReportsOnlyRemoteDisconnects()
        {
            // Server link: what the client sends arrives as is; what arrives goes to ReadReceivedAction.
            var support = new TcpListener(IPAddress.Loopback, 0);
            support.Start();
            var received = new BlockingCollection<string>();
            var disconnects = new BlockingCollection<string>();
            var link = new TcpClientUtil("127.0.0.1", ((IPEndPoint)support.LocalEndpoint).Port)
            {
                ReadReceivedAction = b => received.Add(Encoding.UTF8.GetString(b)),
                SocketDisconnectedAction = () => disconnects.Add("server")
            };
            link.Start(doAsync: true);
            var server = support.AcceptTcpClient();
            link.Send("6_42");
            link.Send(new byte[] { 0x41, 0x42 });
            Assert.Equal("6_42AB", Read(server.GetStream(), 6));
            server.GetStream().Write(Encoding.UTF8.GetBytes("KeepAlive"), 0, 9);
            Assert.Equal("KeepAlive", Take(received));
            server.Close();
            Assert.Equal("server", Take(disconnects));
            Assert.False(link.ConnectResult);

            // Viewer side: a listener on the given port; a busy port is refused.
            int port = ApiServer.FreePort();
            var vnc = new VncTcpServerUtil("127.0.0.1", port);
            var events = new BlockingCollection<string>();
            vnc.ConnectedAction = s => events.Add("connected");
            vnc.DataReceivedAction = (b, s) => events.Add(Encoding.UTF8.GetString(b));
            vnc.DisconnectedAction = s => events.Add("closed");
            Assert.True(vnc.Start());
            Assert.False(new VncTcpServerUtil("127.0.0.1", port).Start());
            var viewer = new TcpClient("127.0.0.1", port);
            Assert.Equal("connected", Take(events));
            viewer.GetStream().Write(new byte[] { 0x52, 0x46, 0x42 }, 0, 3);
            Assert.Equal("RFB", Take(events));
            vnc.Send(Encoding.UTF8.GetBytes("frame"));
            Assert.Equal("frame", Read(viewer.GetStream(), 5));
            viewer.Close();
            Assert.Equal("closed", Take(events));

            // A local Stop closes the link without reporting it.
            link.Start();
            support.AcceptTcpClient();
            link.Stop();
            vnc.Stop();
            Thread.Sleep(200);
            Assert.Empty(disconnects);
            Assert.Empty(events.Where(e => e == "closed"));
            support.Stop();
        }
    }
}
