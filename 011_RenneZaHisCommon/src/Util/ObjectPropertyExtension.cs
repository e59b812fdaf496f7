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
    }
}
