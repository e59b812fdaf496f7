/*
 * Runs one method call through TMethodInvokeBuilder, passing it the context together with the
 * configured object ID, method name and argument text. The return value can be saved as a context
 * entry.
 */
using Newtonsoft.Json;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 对象方法调用工作者
    /// </summary>
    public class TObjectMethodInvokeWorker : ITDataWorker
    {
        /// <summary>
        /// Each setting is kept in the base class's keyed store under its JSON name.
        /// </summary>
        [JsonProperty("object_id")]
        public string ObjectId { get
            {
                return GetString("object_id");
            }
            set
            {
                SetValue(value, "object_id");
            }
        }

        [JsonProperty("method_name")]
        public string MethodName
        {
            get
            {
                return GetString("method_name");
            }
            set
            {
                SetValue(value, "method_name");
            }
        }

        /// <summary>
        /// The arguments are kept as one string and passed to the builder without parsing.
        /// </summary>
        [JsonProperty("args")]
        public string Args { get
            {
                return GetString("args");
            }
            set
            {
                SetValue(value, "args");
            }
        }

        /// <summary>
        /// 转换结果存储数据ID
        /// </summary>
        [JsonProperty("target_data_id")]
        public string TargetDataId
        {
            get
            {
                return GetString("target_data_id");
            }
            set
            {
                SetValue(value, "target_data_id");
            }
        }

        /// <summary>
        /// Calls MethodName on the context entry ObjectId with Args and stores the result under
        /// TargetDataId; with no TargetDataId the result is dropped.
        /// </summary>
        public override void Run(TDataWorkContext context)
        {
            // The call runs even when no target is set, so its side effects happen whether or not
            // the result is kept.
            var result = BribeFen.Builder.TMethodInvokeBuilder.Invoke(context, ObjectId, MethodName, Args);
            if (!string.IsNullOrEmpty(TargetDataId))
            {
                context[TargetDataId] = result;
            }
        }
    }
}
