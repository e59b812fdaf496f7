using Newtonsoft.Json;
using BribeFen.Builder;

namespace BribeFen.TDataWork.Pusher
{
    /// <summary>
    /// Holds the object id, method name and argument expression as settings, and calls the method
    /// when pushed.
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

        /// <summary>
        /// Calls MethodName on the context entry ObjectId with Args; the result is not kept.
        /// </summary>
        public override void Push(TDataWorkContext context)
        {
            TMethodInvokeBuilder.Invoke(context, ObjectId, MethodName, Args);
        }
    }
}
