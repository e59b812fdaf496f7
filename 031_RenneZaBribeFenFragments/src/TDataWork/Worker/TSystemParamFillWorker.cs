/*
 * Fills fields of the dictionary under DataId from parameters, where each mapping's Key names the
 * target field and Value the parameter name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using BribeFen.Model;
using BribeFen.TDataWork;

namespace RenneZa.BribeFen.Fragments.TDataWork.Worker
{
    /// <summary>
    /// 系统参数填充工作节点
    /// </summary>
    public class TSystemParamFillWorker : ITDataWorker
    {
        public TSystemParamFillWorker()
        {
            DataFieldMappings = new List<TKeyValue<string, string>>();
        }

        [JsonProperty("data_id")]
        public string DataId { get => GetString(); set => this.SetValue(value); }

        [JsonProperty("data_field_mappings")]
        public List<TKeyValue<string, string>> DataFieldMappings { get => (List<TKeyValue<string, string>>)GetValue(); set => this.SetValue(value); }

        public override void Run(TDataWorkContext context)
        {
            var sysparams = context.GetRuntimeSystemParams();
            // If the system parameters are empty, nothing is copied, even when RuntimeParams holds
            // the names.
            if (DataFieldMappings == null || DataFieldMappings.Count == 0 || sysparams.Count == 0) return;
            var dynamicParam = context.ValueOf<IDictionary<string, object>>(DataId);
            foreach (var m in DataFieldMappings)
            {
                // System parameters take precedence over RuntimeParams. A name found in neither
                // leaves the target field unchanged.
                if (sysparams.ContainsKey(m.Value))
                    dynamicParam[m.Key] = sysparams[m.Value];
                else if (context.RuntimeParams.ContainsKey(m.Value))
                    dynamicParam[m.Key] = context.RuntimeParams[m.Value];
            }
        }
    }
}
