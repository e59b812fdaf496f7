using System.Collections.Generic;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// Reads a named column of a cached table row (the local cache's ExpandoObject rows, or any object
    /// with that property) as text, as the patient fee page builds its unit, department and user maps.
    /// </summary>
    internal static class RowValueExtensions
    {
        public static string GetPropStringValue(this object row, string name)
        {
            object value = row is IDictionary<string, object> map
                ? (map.TryGetValue(name, out var v) ? v : null)
                : row?.GetType().GetProperty(name)?.GetValue(row);
            return value?.ToString();
        }
    }
}
