using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel
    {
        /// <summary>
        /// Holder of the dynamic call sites that RecordFilter.GetTextValue (.16) creates on first use and reuses after.
        /// </summary>
        private static class CallSiteCache
        {
            internal static CallSite<Func<CallSite, object, string>> TextCall29;
            internal static CallSite<Func<CallSite, object, object>> TextMemberSite;
        }

        /// <summary>
        /// The record the conditions of ConditionEvaluator (.22) are compared against.
        /// </summary>
        private sealed partial class ConditionEvaluator
        {
            public object rec;
        }
    }
}
