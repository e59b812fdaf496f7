/*
 * Loader that produces its data by calling a method on an object held in the work context. The
 * object id, method name and argument text are stored under object_id, method_name and args, and
 * Load hands all three with the context to TMethodInvokeBuilder.
 */
using Newtonsoft.Json;

using System;
using System.Text;

namespace BribeFen.TDataWork.Loader
{
    public class TObjectMethodInvokeLoader : ITDataLoader
    {
        [JsonProperty("object_id")]
        public String ObjectId
        {
            get
            {
                return this.GetString("object_id");
            }
            set
            {
                this.SetValue(value, "object_id");
            }
        }

        [JsonProperty("method_name")]
        public String MethodName
        {
            get
            {
                return this.GetString("method_name");
            }
            set
            {
                this.SetValue(value, "method_name");
            }
        }

        /// <summary>
        /// Kept as a single string and passed as is to TMethodInvokeBuilder.Invoke.
        /// </summary>
        [JsonProperty("args")]
        public String Args
        {
            get
            {
                return this.GetString("args");
            }
            set
            {
                this.SetValue(value, "args");
            }
        }

        /// <summary>
        /// Calls MethodName on the context entry ObjectId with Args; the method's result is the
        /// loaded data.
        /// </summary>
        public override Object Load(TDataWorkContext context)
        {
            return BribeFen.Builder.TMethodInvokeBuilder.Invoke(context, this.ObjectId, this.MethodName, this.Args);
        }
    }       
}
