using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzWelriRenYbPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzWelriRenYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class PlugCallSites
        {
            internal static CallSite<Func<CallSite, object, object>> PlugSite17;
            internal static CallSite<Func<CallSite, Type, object, object>> PlugSite18;
            internal static CallSite<Func<CallSite, object, decimal>> PlugSite19;
            internal static CallSite<Func<CallSite, object, object>> PlugSite20;
            internal static CallSite<Func<CallSite, Type, object, object>> PlugSite21;
            internal static CallSite<Func<CallSite, object, object>> PlugSite22;
            internal static CallSite<Func<CallSite, Type, object, object>> PlugSite23;
            internal static CallSite<Func<CallSite, object, object, object>> PlugSite24;
            internal static CallSite<Func<CallSite, object, object>> PlugSite25;
            internal static CallSite<Func<CallSite, Type, object, object>> PlugSite26;
            internal static CallSite<Func<CallSite, object, object, object>> PlugSite27;
            internal static CallSite<Func<CallSite, object, decimal>> PlugSite28;
            internal static CallSite<Func<CallSite, object, object>> PlugSite29;
            internal static CallSite<Func<CallSite, Type, object, object>> PlugSite30;
            internal static CallSite<Func<CallSite, object, decimal>> PlugSite31;
        }
    }
}
