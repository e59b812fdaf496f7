using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzWelriRenYbPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzWelriRenYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache
        {
            internal static CallSite<Func<CallSite, object, object>> ResultSite21;
            internal static CallSite<Func<CallSite, object, string, object>> ResultSite22;
            internal static CallSite<Func<CallSite, object, object>> ResultSite23;
            internal static CallSite<Func<CallSite, object, object, object>> ResultSite24;
            internal static CallSite<Func<CallSite, object, string>> ResultSite25;
            internal static CallSite<Func<CallSite, object, object>> ResultSite27;
            internal static CallSite<Func<CallSite, Type, object, object, object>> ResultSite28;
            internal static CallSite<Func<CallSite, object, object>> ResultSite29;
            internal static CallSite<Func<CallSite, Type, object, object, object>> ResultSite30;
            internal static CallSite<Func<CallSite, object, object, object>> ResultSite31;
            internal static CallSite<Func<CallSite, object, bool>> ResultSite32;
            internal static CallSite<Func<CallSite, object, bool>> ResultSite33;
        }
    }
}
