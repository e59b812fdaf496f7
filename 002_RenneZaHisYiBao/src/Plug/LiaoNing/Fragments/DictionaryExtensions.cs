using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// The dictionary read with a fallback that the upload pages call (GetValueOrDefault, which
    /// net48's base library does not have): the stored value, or the fallback when the key is absent.
    /// </summary>
    internal static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : defaultValue;
        }
    }
}
