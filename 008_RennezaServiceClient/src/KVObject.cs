/*
 * Wraps each dictionary in a list as a KVObject whose Key and Value are read from two chosen
 * entries and whose Object keeps the whole dictionary, in the list's order.
 */
using System;
using System.Collections.Generic;

namespace Renneza.Service.Client
{
    public class KVObject<T>
    {
        public object Key { get; set; }
        public object Value { get; set; }
        public T Object { get; set; }

        public static List<KVObject<Dictionary<T1, T2>>> BuildKVList<T1, T2>(List<Dictionary<T1, T2>> list, T1 keyKey, T1 valueKey)
        {
            var result = new List<KVObject<Dictionary<T1, T2>>>();
            foreach (var obj in list)
            {
                var kv = new KVObject<Dictionary<T1, T2>>();
                // The dictionary indexer throws KeyNotFoundException when an entry lacks keyKey or
                // valueKey, so every dictionary must hold both keys.
                kv.Key = obj[keyKey];
                kv.Value = obj[valueKey];
                kv.Object = obj;
                result.Add(kv);
            }
            return result;
        }

    }
}
