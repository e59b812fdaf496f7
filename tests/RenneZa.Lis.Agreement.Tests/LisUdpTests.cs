using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client.Network;
using RenneZa.Common.Model;
using RenneZa.Lis.Udp;
using Xunit;

namespace RenneZa.Lis.Agreement.Tests
{
    public class LisUdpTests
    {
        [Fact]
        public void WorkstationMsgReceivesTheLanBroadcast()
        {
            int port = Loopback.FreePort(SocketType.Dgram);
            var station = new WorkstationMsg("127.0.0.1", port);
            var got = new BlockingCollection<ReceiveDatasEventArgs>();
            station.DataReceivedAction = got.Add;
            station.HospitalEquipID = "NURSE-1";
            station.Start();
            try
            {
                // The loopback network's broadcast address: refused unless the sender enables broadcast.
                var broadcast = LANBroadcast.New("127.255.255.255", port);
                Assert.False(broadcast.BroadcastMessage("nurse", " "));
                Assert.True(broadcast.BroadcastMessage("nurse", "床位12 呼叫"));
                var e = Loopback.Take(got);
                Assert.Equal("nurse|床位12 呼叫", Encoding.UTF8.GetString(e.RecDates));
                Assert.Equal("NURSE-1", e.EquipmentID);
                Assert.Equal("", e.OptMsg);
            }
            finally
            {
                station.Stop();
            }
        }

        [Fact]
        public void FinecareDatagramIsParsedAndSavedToTheApiServerAndABadOneIsReported()
        {
            // The API server's line is the ApiUrl setting.
            var posted = new BlockingCollection<string>();
            AppConfig.Config.ApiUrl = Loopback.ApiServer("saved 1", posted);
            NetUtils.SetApiUrl("");

            int port = Loopback.FreePort(SocketType.Dgram);
            var svr = new UdpFinecareSvr("127.0.0.1", port, 1024) { HospitalEquipID = "EQ7" };
            var got = new BlockingCollection<ReceiveDatasEventArgs>();
            svr.DataReceivedAction = got.Add;
            svr.Start();
            try
            {
                using (var udp = new UdpClient())
                {
                    var gbk = Encoding.GetEncoding(936);
                    var datagram = gbk.GetBytes("R0042|12.5|<2024/05/06>|CRP");
                    udp.Send(datagram, datagram.Length, new IPEndPoint(IPAddress.Loopback, port));
                    var saved = Loopback.Take(got);
                    Assert.Equal("saved 1", saved.OptMsg);
                    Assert.Equal("R0042|12.5|<2024/05/06>|CRP", gbk.GetString(saved.RecDates));

                    var request = Loopback.Take(posted);
                    Assert.StartsWith("/RenneZaLis/Receive/Data ", request);
                    var data = JObject.Parse(request.Substring(request.IndexOf(' ') + 1));
                    Assert.Equal("EQ7", (string)data["EquipID"]);
                    Assert.Equal("R0042", (string)data["ResultNo"]);
                    Assert.Equal("20240506", (string)data["EquipDate"]);
                    Assert.Equal("CRP<12.5*", (string)data["PackageData"]);
                    Assert.Equal("CRP", (string)data["ResultDetail"][0]["ChannelCode"]);
                    Assert.Equal("12.5", (string)data["ResultDetail"][0]["ChannelValue"]);

                    var bad = gbk.GetBytes("R0043||12.5|CRP");
                    udp.Send(bad, bad.Length, new IPEndPoint(IPAddress.Loopback, port));
                    var reported = Loopback.Take(got);
                    Assert.Equal("Dayee格式不匹配", reported.OptMsg);
                    Assert.Equal(bad, reported.RecDates);
                }
            }
            finally
            {
                svr.Stop();
            }
        }

        [Fact]
        public void FinecareDatagramWithAnEmptyValueIsNotSavedWithShiftedFields()
        {
            var posted = new BlockingCollection<string>();
            AppConfig.Config.ApiUrl = Loopback.ApiServer("saved 1", posted);
            NetUtils.SetApiUrl("");

            int port = Loopback.FreePort(SocketType.Dgram);
            var svr = new UdpFinecareSvr("127.0.0.1", port, 1024) { HospitalEquipID = "EQ7" };
            var got = new BlockingCollection<ReceiveDatasEventArgs>();
            svr.DataReceivedAction = got.Add;
            svr.Start();
            try
            {
                using (var udp = new UdpClient())
                {
                    // The value is empty and a unit follows the item code.
                    var datagram = Encoding.GetEncoding(936).GetBytes("R0044||<2024/05/06>|CRP|mg/L");
                    udp.Send(datagram, datagram.Length, new IPEndPoint(IPAddress.Loopback, port));
                    Assert.Equal("Dayee格式不匹配", Loopback.Take(got).OptMsg);
                    Assert.Empty(posted);
                }
            }
            finally
            {
                svr.Stop();
            }
        }
    }
}
