using System.Collections.Generic;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// The keyed read the cost page's constructor makes on the cached drug rows (written from its caller): the value
    /// stored under the key, or the type's default when the row has no such key.
    /// </summary>
    public static class Kw_Record
    {
        public static V GetKw<K, V>(IDictionary<K, V> row, K key)
        {
            V value;
            return row != null && row.TryGetValue(key, out value) ? value : default(V);
        }
    }
}
