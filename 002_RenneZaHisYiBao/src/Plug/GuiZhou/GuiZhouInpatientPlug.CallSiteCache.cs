using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GuiZhouInpatientPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GuiZhouInpatientPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache
        {
            internal static CallSite<Func<CallSite, object, object>> RuntimeBindingSite06;
            internal static CallSite<Func<CallSite, object, string>> RuntimeBindingSite07;
            internal static CallSite<Func<CallSite, object, object>> RuntimeBindingSite08;
            internal static CallSite<Func<CallSite, object, string>> RuntimeBindingSite09;
            internal static CallSite<Func<CallSite, object, object>> RuntimeBindingSite10;
            internal static CallSite<Func<CallSite, object, string>> RuntimeBindingSite11;
            internal static CallSite<Func<CallSite, object, object>> RuntimeBindingSite12;
            internal static CallSite<Func<CallSite, object, string>> RuntimeBindingSite13;
            internal static CallSite<Func<CallSite, object, object>> RuntimeBindingSite49;
            internal static CallSite<Func<CallSite, System.Text.StringBuilder, object, object>> RuntimeBindingSite50;
            internal static CallSite<Func<CallSite, object, string, object>> RuntimeBindingSite51;
            internal static CallSite<System.Action<CallSite, object>> RuntimeBindingSite52;
            internal static CallSite<Func<CallSite, object, object>> RuntimeBindingSite53;
            internal static CallSite<Func<CallSite, System.Text.StringBuilder, object, object>> RuntimeBindingSite54;
            internal static CallSite<Func<CallSite, object, string, object>> RuntimeBindingSite55;
            internal static CallSite<System.Action<CallSite, object>> RuntimeBindingSite56;
            internal static CallSite<Func<CallSite, object, object>> RuntimeBindingSite57;
            internal static CallSite<Func<CallSite, System.Text.StringBuilder, object, object>> RuntimeBindingSite58;
            internal static CallSite<Func<CallSite, object, string, object>> RuntimeBindingSite59;
            internal static CallSite<System.Action<CallSite, object>> RuntimeBindingSite60;
        }
    }
}
