/*
 * Fills readable text fields on a dynamic record and compares its INSUTYPE with
 * DuiZhangPanelVM.INSUTYPE.
 */
using System;
using System.Linq;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州医院医保插件
    /// </summary>
    public partial class GzOrgYbPlug : YBBase
    {
        private void UpdateDynamicState(dynamic p)
        {
            // Any Status other than the lookup-804 string gets the second text.
            p.StatusText = StringTable.StringLookup.Lookup(804).Equals(p.Status) ? StringTable.StringLookup.Lookup(129544) : StringTable.StringLookup.Lookup(129564);
            // Both names come from GetFieldValueByKey, using a looked-up key and the record's own
            // code.
            p.InsuTypeName = GetFieldValueByKey(StringTable.StringLookup.Lookup(131102), p.INSUTYPE);
            p.SettleTypeName = GetFieldValueByKey(StringTable.StringLookup.Lookup(129524), p.SettleType);
        }

        /// <summary>
        /// 验证
        /// </summary>
        private bool CheckInsuranceType(dynamic p)
        {
            // Equals is called on the panel value, so it must not be null.
            return DuiZhangPanelVM.INSUTYPE.Equals(p.INSUTYPE);
        }
    }
}
