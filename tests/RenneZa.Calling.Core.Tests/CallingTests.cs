using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using RenneZa.Calling.Core.Display;
using RenneZa.Calling.Core.Manage;
using RenneZa.Calling.Core.Model;
using RenneZa.Calling.Core.Service;
using Xunit;

namespace RenneZa.Calling.Core.Tests
{
    public class CallingTests
    {
        [Fact]
        public void CallingManage_pushes_queue_and_call_to_CallingService()
        {
            int port = FreePort();
            var service = new CallingService("room1", "127.0.0.1", port, new List<CallingQueue> { new CallingQueue { QueueId = 3 } });
            CallingQueue pushed = null;
            service.OnRequesedEvent = (id, request, p, queueId, queue) => pushed = queue;
            Assert.True(service.Start());
            try
            {
                var display = new CallingDisplay { QueueId = 3, Ip = "127.0.0.1", Port = port, Name = "room1" };
                var manage = new CallingManage();
                Assert.True(manage.SetDisplays(new List<CallingDisplay> { display }));
                Assert.True(display.IsConnect);

                var items = new List<CallingItem> { new CallingItem { Id = 1, Name = "张三", No = "A001" }, new CallingItem { Id = 2, No = "A002" } };
                Assert.True(manage.PushQueue(items));
                Assert.True(manage.Call(items[0]));
                Assert.Equal(new[] { "A001", "A002" }, pushed.Items.Select(i => i.No));
                Assert.Equal("张三", pushed.CallItem.Name);
            }
            finally
            {
                service.Stop();
            }
        }

        [Fact]
        public void CallingManage_reports_a_failed_display_and_still_pushes_to_the_others()
        {
            int port = FreePort();
            var service = new CallingService("room1", "127.0.0.1", port, new List<CallingQueue> { new CallingQueue { QueueId = 3 } });
            CallingQueue pushed = null;
            service.OnRequesedEvent = (id, request, p, queueId, queue) => pushed = queue;
            Assert.True(service.Start());
            try
            {
                var manage = new CallingManage();
                manage.SetDisplays(new List<CallingDisplay>
                {
                    new CallingDisplay { QueueId = 3, Ip = "127.0.0.1", Port = FreePort(), Name = "off" },
                    new CallingDisplay { QueueId = 3, Ip = "127.0.0.1", Port = port, Name = "room1" }
                });
                Assert.False(manage.PushQueue(new List<CallingItem> { new CallingItem { Id = 1, No = "A001" } }));
                Assert.Equal(new[] { "A001" }, pushed.Items.Select(i => i.No));

                manage.SetDisplays(new List<CallingDisplay> { new CallingDisplay { QueueId = 9, Ip = "127.0.0.1", Port = port, Name = "room9" } });
                Assert.False(manage.PushQueue(new List<CallingItem>()));
            }
            finally
            {
                service.Stop();
            }
        }

        [Fact]
        public void CallingManage_sends_an_information_line_to_the_displays()
        {
            int port = FreePort();
            var service = new CallingService("room1", "127.0.0.1", port, new List<CallingQueue> { new CallingQueue { QueueId = 3 } });
            CallingRequestBody received = null;
            service.OnRequesedEvent = (id, request, p, queueId, queue) => received = id == CallingServices.PUSH_INFO ? request : null;
            Assert.True(service.Start());
            try
            {
                var manage = new CallingManage();
                Assert.False(manage.ConnectedInformation(new CallingSendMsg()).Result);
                manage.SetDisplays(new List<CallingDisplay> { new CallingDisplay { QueueId = 3, Ip = "127.0.0.1", Port = port, Name = "room1" } });

                Assert.True(manage.ConnectedInformation(new CallingSendMsg { DoctorName = "李四", Msg = "内科就诊患者：3人", Number = 3 }).Result);
                Assert.Equal("内科就诊患者：3人", received.Msg.Msg);
                Assert.Equal(3, received.QueueId);
            }
            finally
            {
                service.Stop();
            }
        }

        [Fact]
        public void CallingService_answers_each_framed_message_and_reports_errors()
        {
            int port = FreePort();
            var service = new CallingService("room1", "127.0.0.1", port, new List<CallingQueue> { new CallingQueue { QueueId = 3 } });
            Assert.True(service.Start());
            try
            {
                using (var client = Connect(port))
                {
                    var stream = client.GetStream();
                    // One message arriving in two pieces is read as one.
                    byte[] test = Frame("{\"ServiceId\":1}");
                    stream.Write(test, 0, 6);
                    Thread.Sleep(100);
                    stream.Write(test, 6, test.Length - 6);
                    Assert.Equal(200, ReadResponse(stream).Code);

                    // Two messages in one write get one answer each, in order.
                    byte[] both = Frame("not json").Concat(Frame("{\"ServiceId\":2,\"QueueId\":9}")).ToArray();
                    stream.Write(both, 0, both.Length);
                    Assert.Equal(500, ReadResponse(stream).Code);
                    var unknownQueue = ReadResponse(stream);
                    Assert.Equal(500, unknownQueue.Code);
                    Assert.Contains("9", unknownQueue.Message);
                }

                using (var client = Connect(port))
                {
                    // A length over the service's buffer ends the connection without an answer.
                    var stream = client.GetStream();
                    stream.Write(new byte[] { 0x7F, 0, 0, 0 }, 0, 4);
                    Assert.Equal(0, stream.Read(new byte[4], 0, 4));
                }

                var wrongQueue = new CallingDisplay { QueueId = 9, Ip = "127.0.0.1", Port = port, Name = "room9" };
                Assert.False(wrongQueue.PushQueue(new List<CallingItem>(), null));
            }
            finally
            {
                service.Stop();
            }
        }

        [Fact]
        public void Display_that_is_not_listening_fails_test_and_push()
        {
            int port = FreePort();
            var display = new CallingDisplay { QueueId = 3, Ip = "127.0.0.1", Port = port, Name = "room1" };
            Assert.ThrowsAny<SocketException>(() => display.Test());

            var manage = new CallingManage();
            Assert.False(manage.SetDisplays(new List<CallingDisplay> { display }));
            Assert.False(manage.PushQueue(new List<CallingItem> { new CallingItem { No = "A001" } }));
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static TcpClient Connect(int port)
        {
            var client = new TcpClient();
            client.Connect(IPAddress.Loopback, port);
            client.ReceiveTimeout = 5000;
            return client;
        }

        private static byte[] Frame(string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            byte[] length = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length));
            return length.Concat(body).ToArray();
        }

        private static CallingResponseEntity ReadResponse(NetworkStream stream)
        {
            byte[] header = ReadExactly(stream, 4);
            int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(header, 0));
            return JsonConvert.DeserializeObject<CallingResponseEntity>(Encoding.UTF8.GetString(ReadExactly(stream, length)));
        }

        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                Assert.True(n > 0, "connection closed");
                read += n;
            }
            return buffer;
        }
    }
}
