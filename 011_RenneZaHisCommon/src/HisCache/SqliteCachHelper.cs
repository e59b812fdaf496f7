using Newtonsoft.Json.Linq;
using RenneZa.His.Common.Util;

namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    /// Cache-control entries kept in the local settings (HisConfiguration): a clean key holds a
    /// JSON object such as {"CacheTime": 15}, and "key-TableList" the comma-separated tables it
    /// covers.
    /// </summary>
    public static class SqliteCachHelper
    {
        public static bool FindCachKeys(string key)
        {
            return !string.IsNullOrWhiteSpace(HisConfiguration.GetConfig(key, ""));
        }

        /// <summary>
        /// The entry parsed as JSON when it is JSON, else its text; null when there is none.
        /// </summary>
        public static object FindCache(string key)
        {
            var entry = HisConfiguration.GetConfig(key, "");
            if (string.IsNullOrWhiteSpace(entry)) return null;
            var text = entry.Trim();
            if (text.StartsWith("{") || text.StartsWith("["))
            {
                try { return JToken.Parse(text); } catch (Newtonsoft.Json.JsonException) { }
            }
            return entry;
        }
    }
}
