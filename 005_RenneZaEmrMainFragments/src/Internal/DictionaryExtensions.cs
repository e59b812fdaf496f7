using System.Collections.Generic;

namespace RenneZa.Emr.Main
{
    /// <summary>
    /// Dictionary.GetValueOrDefault, which the temperature sheet calls: .NET Framework 4.8 does not
    /// have it.
    /// </summary>
    internal static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : default(TValue);
        }
    }
}
