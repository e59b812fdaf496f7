using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzOrgListViewModel pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache5
        {
            internal static CallSite<Func<CallSite, object, bool>> IsSetTestSite;
            internal static CallSite<Func<CallSite, object, int, object>> ReadIndexedSite;
            internal static CallSite<Func<CallSite, object, object>> ReadKindSite;
        }
    }
}
