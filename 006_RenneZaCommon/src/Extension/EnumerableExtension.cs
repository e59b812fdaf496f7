using System.Collections.Generic;
using System.Linq;

namespace RenneZa.Common.Extension
{
    /// <summary>
    /// 集合扩展
    /// </summary>
    public static class EnumerableExtension
    {
        /// <summary>
        /// The first element when there is one, else the default (null for a class).
        /// </summary>
        public static T HasValue<T>(this IEnumerable<T> source)
        {
            return source.FirstOrDefault();
        }
    }
}
