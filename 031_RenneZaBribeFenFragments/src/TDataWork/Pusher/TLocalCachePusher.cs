/*
 * Merges a dictionary from the work context into the shared HIS system-parameter map. It does this
 * only when the configured cache type is "SysParam"; any other value makes the push do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.TDataWork.WorkXml;
using RenneZa.His.Common;

namespace RenneZa.BribeFen.Fragments.TDataWork.Pusher
{
    public class TLocalCachePusher : ITDataPusher
    {

        /// <summary>
        /// 数据标识
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data_id")]
        public string DataId { get => GetString(WorkXmlDef.KEY_DATA_ID); set => SetValue(value, WorkXmlDef.KEY_DATA_ID); }

        /// <summary>
        /// 缓存类型
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cache_type")]
        public string LocalCacheType { get => GetString(WorkXmlDef.KEY_CACHE_TYPE); set => SetValue(value, WorkXmlDef.KEY_CACHE_TYPE); }

        public override void Push(TDataWorkContext context)
        {
            if ("" != LocalCacheType && null != LocalCacheType && "SysParam".Equals(LocalCacheType))
            {
                // The map is created on first use. Each later push merges into the same map, so
                // keys from earlier pushes stay unless a later push overwrites them.
                RenneZa.His.Common.His.his.SysParam = RenneZa.His.Common.His.his.SysParam ?? new System.Collections.Generic.Dictionary<string, object>();

                // The context entry under DataId must be an IDictionary<string, object>, or the
                // cast throws.
                foreach (var v in (System.Collections.Generic.IDictionary<string, object>)context[DataId])
                {
                    // An existing key is overwritten with the incoming value. Keys that are not in
                    // the incoming dictionary are kept.
                    RenneZa.His.Common.His.his.SysParam[v.Key] = v.Value;
                }
            }
        }
    }
}
