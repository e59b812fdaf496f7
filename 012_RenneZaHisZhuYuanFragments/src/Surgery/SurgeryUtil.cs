/*
 * Maps surgery status codes to labels; keys are strings held as object, so integer 9 won't match
 * "9".
 */
using System;
using System.Collections.Generic;

namespace RenneZa.His.ZhuYuan.Fragments.Surgery
{
    class SurgeryUtil
    {
        internal static Dictionary<Object, object> StatusMap = new Dictionary<object, object>
        {
            {"9", "开单" },
            {"1", "预约成功" },
            {"5", "已排台" },
            {"11", "已拒绝" },
            {"57", "已手术" }
        };

    }
}
