using System;
using System.Collections.Generic;

namespace RenneZa.Lis
{
    /// <summary>List helpers the framework lacks (net48 has no DistinctBy; a collection has no AddRange).</summary>
    internal static class CollectionExtensions
    {
        /// <summary>The first item of each key, in order.</summary>
        internal static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in items)
            {
                if (seen.Add(key(item)))
                {
                    yield return item;
                }
            }
        }

        /// <summary>Adds every item, in order.</summary>
        internal static void AddRange<T, TItem>(this ICollection<T> collection, IEnumerable<TItem> items) where TItem : T
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
