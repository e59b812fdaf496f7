/*
 * Runs a network check when this modal fragment loads. The view model picks a service address,
 * puts that host in the title, then appends ten host ping results and ten timed API request
 * results to a text property, one line each.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;

namespace RenneZa.Admin.Fragments
{
    /// <summary>
    /// NetUtilsFragment.xaml 的交互逻辑
    /// </summary>
    public partial class NetUtilsFragment : FragmentModal
    {
        public NetUtilsFragment()
            : base()
        {
            this.InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // NetTest is async void, so loading finishes without waiting for the twenty probes to
            // complete.
            this.Model.NetTest();
        }
    }

    public class NetUtilsViewModel : ModalViewModel
    {
        public string NetTestResult
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        internal async void NetTest()
        {
            var svrUrl = NetUtils.GetApiUrl();
            // The always-true predicate makes this the first address, or null when there are none.
            var appAddrUrl = NetUtils.AddressJsons(RenneZa.Common.Model.AppConfig.Config.GroupIds)
              .ToList().FirstOrDefault(s => { return true; });
            if (appAddrUrl == null)
            {
                WdWinUtils.Alert("无法取得服务地址", "提示");
                return;
            }
            Title = $"服务器[{NetUtils.GetHostIp(appAddrUrl)}]-网络测试";
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    var ret = await NetUtils.NetTest();
                    // A result of -1 is written as a timeout; anything else as milliseconds.
                    NetTestResult += $"服务器主机ping{i + 1}：{(ret == -1 ? "超时" : ret.ToString() + "ms")}\r\n";
                    await Task.Delay(100);
                }
                catch (Exception ex)
                {
                    // A failed attempt adds an error line and the loop moves on to the next
                    // attempt.
                    NetTestResult += $"服务器主机ping{i + 1}：出错\r\n";
                }
            }
            NetTestResult += "\r\n";
            // Counting from 10 makes these labels run 11 to 20, following the first ten.
            for (int i = 10; i < 20; i++)
            {
                try
                {
                    var dt1 = DateTime.Now;
                    await ServiceRequestV2.Get("api/v1/about/uptime").RequestAsync();
                    // Measured with DateTime.Now around the whole awaited request.
                    var span = (DateTime.Now - dt1).TotalMilliseconds;
                    NetTestResult += $"服务器提供的接口ping{ i + 1}：{ span }ms\r\n";
                    await Task.Delay(100);
                }
                catch (Exception ex)
                {
                    NetTestResult += $"服务器提供的接口ping{i + 1}：出错\r\n";
                }
            }
        }
    }
}
