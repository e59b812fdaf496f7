/*
 * Forwards Push to another pusher whose type name is given in ProxyType. That pusher is created on
 * first use and then reused.
 */
using Newtonsoft.Json;
using BribeFen.Utils;

namespace BribeFen.TDataWork.Pusher
{
    public class TProxyPusher : ITDataPusher
    {
        private ITDataPusher _pusher;

        /// <summary>
        /// 代理类型
        /// </summary>
        [JsonProperty("proxy_type")]
        public string ProxyType
        {
            get { return GetString("proxy_type"); }
            set { SetValue(value, "proxy_type"); }
        }

        private ITDataPusher GetProxyPusher()
        {
            // Once created, the inner pusher is kept. Changing ProxyType later has no effect.
            if (_pusher != null)
            {
                return _pusher;
            }

            if (string.IsNullOrEmpty(ProxyType))
            {
                return null;
            }

            _pusher = (ITDataPusher)TypeUtil.CreateInstanceDynamic(ProxyType);
            // Tag is copied only when the inner pusher is created.
            _pusher.Tag = Tag;
            return _pusher;
        }

        public override void Push(TDataWorkContext context)
        {
            // An empty ProxyType makes Push do nothing.
            GetProxyPusher()?.Push(context);
        }
    }
}
