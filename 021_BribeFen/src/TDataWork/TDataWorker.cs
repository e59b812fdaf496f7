/*
 * Runs a work as a fixed pipeline of loaders, then workers, then pushers, and computes which data
 * fields each stage makes available. Run stores loaded data in the shared TDataWorkContext by data
 * id so that later workers and pushers can read it. It stops as soon as the context reports
 * cancellation. The two GetDataFieldsList methods replay the same loader, worker, pusher order
 * without running anything, merging each component's fields into a dictionary keyed by data id. A
 * later entry replaces an earlier one with the same key. The interface-level overload can stop
 * before a named component and pulls in the fields of earlier works through previous-work loaders.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork
{
    /// <summary>
    /// Because it derives from ITDataWorker, a TDataWorker can itself be placed in another worker's
    /// Workers list and be run or queried like any other component.
    /// </summary>
    public class TDataWorker : ITDataWorker
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TDataWorker()
        {
            // New workers are enabled and hold three empty lists, so Run and the field walks can
            // iterate a freshly built worker without null checks.
            IsEnable = true;
            Loaders = new List<ITDataLoader>();
            Workers = new List<ITDataWorker>();
            Pushers = new List<ITDataPusher>();
        }

        /// <summary>
        /// 数据装载器
        /// </summary>
        [JsonProperty("loaders")]
        [JsonConverter(typeof(TListByTypeNameConverter<ITDataLoader>))]
        public List<ITDataLoader> Loaders
        {
            get { return (List<ITDataLoader>)GetValue("loaders"); }
            set { this.SetValue(value, "loaders"); }
        }

        /// <summary>
        /// 数据处理器
        /// </summary>
        [JsonProperty("workers")]
        [JsonConverter(typeof(TListByTypeNameConverter<ITDataWorker>))]
        public List<ITDataWorker> Workers
        {
            get { return (List<ITDataWorker>)GetValue("workers"); }
            set { this.SetValue(value, "workers"); }
        }

        /// <summary>
        /// 数据推送器
        /// </summary>
        [JsonProperty("pushers")]
        [JsonConverter(typeof(TListByTypeNameConverter<ITDataPusher>))]
        public List<ITDataPusher> Pushers
        {
            get { return (List<ITDataPusher>)GetValue("pushers"); }
            set { this.SetValue(value, "pushers"); }
        }

        public override void Run(TDataWorkContext context)
        {
            // Only enabled components run, in list order within each stage. CurRunner is updated
            // before each component. For a loader, the context first records its fields, then
            // stores the Load result under the loader's DataId, replacing any earlier data with
            // that id.
            foreach (var l in Loaders.Where(l => l.IsEnable))
            {
                context.CurRunner = l;
                // 数据字段
                context.AddDataFields(l.DataId, l.DataFields);

                // 加载数据
                context[l.DataId] = l.Load(context);
                // Cancellation is checked only after each component, so the component that was
                // running when it was set still finishes. No later loader, worker or pusher then
                // runs.
                if (context.IsCancel) { return; }
            }
            foreach (var w in Workers.Where(w => w.IsEnable))
            {
                context.CurRunner = w;
                w.Run(context);
                if (context.IsCancel) { return; }
            }
            foreach (var p in Pushers.Where(p => p.IsEnable))
            {
                context.CurRunner = p;
                p.Push(context);
                if (context.IsCancel) { return; }
            }
        }

        /// <summary>
        /// 获取运行到单个结束时的数据字段
        /// </summary>
        public Dictionary<string, List<TDataField>> GetDataFieldsList(
            TDataWorkInterface workInterface,
            string stopLoaderCode, string stopWorkerCode, string stopPusherCode)
        {
            // Unlike Run, this walk includes disabled components. A stop code is compared only
            // within its own stage, and a null or empty code never stops. Example: loaders L1 and
            // L2, workers W1 and W2, and stopWorkerCode "W2" give the fields of L1, L2 and W1,
            // excluding W2 and everything after it.
            Dictionary<string, List<TDataField>> fieldDict = new Dictionary<string, List<TDataField>>();

            foreach (var loader in Loaders)
            {
                if (!string.IsNullOrEmpty(stopLoaderCode) && stopLoaderCode.Equals(loader.Code))
                {
                    return fieldDict;
                }

                // A previous-work loader with a PreWorkId contributes the complete field list of
                // that earlier work instead of its own. The earlier work is walked with no stop
                // codes. PreWorkId is expected to match the Code of a work in workInterface.Works.
                BribeFen.TDataWork.Loader.TPreviousWorkDataLoader preWorkLoader = loader as BribeFen.TDataWork.Loader.TPreviousWorkDataLoader;
                if (preWorkLoader != null && !string.IsNullOrEmpty(preWorkLoader.PreWorkId))
                {
                    TDataWorker preWork = workInterface.Works.Find(w => w.Code.Equals(preWorkLoader.PreWorkId));
                    foreach (var p in preWork.GetDataFieldsList(workInterface, "", "", ""))
                    {
                        fieldDict[p.Key] = p.Value;
                    }
                    continue;
                }

                // Each loader receives the fields gathered so far, and a null result counts as no
                // fields.
                foreach (var p in loader.GetDataFieldsList(fieldDict) ?? new Dictionary<string, List<TDataField>>())
                {
                    fieldDict[p.Key] = p.Value;
                }
            }

            foreach (var worker in Workers)
            {
                if (!string.IsNullOrEmpty(stopWorkerCode) && stopWorkerCode.Equals(worker.Code))
                {
                    return fieldDict;
                }

                foreach (var p in worker.GetDataFieldsList(fieldDict) ?? new Dictionary<string, List<TDataField>>())
                {
                    fieldDict[p.Key] = p.Value;
                }
            }

            foreach (var pusher in Pushers)
            {
                if (!string.IsNullOrEmpty(stopPusherCode) && stopPusherCode.Equals(pusher.Code))
                {
                    return fieldDict;
                }

                foreach (var p in pusher.GetDataFieldsList(fieldDict) ?? new Dictionary<string, List<TDataField>>())
                {
                    fieldDict[p.Key] = p.Value;
                }
            }

            return fieldDict;
        }

        /// <summary>
        /// Returns the fields this worker adds when it is nested in another work. Loaders see only
        /// the fields of earlier loaders here, while workers and pushers see the caller's filled
        /// fields plus everything gathered here. Example: filled is {A}, a loader yields {B} and a
        /// worker yields {C}. Seen then becomes {A, B, C} and the result is {B, C}.
        /// </summary>
        public override Dictionary<string, List<TDataField>> GetDataFieldsList(Dictionary<string, List<TDataField>> filled)
        {
            Dictionary<string, List<TDataField>> fieldDict = new Dictionary<string, List<TDataField>>();

            foreach (var loader in Loaders)
            {
                foreach (var p in loader.GetDataFieldsList(fieldDict) ?? new Dictionary<string, List<TDataField>>())
                {
                    fieldDict[p.Key] = p.Value;
                }
            }

            // Copying filled leaves the caller's dictionary unchanged while seen grows. A null
            // filled starts from an empty dictionary.
            Dictionary<string, List<TDataField>> seen = filled == null
                ? new Dictionary<string, List<TDataField>>()
                : new Dictionary<string, List<TDataField>>(filled);
            foreach (var p in fieldDict)
            {
                seen[p.Key] = p.Value;
            }

            foreach (var worker in Workers)
            {
                // ToList takes a snapshot before seen is written, so the loop still works if a
                // component hands back the dictionary it was given. Each entry goes into fieldDict
                // for the result and into seen for the components that follow.
                foreach (var p in (worker.GetDataFieldsList(seen) ?? new Dictionary<string, List<TDataField>>()).ToList())
                {
                    fieldDict[p.Key] = p.Value;
                    seen[p.Key] = p.Value;
                }
            }

            foreach (var pusher in Pushers)
            {
                foreach (var p in (pusher.GetDataFieldsList(seen) ?? new Dictionary<string, List<TDataField>>()).ToList())
                {
                    fieldDict[p.Key] = p.Value;
                    seen[p.Key] = p.Value;
                }
            }

            return fieldDict;
        }
    }
}
