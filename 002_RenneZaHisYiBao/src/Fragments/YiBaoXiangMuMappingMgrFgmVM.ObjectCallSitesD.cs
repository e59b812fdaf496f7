using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM
    {
        /// <summary>
        /// Holder of the dynamic call sites DelegateCache.ReadText4 creates on first use and reuses after.
        /// </summary>
        private static class ObjectCallSitesD
        {
            internal static CallSite<Func<CallSite, object, object>> Site7;
            internal static CallSite<Func<CallSite, object, string>> Site8;
        }
    }
}
