using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using RenneZa.Lis.Agreement.Db;
using RenneZa.Lis.Agreement.File;
using RenneZa.Lis.Agreement.Serial;
using RenneZa.Lis.Agreement.Tcp;
using RenneZa.Lis.Agreement.Udp;
using Xunit;

namespace RenneZa.Lis.Agreement.Tests
{
    public class ReceiverTests
    {
        private sealed class EchoServer : TcpServiceBase
        {
            public EchoServer(int port) : base("127.0.0.1", port, 64) { }
            protected override object ReadReceived(object datas = null, object obj = null)
                => Encoding.ASCII.GetBytes("ACK:" + Encoding.ASCII.GetString((byte[])datas));
        }

        [Fact]
        public void TcpServerAnswersWithReadReceivedAndRefusesTheEleventhClient()
        {
            int port = Loopback.FreePort();
            var server = new EchoServer(port);
            server.Start();
            var clients = Enumerable.Range(0, 11).Select(_ => new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)).ToList();
            try
            {
                clients[0].Connect(IPAddress.Loopback, port);
                clients[0].Send(Encoding.ASCII.GetBytes("R1"));
                Assert.Equal("ACK:R1", Encoding.ASCII.GetString(Loopback.ReadSome(clients[0])));

                for (int i = 1; i < 10; i++)
                {
                    clients[i].Connect(IPAddress.Loopback, port);
                    clients[i].Send(new byte[] { 0x41 });
                    Assert.Equal("ACK:A", Encoding.ASCII.GetString(Loopback.ReadSome(clients[i])));
                }
                clients[10].Connect(IPAddress.Loopback, port);
                Assert.Equal("超出服务器并发上限。", Encoding.GetEncoding(936).GetString(Loopback.ReadSome(clients[10])));
                Assert.Empty(Loopback.ReadSome(clients[10]));
            }
            finally
            {
                clients.ForEach(c => c.Close());
                server.Stop();
            }
        }

        private sealed class DbReceiver : DbServiceBase
        {
            public DbReceiver(string connectStr) : base(connectStr) { }
            protected override object ReadReceived(object datas = null, object obj = null) => null;
        }

        [Theory]
        [InlineData("Data Source=127.0.0.1,1;Initial Catalog=lis;User ID=sa;Password=p;Connect Timeout=1", typeof(SqlException))]
        [InlineData("DataSource=127.0.0.1;Port=1;Database=/data/firebird/lis.fdb;User=SYSDBA;Password=p;Connection Timeout=1", typeof(FbException))]
        public void DbServiceTestsTheConnectionWithTheOperatorOfItsString(string connectStr, Type failure)
        {
            // No server listens: the connection test fails in the operator that the string names.
            Assert.IsType(failure, Record.Exception(() => new DbReceiver(connectStr)));
        }

        private sealed class ClientReceiver : TcpClientBase
        {
            public ClientReceiver(int port, int bufferSize = 64) : base("127.0.0.1", port, bufferSize) { }
            protected override object ReadReceived(object datas = null, object obj = null)
                => new byte[] { 0x06, ((byte[])datas)[0] };
        }

        [Fact]
        public void TcpClientConnectsAndRepliesWhatReadReceivedReturns()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var client = new ClientReceiver(port);
            try
            {
                client.Start();
                using (var instrument = listener.AcceptSocket())
                {
                    instrument.Send(new byte[] { 0x05 });
                    Assert.Equal(new byte[] { 0x06, 0x05 }, Loopback.ReadSome(instrument));
                }
                // Start returns once the callback has signalled, which is before it records the result.
                Assert.True(client.ConnectResult);
            }
            finally
            {
                client.Stop();
                listener.Stop();
            }
            // Nothing listens any more: Start fails.
            var refused = new ClientReceiver(port);
            Assert.ThrowsAny<Exception>(() => refused.Start());
            Assert.False(refused.ConnectResult);
        }

        [Fact]
        public void TcpClientKeepsReceivingAfterALargerClientStarts()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var small = new ClientReceiver(port, 8);
            var large = new ClientReceiver(port, 64);
            try
            {
                small.Start();
                using (var instrument = listener.AcceptSocket())
                {
                    large.Start();
                    instrument.Send(new byte[] { 0x05 });
                    Assert.Equal(new byte[] { 0x06, 0x05 }, Loopback.ReadSome(instrument));
                    instrument.Send(new byte[] { 0x07 });
                    Assert.Equal(new byte[] { 0x06, 0x07 }, Loopback.ReadSome(instrument));
                }
            }
            finally
            {
                small.Stop();
                large.Stop();
                listener.Stop();
            }
        }

        [Fact]
        public void TcpClientClosesTheConnectionWhenTheInstrumentCloses()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var client = new ClientReceiver(((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                client.Start();
                using (var instrument = listener.AcceptSocket())
                {
                    instrument.Shutdown(SocketShutdown.Send);
                    Assert.Empty(Loopback.ReadSome(instrument));
                }
            }
            finally
            {
                client.Stop();
                listener.Stop();
            }
        }

        private sealed class UdpReceiver : UdpServiceBase
        {
            public readonly BlockingCollection<byte[]> Got = new BlockingCollection<byte[]>();
            public UdpReceiver(int port) : base("127.0.0.1", port, 128) { }
            protected override object ReadReceived(object datas = null, object obj = null)
            {
                Got.Add((byte[])datas);
                return null;
            }
        }

        [Fact]
        public void UdpReceiverHandsEachDatagramToReadReceived()
        {
            int port = Loopback.FreePort(SocketType.Dgram);
            var receiver = new UdpReceiver(port);
            receiver.Start();
            try
            {
                using (var udp = new UdpClient())
                {
                    udp.Send(new byte[] { 1, 2, 3 }, 3, new IPEndPoint(IPAddress.Loopback, port));
                    Assert.Equal(new byte[] { 1, 2, 3 }, Loopback.Take(receiver.Got));
                    udp.Send(new byte[] { 9 }, 1, new IPEndPoint(IPAddress.Loopback, port));
                    Assert.Equal(new byte[] { 9 }, Loopback.Take(receiver.Got));
                }
            }
            finally
            {
                receiver.Stop();
            }
        }

        [Fact]
        public void UdpReceiverKeepsListeningAfterAnEmptyDatagram()
        {
            int port = Loopback.FreePort(SocketType.Dgram);
            var receiver = new UdpReceiver(port);
            receiver.Start();
            try
            {
                using (var udp = new UdpClient())
                {
                    udp.Send(new byte[0], 0, new IPEndPoint(IPAddress.Loopback, port));
                    udp.Send(new byte[] { 7 }, 1, new IPEndPoint(IPAddress.Loopback, port));
                    Assert.Equal(new byte[] { 7 }, Loopback.Take(receiver.Got));
                }
            }
            finally
            {
                receiver.Stop();
            }
        }

        private sealed class FileReceiver : FileReadBase
        {
            public readonly BlockingCollection<string[]> Got = new BlockingCollection<string[]>();
            public FileReceiver(string path) : base(path) { }
            protected override object ReadReceived(object datas = null, object obj = null)
            {
                Got.Add((string[])datas);
                return null;
            }
        }

        [Fact]
        public void FileReceiverReadsTheFileAndRemovesIt()
        {
            string path = Path.GetTempFileName();
            System.IO.File.WriteAllLines(path, new[] { "S01|GLU|5.4", "S01|TG|1.2" });
            var receiver = new FileReceiver(path);
            receiver.Start();
            try
            {
                Assert.Equal(new[] { "S01|GLU|5.4", "S01|TG|1.2" }, Loopback.Take(receiver.Got));
                Assert.False(System.IO.File.Exists(path));
            }
            finally
            {
                receiver.Stop();
            }
        }

        private sealed class FailingFileReceiver : FileReadBase
        {
            public FailingFileReceiver(string path) : base(path) { }
            protected override object ReadReceived(object datas = null, object obj = null)
                => throw new FormatException("bad line");
        }

        [Fact]
        public void FileReceiverReportsAFailureOfReadReceived()
        {
            string path = Path.GetTempFileName();
            System.IO.File.WriteAllLines(path, new[] { "S01|GLU" });
            var receiver = new FailingFileReceiver(path) { HospitalEquipID = "EQ3" };
            var got = new BlockingCollection<ReceiveDatasEventArgs>();
            receiver.DataReceivedAction = got.Add;
            receiver.Start();
            try
            {
                var e = Loopback.Take(got);
                Assert.Null(e.RecDates);
                Assert.Equal("bad line", e.OptMsg);
                Assert.Equal("EQ3", e.EquipmentID);
            }
            finally
            {
                receiver.Stop();
            }
        }

        private sealed class SerialReceiver : SerialReceiveBase
        {
            public readonly BlockingCollection<byte[]> Got = new BlockingCollection<byte[]>();
            public SerialReceiver(string shake, string reply, string endShake, string endReply, string start, string end, int minLength = 100)
                : base("COM9", 9600, 8, StopBits.One, Parity.None, 1024, shake, reply, endShake, endReply, start, end, minLength) { }
            protected override object ReadReceived(object datas = null, object obj = null)
            {
                Got.Add((byte[])datas);
                return null;
            }
            public void Feed(params byte[] read) => ReceiveBytes(read, read.Length);
        }

        [Fact]
        public void SerialWithoutFlagsDeliversEachReadAndDropsAnOverflow()
        {
            var serial = new SerialReceiver("", "", "", "", "", "");
            serial.Feed(0x41, 0x42);
            serial.Feed(0x43);
            Assert.Equal(new byte[] { 0x41, 0x42 }, serial.Got.Take());
            Assert.Equal(new byte[] { 0x43 }, serial.Got.Take());
            serial.Feed(new byte[51201]);
            Assert.Empty(serial.Got);
        }

        [Fact]
        public void SerialStartAndEndFlagsJoinReadsIntoOnePacket()
        {
            var single = new SerialReceiver("", "", "", "", "02", "03");
            single.Feed(0x02, 0x41);
            single.Feed(0x42, 0x03);
            Assert.Equal(new byte[] { 0x02, 0x41, 0x42, 0x03 }, single.Got.Take());
            // A start flag drops what was buffered; an extra 0x0D after the end flag still ends it.
            single.Feed(0x02, 0x58);
            single.Feed(0x02, 0x43);
            single.Feed(0x03, 0x0D);
            Assert.Equal(new byte[] { 0x02, 0x43, 0x03, 0x0D }, single.Got.Take());

            // A two-byte end flag split over two reads.
            var multi = new SerialReceiver("", "", "", "", "0B", "1C0D");
            multi.Feed(0x0B, 0x41, 0x1C);
            Assert.Empty(multi.Got);
            multi.Feed(0x0D);
            Assert.Equal(new byte[] { 0x0B, 0x41, 0x1C, 0x0D }, multi.Got.Take());
        }

        [Fact]
        public void SerialHandshakeFramingNeedsMoreThanTheMinimumLength()
        {
            var serial = new SerialReceiver("05", "06", "04", "06", "02", "03", 3);
            serial.Feed(0x05);
            serial.Feed(0x02, 0x41, 0x03);
            serial.Feed(0x04);
            // Three bytes are not more than the minimum: the end handshake is kept as data.
            Assert.Empty(serial.Got);
            serial.Feed(0x42, 0x03);
            serial.Feed(0x04);
            Assert.Equal(new byte[] { 0x02, 0x41, 0x03, 0x04, 0x42, 0x03 }, serial.Got.Take());
            // Begin handshake, data, end flag and end handshake in one read.
            serial.Feed(0x05, 0x02, 0x43, 0x44, 0x03, 0x04);
            Assert.Equal(new byte[] { 0x02, 0x43, 0x44, 0x03 }, serial.Got.Take());
        }

        [Fact]
        public void SerialHandshakePacketSplitOverTwoShortReadsIsDelivered()
        {
            var serial = new SerialReceiver("05", "06", "04", "06", "02", "03", 3);
            serial.Feed(0x05);
            serial.Feed(0x02, 0x41);
            serial.Feed(0x42, 0x03, 0x04);
            Assert.Equal(new byte[] { 0x02, 0x41, 0x42, 0x03 }, Loopback.Take(serial.Got));
        }
    }
}
