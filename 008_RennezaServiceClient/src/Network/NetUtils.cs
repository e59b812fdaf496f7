/*
 * Static network helper that keeps the current API url and line name in shared static fields,
 * reads line entries from an embedded JSON resource, filters them by group, measures latency by
 * ping or by timed requests, and computes MD5 with a server fallback. AddressJsons, InitSvrName
 * and AddressRowByCurrentUrl all reload the entries through AddreeSettings on each call.
 * InitSvrName matches entries against the configured url, while AddressRowByCurrentUrl matches
 * against GetApiUrl. GetApiUrl fills ApiUrl from config only while it is empty, so a SetApiUrl
 * call made before it takes priority over the config value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Util;

namespace Renneza.Service.Client.Network
{
    /// <summary>
    /// 网络请求工具
    /// </summary>
    public class NetUtils
    {
        /// <summary>
        /// 所属院区代码
        /// </summary>
        public static string HospitalCode;

        /// <summary>
        /// 线路名称
        /// </summary>
        private static string LineName;

        /// <summary>
        /// 当前url
        /// </summary>
        private static string ApiUrl;

        public static Action<string> ChangeLineAction;

        /// <summary>
        /// 设置请求地址
        /// </summary>
        /// <param name="url"></param>
        public static void SetApiUrl(string url)
        {
            ApiUrl = url;
        }

        /// <summary>
        /// 初始化服务名称
        /// </summary>
        public static void InitSvrName()
        {
            // Matches the configured AppConfig url, not the ApiUrl field set by SetApiUrl; when no
            // entry of the group matches, LineName keeps its previous value, which starts as null.
            dynamic conf = AddressJsons(AppConfig.Config.GroupIds).ToList<dynamic>().FirstOrDefault(item => AppConfig.Config.ApiUrl.Equals(item.url));
            if (conf != null)
            {
                LineName = conf.svrName;
            }
        }

        /// <summary>
        /// 获取led请求地址
        /// </summary>
        /// <returns></returns>
        public static string GetApiUrl(string newUrl = null)
        {
            // An empty string counts as unset too, so the config url is loaded again.
            if (string.IsNullOrEmpty(ApiUrl))
            {
                ApiUrl = AppConfig.Config.ApiUrl;
            }
            // The override is only returned and does not replace the stored ApiUrl.
            if (!string.IsNullOrWhiteSpace(newUrl))
            {
                return newUrl;
            }
            return ApiUrl;
        }

        /// <summary>
        /// 获取线路名称
        /// </summary>
        /// <returns></returns>
        public static string GetLineName()
        {
            return LineName;
        }

        /// <summary>
        /// 获取线路主机IP，取不到时返回主机名
        /// </summary>
        /// <param name="address">线路（AddressJsons中的一项）</param>
        /// <returns></returns>
        public static string GetHostIp(ExpandoObject address)
        {
            dynamic row = address;
            // A url that Uri cannot parse throws here, outside the try, so it reaches the caller.
            string host = new Uri((string)row.url).Host;
            try
            {
                // Takes the first IPv4 address; when none resolves, the host name is returned as
                // it is.
                IPAddress ip = Dns.GetHostAddresses(host).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return ip?.ToString() ?? host;
            }
            catch (SocketException)
            {
                return host;
            }
        }

        /// <summary>
        /// 探测线路地址，返回响应毫秒数，超时返回-1
        /// </summary>
        /// <param name="address">主机、主机:端口或url</param>
        /// <returns></returns>
        public static async Task<double> IsConnectAsync(string address)
        {
            string host = address.Contains("://") ? new Uri(address).Host : address.Split(':')[0];
            using (var ping = new Ping())
            {
                PingReply reply = await ping.SendPingAsync(host, 1000);
                // Waits at most 1000 ms; any status other than Success, such as TimedOut, gives
                // -1.
                return reply.Status == IPStatus.Success ? reply.RoundtripTime : -1;
            }
        }

        /// <summary>
        /// 初始化配置文件
        /// </summary>
        /// <returns></returns>
        public static List<ExpandoObject> AddreeSettings()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string resourceName = "Renneza.Service.Client.data.address.json";
            string json = "";
            List<ExpandoObject> groups = new List<ExpandoObject>();

            // The embedded resource is read again on every call, and a missing resource yields a
            // null stream, which makes the StreamReader constructor throw.
            using (var stream = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
            {
                json = stream.ReadToEnd();
            }
            foreach (dynamic item in JsonConvert.DeserializeObject<List<ExpandoObject>>(json))
            {
                // Every entry starts with def false and its url taken from ApiUrl, and groupIds
                // becomes an array split on commas.
                item.def = false;
                item.url = item.ApiUrl;
                // A value such as "1,0" becomes ["1","0"], which AddressJsons searches by exact
                // string.
                item.groupIds = item.groupIds.Split(',');
                groups.Add(item);
            }
            return groups;
        }

        /// <summary>
        /// 获取可用的请求地址
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ExpandoObject> AddressJsons(string group)
        {
            List<ExpandoObject> groups = AddreeSettings();

            ObservableCollection<ExpandoObject> res = new ObservableCollection<ExpandoObject>();

            // 可用接口列表  开始
            ObservableCollection<ExpandoObject> def = new ObservableCollection<ExpandoObject>();

            foreach (dynamic item in groups)
            {
                bool has = false;

                string[] vr = item.groupIds;

                // An entry can land in both lists. For example, with entries A ["3"] and B ["0"],
                // group "3" returns [A] and group "5" falls back to [B].
                if (vr.Contains(group))
                {
                    has = true;
                }

                if (vr.Contains("0"))
                {
                    def.Add(item);
                }

                if (has)
                {
                    res.Add(item);
                }
            }

            // 优先选择本组接口
            if (res.Count == 0)
            {
                // Entries tagged "0" are returned only when no entry names the requested group.
                res = def;
            }

            return res;
        }

        /// <summary>
        /// 获取当前请求地址对应的主键
        /// </summary>
        /// <returns></returns>
        public static dynamic AddressRowByCurrentUrl()
        {
            string apiUrl = GetApiUrl();
            List<ExpandoObject> groups = AddreeSettings();

            // Returns null when no entry matches the current url, so callers reading a field with
            // ?. get no name.
            dynamic row = null;
            foreach (dynamic item in groups)
            {
                // Equality is exact and case-sensitive, so a trailing slash or a case difference
                // finds no row.
                if (apiUrl.Equals(item.url))
                {
                    row = item;
                    break;
                }
            }
            return row;
        }

        /// <summary>
        /// led网络测试
        /// </summary>
        /// <param name="requestCount"></param>
        /// <returns></returns>
        public static async Task<double> NetTest(string url = "", int requestCount = 1)
        {
            // When more than one request is made, the first request is a warm-up and its time is
            // discarded.
            if (requestCount < 1)
            {
                requestCount = 1;
            }
            double time = 0;
            for (int i = 0; i < requestCount; i++)
            {
                try
                {
                    DateTime a = DateTime.Now;
                    var res = await ServiceRequestV2.Get("base/appPub/signal").SetTimeout(2).RequestAsync(url);
                    DateTime b = DateTime.Now;
                    time += (b - a).TotalMilliseconds;
                    // For example, with requestCount 3 and times of 50, 40 and 30 ms, time resets
                    // to 0 after the first and then sums to 70, and 70 / 2 gives 35.
                    if (requestCount > 1 && i == 0)
                    {
                        time = 0;
                    }
                    await Task.Delay(100);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.InnerException);
                    // A failure on the first request means the line is unreachable, so -1 is
                    // returned at once.
                    if (i == 0)
                    {
                        return -1;
                    }
                    // A later failure lowers both the divisor and the loop bound, so the average
                    // covers only the successful timed requests.
                    requestCount -= 1;
                    continue;
                }
            }

            // With requestCount 1, the single timing is returned unchanged.
            return (time / (requestCount > 1 ? requestCount - 1 : 1));
        }

        /// <summary>
        /// 获取32位md5值
        /// </summary>
        /// <param name="val"></param>
        /// <param name="isUpper">转换大写</param>
        /// <returns></returns>
        public static string Md5(string val, bool isUpper = false)
        {
            string md5 = "";
            // 先尝试原始md5方法
            try
            {
                // The local method gets isUpper directly, so case conversion below applies only to
                // the server result.
                md5 = Md5Util.WdMd5(val, isUpper);
            }
            catch (Exception)
            {
                try
                {
                    md5 = ServiceRequestV2.Post("base/common/md5")
                        .IgnoreTimeCheck()
                        .Add("val", val)
                        .Request()
                        .ResponseEntity.One<string>("val");
                    // A null result or any length other than 32 is rejected.
                    if (md5?.Length != 32)
                    {
                        throw new Exception("md5返回错误");
                    }
                    if (isUpper)
                    {
                        md5 = md5.ToUpper();
                    }
                }
                catch (Exception)
                {
                    // Every failure in the fallback, including the length check above, surfaces as
                    // this one message, and the original exception is not kept.
                    throw new Exception("md5获取失败");
                }
            }

            return md5;
        }
    }
}
