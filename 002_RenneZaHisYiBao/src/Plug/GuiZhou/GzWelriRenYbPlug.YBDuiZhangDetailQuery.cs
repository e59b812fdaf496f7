/*
 * Routes the reconciliation detail query to YBDuiZhangYD or YBDuiZhangLocal, depending on the
 * clearing type in the parameters, and passes both arguments through to whichever method it calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 获取对账明细
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<object> YBDuiZhangDetailQuery(YBDuiZhangParam param, List<object> hisCostDetail)
        {
            // Case-sensitive ordinal comparison against the looked-up string; any other value,
            // including the same text in different casing, goes to YBDuiZhangLocal.
            if (string.Equals(param.QingSuanType, StringTable.StringLookup.Lookup(283472)))
            {
                return YBDuiZhangYD(param, hisCostDetail);
            }
            else
            {
                return YBDuiZhangLocal(param, hisCostDetail);
            }
        }
        #endregion
    }
}
