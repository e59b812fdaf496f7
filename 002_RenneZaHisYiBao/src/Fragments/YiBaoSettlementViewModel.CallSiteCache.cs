using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel
    {
        /// <summary>
        /// Holder of the dynamic call sites the YiBaoSettlementViewModel pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache
        {
            internal static CallSite<Func<CallSite, object, object, object>> BinarySite16;
            internal static CallSite<Func<CallSite, object, object>> GetSite11;
            internal static CallSite<Func<CallSite, object, object>> GetSite13;
            internal static CallSite<Func<CallSite, object, object>> GetSite9;
            internal static CallSite<Func<CallSite, object, int, int, object>> IntIntBinarySite12;
            internal static CallSite<Func<CallSite, object, int, int, object>> IntIntBinarySite14;
            internal static CallSite<Func<CallSite, Type, object, string, object>> InvokeSite10;
            internal static CallSite<Func<CallSite, object, bool>> TestSite17;
            internal static CallSite<Func<CallSite, object, bool>> TestSite18;
            internal static CallSite<Func<CallSite, Type, object, object, object>> TypeBinarySite15;
        }
    }
}
