using System.Collections.Generic;
using RenneZa.Common.Util;

namespace RenneZa.His.Common
{
    /// <summary>
    /// Static, so one company and product name is shared by all instances.
    /// </summary>
    public class HIS : His
    {
        public List<object> MenuDatas { get; set; }

        public static string CompanyName { get; set; }
        public static string ProductName { get; set; }
    }
}
