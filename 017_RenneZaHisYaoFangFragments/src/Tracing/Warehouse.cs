using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// The warehouse (WMS) functions the pharmacy calls, by their function code.
    /// </summary>
    public enum YfApiUrls
    {
        /// <summary>
        /// 药品有效期调整
        /// </summary>
        EAB2,
        /// <summary>
        /// 追溯码回退通知
        /// </summary>
        VERDR5
    }

    public static class YfApiUrlsExtensions
    {
        public const string UrlKey = "WmsUrl";

        /// <summary>
        /// The function's address on the configured warehouse server.
        /// </summary>
        public static string GetUrl(this YfApiUrls api) => TracingHttp.BaseUrl(UrlKey) + api;
    }

    /// <summary>
    /// A warehouse answer.
    /// </summary>
    public class WmsResult
    {
        public JObject Answer { get; set; }

        public string GetResultString() => Answer?.ToString(Formatting.None) ?? "";
    }

    /// <summary>
    /// One warehouse call: InVar is sent as JSON, the answer lands in OutVar.
    /// </summary>
    public class WmsDrugApi
    {
        public object InVar { get; set; }
        public WmsResult OutVar { get; private set; } = new WmsResult();

        /// <summary>
        /// True when the warehouse answers code "1".
        /// </summary>
        public async Task<bool> GetPostApiAsync(string url)
        {
            var uri = new Uri(url);
            string baseUrl = TracingHttp.BaseUrl(YfApiUrlsExtensions.UrlKey);
            string path = url.StartsWith(baseUrl) ? url.Substring(baseUrl.Length) : uri.PathAndQuery.TrimStart('/');
            OutVar.Answer = JObject.Parse(await TracingHttp.PostAsync(YfApiUrlsExtensions.UrlKey, path, JsonConvert.SerializeObject(InVar)));
            return TracingHttp.IsSuccess(OutVar.Answer);
        }
    }

    /// <summary>
    /// Warehouse notices that carry a "modal" of values and the sending page.
    /// </summary>
    public class WmsApi
    {
        private readonly Dictionary<string, object> para;
        private object owner;

        public WmsApi(Dictionary<string, object> para) { this.para = para; }

        public WmsApi SetParaData(object owner)
        {
            this.owner = owner;
            return this;
        }

        /// <summary>
        /// Tells the warehouse a dispensing's trace code was rolled back (the intelligent cabinet
        /// drops its pre-check). True when it answers code "1".
        /// </summary>
        public async Task<bool> VERDR5DeAsync()
        {
            var json = JObject.Parse(await TracingHttp.PostAsync(YfApiUrlsExtensions.UrlKey, YfApiUrls.VERDR5.ToString(), JsonConvert.SerializeObject(para)));
            return TracingHttp.IsSuccess(json);
        }
    }

    /// <summary>
    /// The dispensing machine this workstation feeds.
    /// </summary>
    public static class YfWMSService
    {
        /// <summary>
        /// The machine code from the local configuration ("BaiyaojiCode"); "" when none.
        /// </summary>
        public static string GetBaiyaojiCode(int moduleId) => HisConfiguration.GetConfig("BaiyaojiCode", "");
    }

    /// <summary>
    /// Shared state of the expiry-adjustment requests.
    /// </summary>
    public static class YfDrugUtils
    {
        /// <summary>
        /// optType of the next expiry adjustment (2: 有效期调整优化).
        /// </summary>
        public static int DrugValidOpt { get; set; }
    }

    /// <summary>
    /// Publishes warehouse messages on the RabbitMQ broker named in the local configuration
    /// ("RabbitMqUri", amqp://user:password@host:port/vhost).
    /// </summary>
    public static class HisRabbitMqPublisher
    {
        public const string UriKey = "RabbitMqUri";

        /// <summary>
        /// Sends MQData to the queue named ExtParams and waits up to timeout milliseconds for the
        /// broker to confirm it.
        /// </summary>
        public static void PublishMessage(int timeout, WmsRabbitMqQueueModal message)
        {
            string uri = HisConfiguration.GetConfig(UriKey, "");
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new Exception($"未配置消息服务地址({UriKey})");
            }
            var factory = new ConnectionFactory
            {
                Uri = new Uri(uri),
                RequestedConnectionTimeout = TimeSpan.FromMilliseconds(timeout)
            };
            using (var connection = factory.CreateConnection())
            using (var channel = connection.CreateModel())
            {
                channel.QueueDeclare(message.ExtParams, true, false, false, null);
                channel.ConfirmSelect();
                var props = channel.CreateBasicProperties();
                props.Persistent = true;
                props.ContentType = "application/json";
                channel.BasicPublish("", message.ExtParams, props, Encoding.UTF8.GetBytes(message.MQData ?? ""));
                channel.WaitForConfirmsOrDie(TimeSpan.FromMilliseconds(timeout));
            }
        }
    }
}
