using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using RenneZa.Admin.Model.Calling;
using RenneZa.Calling.Core.Display;
using RenneZa.Calling.Core.Manage;
using RenneZa.Calling.Core.Model;
using RenneZa.Calling.Core.Service;
using Xunit;

namespace RenneZa.His.MenZhen.Tests
{
    public class CallingScreenTests
    {
        [Fact]
        public void ScreenSavedBySettingsPage_GetsTheQueueAndTheCalledPatient()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var screen = new CallingService("room1", "127.0.0.1", port, new List<CallingQueue> { new CallingQueue { QueueId = 2 } });
            CallingQueue shown = null;
            screen.OnRequesedEvent = (id, request, p, queueId, queue) => shown = queue;
            Assert.True(screen.Start());
            try
            {
                // A display line as the settings page (014) writes it, read as the workstation's InitCallingDisplay reads it.
                string line = JsonConvert.SerializeObject(new CallingSetting { QueueId = 2, Ip = "127.0.0.1", Port = port, Name = "room1", DeptId = "7", DeptName = "内科" });
                var manage = new CallingManage();
                Assert.True(manage.SetDisplays(new List<CallingDisplay> { JsonConvert.DeserializeObject<CallingDisplay>(line) }));

                // The workstation's SaveCallInfo(0): the waiting queue, then the called patient.
                var queue = new List<CallingItem> { new CallingItem { Id = 5, Name = "李四", No = "MZ05" } };
                Assert.True(manage.PushQueue(queue));
                Assert.True(manage.Call(new CallingItem { Id = 4, Name = "张三", No = "MZ04" }));
                Assert.Equal("MZ05", shown.Items.Single().No);
                Assert.Equal("张三", shown.CallItem.Name);
            }
            finally
            {
                screen.Stop();
            }
        }
    }
}
