/*
 * Runs one named worker once for each item of a stored row set, placing the current item in the
 * context under ItemId before each run. GetDataFieldsList tells field-list consumers that ItemId
 * carries the same fields as the rows under DataId.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 循环节点
    /// </summary>
    public class TForeachWorker : ITDataWorker
    {

        [JsonProperty("data_id")]
        public string DataId
        {
            get
            {
                return GetString("data_id");
            }
            set
            {
                SetValue(value, "data_id");
            }
        }

        [JsonProperty("item_id")]
        public string ItemId
        {
            get
            {
                return GetString("item_id");
            }
            set
            {
                SetValue(value, "item_id");
            }
        }

        [JsonProperty("worker_id")]
        public string WorkerId
        {
            get
            {
                return GetString("worker_id");
            }
            set
            {
                SetValue(value, "worker_id");
            }
        }

        public override void Run(TDataWorkContext context)
        {
            var container = context.GetDynamics(DataId);
            if (container == null)
            {
                return;
            }
            var work = context.GetWork(WorkerId);
            if (work == null)
            {
                return;
            }
            // The inner worker reads the current item through the shared context. After the loop
            // ends, ItemId still holds the last item.
            foreach (var obj in container)
            {
                context[ItemId] = obj;
                work.Run(context);
            }
        }

        /// <summary>
        /// Returns the DataId field list under the ItemId key only, as a new list holding the same
        /// field objects. When either id is unset, or DataId has no entry in filled, it defers to
        /// the base implementation.
        /// </summary>
        public override Dictionary<string, List<TDataField>> GetDataFieldsList(Dictionary<string, List<TDataField>> filled)
        {
            if (string.IsNullOrEmpty(DataId) || string.IsNullOrEmpty(ItemId))
            {
                return base.GetDataFieldsList(filled);
            }
            else if (!filled.ContainsKey(DataId))
            {
                return base.GetDataFieldsList(filled);
            }
            return new Dictionary<string, List<TDataField>>()
            {
                { ItemId, new List<TDataField>(filled[DataId])}
            };
        }
    }
}
