/*
 * Builds reads and writes against a local cache addressed by table name, and forwards each one to
 * HisLocalCacheUtil. A cached type derives from LocalCachedBase to name its table; a writable type
 * also derives from OperaterLocalCachedBase to supply the primary-key conditions used by Update
 * and Delete. A query collects a table, property/value conditions and an order through chained
 * calls. Query then adds a direction to the order and passes everything to ListWhere. Writes turn
 * the entity into a dictionary of property values through a JSON round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RenneZa.His.Common.HisCache
{
    public abstract class LocalCachedBase
    {
        public abstract string GetTable();
    }
    public abstract class OperaterLocalCachedBase : LocalCachedBase
    {
        public abstract Dictionary<string, object> GetPrimaryWhere();
    }
    public class LocalCachedQuery<T> where T : LocalCachedBase
    {
        public string Table { get; set; }
        public Dictionary<string, object> WhereMap { get; set; } = new Dictionary<string, object>();
        public string Order { get; set; }
        public bool IsAsc { get; set; } = true;

        public static LocalCachedQuery<T> New(string table, Dictionary<string, object> whereMap, string order, bool isAsc)
        {
            // A null whereMap becomes an empty dictionary, so a later Where call can add to it.
            var ret = new LocalCachedQuery<T>
            {
                Table = table,
                WhereMap = whereMap == null ? new Dictionary<string, object>() : whereMap,
                Order = order,
                IsAsc = isAsc
            };
            return ret;
        }
        public static LocalCachedQuery<T> New(string table)
        {
            var ret = new LocalCachedQuery<T>
            {
                Table = table,
            };
            return ret;
        }

        public static LocalCachedQuery<T> New()
        {
            // T needs a public parameterless constructor; the instance is created only to read its
            // table name.
            var instance = (LocalCachedBase)Activator.CreateInstance(typeof(T));
            var ret = new LocalCachedQuery<T>
            {
                Table = instance.GetTable(),
            };
            return ret;
        }


        public LocalCachedQuery<T> Where(string prop, object value)
        {
            // Assigning through the indexer overwrites an earlier value for the same prop instead
            // of throwing.
            WhereMap[prop] = value;
            return this;
        }

        public LocalCachedQuery<T> OrderBy(string order, bool isAsc = true)
        {
            Order = order;
            IsAsc = isAsc;
            return this;
        }

        public List<T> Query()
        {
            var order = this.Order;
            // A direction is only added when an order is set: Order "OrderNo" with IsAsc false
            // becomes "OrderNo desc".
            if (!string.IsNullOrEmpty(order))
            {
                if (IsAsc) order += " asc";
                else order += " desc";
            }
            return HisLocalCacheUtil.ListWhere<T>(Table, WhereMap, order);
        }

        public async Task<List<T>> QueryAsync()
        {
            // Waits for the cache to load, then runs the normal synchronous Query.
            await HisLocalCacheUtil.WaitCacheLoaded(null);
            return Query();
        }

        public T QueryOne()
        {
            var datas = Query();
            // A null result gives default(T) rather than an exception.
            if (datas == null) return default;
            return datas.FirstOrDefault();
        }

        public List<T> QueryAllTalbe()
        {
            // Ignores WhereMap and Order and reads the whole table.
            return HisLocalCacheUtil.ListAllTable<T>(Table);
        }
    }

    public class LocalCachedOperator<T> where T : OperaterLocalCachedBase
    {
        public static LocalCachedOperator<T> New()
        {
            var ret = new LocalCachedOperator<T>();
            return ret;
        }

        public void Insert(T data)
        {
            // Serializing and then deserializing gives a map from each serialized property name to
            // its value.
            var arg = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(Newtonsoft.Json.JsonConvert.SerializeObject(data));

            HisLocalCacheUtil.Insert(data.GetTable(), arg);
        }

        public void Update(T data)
        {
            var arg = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(Newtonsoft.Json.JsonConvert.SerializeObject(data));
            // The entity's own primary-key conditions choose which row is updated.
            HisLocalCacheUtil.Update(data.GetTable(), arg, data.GetPrimaryWhere());
        }

        public void Delete(T data)
        {
            HisLocalCacheUtil.Delete(data.GetTable(), data.GetPrimaryWhere());
        }
    }
}
