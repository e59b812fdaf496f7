using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM
    {
        /// <summary>
        /// Holder of the dynamic call sites the YiBaoXiangMuMappingMgrFgmVM pieces create on first use and reuse after.
        /// </summary>
        private static class FlagCallSites
        {
            internal static CallSite<Func<CallSite, object, object>> Site1;
            internal static CallSite<Func<CallSite, string, object, object>> Site10;
            internal static CallSite<Func<CallSite, object, object, object>> Site11;
            internal static CallSite<Func<CallSite, object, bool>> Site12;
            internal static CallSite<Func<CallSite, object, bool>> Site13;
            internal static CallSite<Func<CallSite, object, object>> Site14;
            internal static CallSite<Func<CallSite, object, string>> Site15;
            internal static CallSite<Func<CallSite, object, bool>> Site2;
            internal static CallSite<Func<CallSite, object, object>> Site3;
            internal static CallSite<Func<CallSite, object, object>> Site4;
            internal static CallSite<Func<CallSite, Type, object, object>> Site5;
            internal static CallSite<Func<CallSite, object, object>> Site6;
            internal static CallSite<Func<CallSite, object, object, object>> Site7;
            internal static CallSite<Func<CallSite, object, bool>> Site8;
            internal static CallSite<Func<CallSite, object, object>> Site9;
        }
    }
}
