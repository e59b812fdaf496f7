/*
 * Wraps a worker whose type is named by ProxyType, creating it on the first Run and passing each
 * Run on to that instance.
 */
using Newtonsoft.Json;
using BribeFen.TDataWork.Model;
using BribeFen.Utils;

namespace BribeFen.TDataWork.Worker
{
    public class TProxyWorker : ITDataWorker
    {
        private ITDataWorker _worker;
        [JsonProperty("proxy_type")]
        public string ProxyType
        {
            get
            {
                return GetString("proxy_type");
            }
            set
            {
                SetValue(value, "proxy_type");
            }
        }

        /// <summary>
        /// The instance is cached after it is first created, so later changes to ProxyType or Tag
        /// are not picked up. An empty ProxyType makes Run do nothing.
        /// </summary>
        private ITDataWorker GetProxyWorker()
        {
            if(_worker != null)
            {
                return _worker;
            }
            if(string.IsNullOrEmpty(ProxyType))
            {
                return null;
            }
            _worker = (ITDataWorker)TypeUtil.CreateInstanceDynamic(ProxyType);            
            _worker.Tag = Tag;
            return _worker;
        }

        public override void Run(TDataWorkContext context)
        {
            GetProxyWorker()?.Run(context);
        }
    }
}
