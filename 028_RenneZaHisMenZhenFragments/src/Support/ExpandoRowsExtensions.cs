using System;
using System.Collections.Generic;
using System.Dynamic;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>Runs an action on each grid row; the rows are read by field name, so each is handed on as dynamic.</summary>
    public static class ExpandoRowsExtensions
    {
        public static void ForEach(this IEnumerable<ExpandoObject> rows, Action<dynamic> action)
        {
            foreach (var row in rows)
            {
                action(row);
            }
        }
    }
}
