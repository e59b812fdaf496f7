/*
 * When pushed, looks up the worker named by WorkId in the context and runs it against that same
 * context. An empty id, or a lookup that gives null, does nothing.
 */
using Newtonsoft.Json;

namespace BribeFen.TDataWork.Pusher
{
    public class TDataWorkerPusher : ITDataPusher
    {
        [JsonProperty(PropertyName = "work_id")]
        public string WorkId
        {
            get => GetString();
            set => SetValue(value);
        }

        public override void Push(TDataWorkContext context)
        {
            if (string.IsNullOrEmpty(WorkId))
            {
                return;
            }
            context.GetWork(WorkId)?.Run(context);
        }
    }
}
