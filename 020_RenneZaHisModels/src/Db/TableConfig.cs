using System;
using System.Reflection;
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Prepares a table record's field store: every column (a read/write property marked
    /// JsonProperty) gets its entry, under the key its own setter uses, holding the column type's
    /// default (null for text and nullable columns).
    /// </summary>
    internal static class TableConfig
    {
        internal static void BuildModel(DictionaryModel model)
        {
            foreach (PropertyInfo prop in model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead || !prop.CanWrite || prop.GetIndexParameters().Length > 0
                    || !prop.IsDefined(typeof(JsonPropertyAttribute), true))
                    continue;
                Type type = prop.PropertyType;
                prop.SetValue(model, type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null);
            }
        }
    }
}
