using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzWelriRenYbPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzWelriRenYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache3
        {
            internal static CallSite<Func<CallSite, object, bool>> BoolSiteLookup24;
            internal static CallSite<Func<CallSite, object, object>> ObjectSiteLookup22;
            internal static CallSite<Func<CallSite, Type, object, string, object>> TypedSiteLookup23;
        }
    }
}
