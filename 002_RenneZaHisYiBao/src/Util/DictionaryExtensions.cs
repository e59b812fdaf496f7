using System.Collections.Generic;

namespace RenneZa.His.YiBao
{
    /// <summary>
    /// Dictionary.TryAdd as newer frameworks have it, for the .NET Framework 4.8 this part runs on:
    /// adds the entry only when the key is not there yet and tells whether it did.
    /// </summary>
    public static class DictionaryExtensions
    {
        public static bool TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }
            dictionary.Add(key, value);
            return true;
        }
    }
}
