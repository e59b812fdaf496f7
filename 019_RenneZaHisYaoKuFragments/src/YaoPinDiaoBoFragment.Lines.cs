using System.Collections.Generic;
using System.Dynamic;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinDiaoBoFragment
    {
        /// <summary>
        /// 调拨明细: a line of the loaded document as the page's own row (an ExpandoObject holding the same fields),
        /// so editing it leaves the reply untouched.
        /// </summary>
        private static object CloneItem(object item)
        {
            IDictionary<string, object> row = new ExpandoObject();
            if (item is IDictionary<string, object> fields)
            {
                foreach (var field in fields)
                {
                    row[field.Key] = field.Value;
                }
            }
            return row;
        }
    }
}
