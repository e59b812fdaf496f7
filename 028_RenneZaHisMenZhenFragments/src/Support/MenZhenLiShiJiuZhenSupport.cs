using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>Reads a field of a visit row (a dictionary row or a model) as the given type; default when absent.</summary>
    internal static class RowValueExtension
    {
        public static T GetDictValue<T>(this object row, string name)
        {
            object value = row.GetProperty(name);
            if (value == null) return default(T);
            if (value is T t) return t;
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public partial class MenZhenLiShiJiuZhenWindowModel : ListViewModel<object>
    {
        /// <summary>A list held under the given name (the order-type filter rows), null when none.</summary>
        private List<dynamic> GetList(string name)
        {
            return (GetValue(name) as System.Collections.IEnumerable)?.Cast<dynamic>().ToList();
        }

        private int GetInt(object row, string name) => row.GetDictValue<int>(name);

        private bool GetBool(object row, string name) => row.GetDictValue<bool>(name);

        /// <summary>Sets a field of a filter row (a dictionary row or a model's property).</summary>
        private void SetValue(object value, object row, string name)
        {
            if (row is IDictionary<string, object> dict) dict[name] = value;
            else row?.GetType().GetProperty(name)?.SetValue(row, value);
        }
    }
}
