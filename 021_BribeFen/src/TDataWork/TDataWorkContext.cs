/*
 * Holds the state one data-work run shares: source data by id, field lists by id, runtime
 * parameters, the work list, cancel and exception flags, and the current runner. Works look data
 * up by id and get it back as typed values, as lists or as parameter maps. A static cache lives
 * outside any one context, so every instance in the process shares it.
 */
using System;
using System.Collections.Generic;
using BribeFen.Model;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork
{
    public class TDataWorkContext
    {
        /// <summary>
        /// Values set here take precedence over the system parameters the handler supplies; see
        /// GetRuntimeSystemParams.
        /// </summary>
        public Dictionary<String, Object> RuntimeParams;

        public Dictionary<String, Object> GetRuntimeSystemParams()
        {
            // The handler's dictionary is written into rather than copied. With handler {a:1, b:2}
            // and RuntimeParams {b:3}, the result is {a:1, b:3}.
            Dictionary<String, Object> o = OnGetRuntimeSystemParamsEvent?.Invoke();
            if (o != null)
            {
                foreach (KeyValuePair<String, Object> pair in RuntimeParams)
                {
                    o[pair.Key] = pair.Value;
                }
            }
            else
            {
                // With no handler, or a handler that gives null, the caller gets RuntimeParams
                // itself, so changes to the result change this context.
                o = RuntimeParams;
            }
            return o;
        }
        private readonly Dictionary<String, List<TDataField>> DataFiledMapValue;
        private readonly Dictionary<String, Object> SourceDataValue;
        /// <summary>
        /// Static, so cached entries outlive each context and are seen by every instance until
        /// Reset clears them.
        /// </summary>
        private static readonly Dictionary<String, Object> CacheMap = new Dictionary<string, object>();
        private Boolean IsCancelValue;
        private Exception ExceptionValue;
        private List<TDataWorker> WorksValue;
        public delegate Dictionary<String, Object> OnGetRuntimeSystemParamsHandle();
        private Object CurRunnerValue;
        private readonly OnGetRuntimeSystemParamsHandle OnGetRuntimeSystemParamsEvent;

        /// <summary>
        /// Leaves the handler null, so GetRuntimeSystemParams then returns only RuntimeParams.
        /// </summary>
        private TDataWorkContext()
        {
            DataFiledMapValue = new Dictionary<string, List<TDataField>>();
            SourceDataValue = new Dictionary<string, object>();
            RuntimeParams = new Dictionary<string, object>();
        }
        public TDataWorkContext(OnGetRuntimeSystemParamsHandle onGetRuntimeSystemParamsEvent)
        {
            DataFiledMapValue = new Dictionary<string, List<TDataField>>();
            SourceDataValue = new Dictionary<string, object>();
            RuntimeParams = new Dictionary<string, object>();
            OnGetRuntimeSystemParamsEvent = onGetRuntimeSystemParamsEvent;
        }

        private Dictionary<string, List<TDataField>> DataFiledMap => DataFiledMapValue;
        public Dictionary<string, object> SourceData => SourceDataValue;
        public bool IsCancel { get => IsCancelValue; set => IsCancelValue = value; }
        public Exception Exception { get => ExceptionValue; set => ExceptionValue = value; }
        public List<TDataWorker> Works { get => WorksValue; set => WorksValue = value; }
        public object CurRunner { get => CurRunnerValue; set => CurRunnerValue = value; }
        public object this[String key] { get => SourceData[key]; set => SourceData[key] = value; }
        public void AddDataFields(String dataId, List<TDataField> fields)
        {
            DataFiledMap[dataId] = fields;
        }
        public List<TDataField> GetDataFields(String dataId)
        {
            DataFiledMap.TryGetValue(dataId, out List<TDataField> list);
            return list;
        }
        public List<Object> GetDynamics(String dataId)
        {
            if (!SourceData.ContainsKey(dataId))
            {
                return null;
            }
            Object entry = this[dataId];
            List<object> list = null;
            // A paged result gives its inner DataList; a List<object> is returned as the same
            // instance, not a copy.
            if (entry is TPaged<object>)
            {
                list = ((TPaged<object>)entry).DataList;
            }
            else if (entry is List<object>)
            {
                list = (List<object>)entry;
            }
            else if (entry is List<IDictionary<string, object>>)
            {
                // A list of dictionaries is copied into a new object list, since it cannot be cast
                // to List<object>.
                list = new List<object>((List<IDictionary<string, object>>)entry);
            }
            else if (entry != null)
            {
                // Any other non-null value, including a list of another element type, becomes a
                // one-item list; a null entry gives null.
                list = new List<object> { entry };
            }
            return list;
        }
        public Dictionary<String, Object> BuildValue(List<TParamsField> paramsFields)
        {
            if (paramsFields == null)
            {
                return null;
            }
            Dictionary<String, Object> map = new Dictionary<string, object>();
            Dictionary<String, Object> p = GetRuntimeSystemParams();
            foreach (TParamsField field in paramsFields)
            {
                // Only fields whose ParamType is "sys" are included. A "sys" field named x with no
                // x in the parameters maps to null, so the key is still present.
                if ("sys".Equals(field.ParamType))
                {
                    map[field.Code] = p.ContainsKey(field.Code) ? p[field.Code] : null;
                }
            }
            return map;
        }
        /// <summary>
        /// The entry under dataId as T; default(T) when the context has no such entry. The cast
        /// throws if the entry is of another type.
        /// </summary>
        public T ValueOf<T>(String dataId)
        {
            return SourceData.ContainsKey(dataId) ? (T)this[dataId] : default(T);
        }

        /// <summary>
        /// The values of the parameter fields read from the data item under dataId, keyed by field
        /// code: a field the item lacks, or a missing item, gives null.
        /// </summary>
        public T ValueOf<T>(String dataId, List<TParamsField> paramsFields)
        {
            IDictionary<String, Object> item = ValueOf<IDictionary<String, Object>>(dataId);
            Dictionary<String, Object> map = new Dictionary<string, object>();
            foreach (TParamsField field in paramsFields)
            {
                map[field.Code] = item != null && item.ContainsKey(field.Code) ? item[field.Code] : null;
            }
            // The map is cast to T at the end, so T must be a type a Dictionary<string, object>
            // can be assigned to, or the cast throws. A null paramsFields throws at the loop.
            return (T)(object)map;
        }
        public Boolean ExistsCache(String cacheId)
        {
            return CacheMap.ContainsKey(cacheId);
        }
        public Object GetCache(String cacheId)
        {
            // The indexer throws KeyNotFoundException for an unknown id, so check ExistsCache
            // first; a cached null returns null.
            if (CacheMap[cacheId] == null) { return null; }
            return CacheMap[cacheId];
        }
        public void Cache(String cacheId, Object data)
        {
            CacheMap[cacheId] = data;
        }
        /// <summary>
        /// Clears the cache for every context at once, since the map is static.
        /// </summary>
        public static void Reset()
        {
            CacheMap.Clear();
        }
        public TDataWorker GetWork(String workId)
        {
            // Gives null when Works is unset or no work's Code matches; otherwise the first match.
            return Works?.Find(w => w.Code.Equals(workId));
        }
    }
}
