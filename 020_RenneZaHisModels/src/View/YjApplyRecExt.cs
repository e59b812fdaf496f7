/*
 * Adds a query-selection flag to the apply record, stored by name through the inherited GetBool
 * and SetValue.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    public class YjApplyRecExt : YjApplyRec
    {
        /// <summary>
        /// 查询选中
        /// </summary>
        public bool IsSelected { get { return GetBool(nameof(IsSelected)); } set { SetValue(value, nameof(IsSelected)); } }
    }
}
