using Newtonsoft.Json;
using BribeFen.Builder;

namespace BribeFen.TDataWork.Pusher
{
    /// <summary>
    /// Holds the object id, method name and argument expression as settings. This class defines no
    /// Push of its own.
    /// </summary>
    public class TObjectMethodInvokePusher : ITDataPusher
    {
        /// <summary>
        /// 对象ID
        /// </summary>
        [JsonProperty("object_id")]
        public string ObjectId
        {
            get { return GetString("object_id"); }
            set { SetValue(value, "object_id"); }
        }

        /// <summary>
        /// 对象中的方法名
        /// </summary>
        [JsonProperty("method_name")]
        public string MethodName
        {
            get { return GetString("method_name"); }
            set { SetValue(value, "method_name"); }
        }

        /// <summary>
        /// 参数表达式
        /// </summary>
        [JsonProperty("args")]
        public string Args
        {
            get { return GetString("args"); }
            set { SetValue(value, "args"); }
        }
    }
}
