using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GuiZhouInpatientPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache2
        {
            internal static CallSite<Func<CallSite, object, object>> SetBinderSite20;
            internal static CallSite<Func<CallSite, object, string>> SetBinderSite21;
            internal static CallSite<Func<CallSite, object, object>> SetBinderSite22;
            internal static CallSite<Func<CallSite, object, string>> SetBinderSite23;
        }
    }
}
