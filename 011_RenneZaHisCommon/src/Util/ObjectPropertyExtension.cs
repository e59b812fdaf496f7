using System.Collections;
using System.Collections.Generic;

namespace RenneZa.His.Common
{
    public static class ObjectPropertyExtension
    {
        /// <summary>
        /// A field of a cached row or model by name: dictionary rows (ExpandoObject, Hashtable)
        /// by key, other objects by public property; null when there is none. Dynamic, so that
        /// comparing it with text compares the texts.
        /// </summary>
        public static dynamic GetProperty(this object obj, string name)
        {
            if (obj == null || name == null) return null;
            if (obj is IDictionary<string, object> dict) return dict.TryGetValue(name, out var v) ? v : null;
            if (obj is IDictionary map) return map.Contains(name) ? map[name] : null;
            return obj.GetType().GetProperty(name)?.GetValue(obj);
        }

        /// <summary>
        /// Sets a field of a row or model by name, the counterpart of GetProperty: dictionary rows by key (adding it),
        /// other objects by public writable property; nothing for null.
        /// </summary>
        public static void Set(this object obj, string name, object value)
        {
            if (obj == null || name == null) return;
            if (obj is IDictionary<string, object> dict) dict[name] = value;
            else if (obj is IDictionary map) map[name] = value;
            else
            {
                var property = obj.GetType().GetProperty(name);
                if (property != null && property.CanWrite) property.SetValue(obj, value);
            }
        }
    }
}
