using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzOrgYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache
        {
            internal static CallSite<Func<CallSite, object, string, object>> NamedGetSite120;
            internal static CallSite<Func<CallSite, object, string, object>> NamedGetSite98;
            internal static CallSite<Func<CallSite, object, bool>> ToBoolSite100;
            internal static CallSite<Func<CallSite, object, bool>> ToBoolSite122;
            internal static CallSite<Func<CallSite, object, decimal>> ToDecimalSite110;
            internal static CallSite<Func<CallSite, object, decimal>> ToDecimalSite113;
            internal static CallSite<Func<CallSite, object, decimal>> ToDecimalSite116;
            internal static CallSite<Func<CallSite, Type, object, object>> TypeGetSite106;
            internal static CallSite<Func<CallSite, Type, object, object>> TypeGetSite109;
            internal static CallSite<Func<CallSite, Type, object, object>> TypeGetSite112;
            internal static CallSite<Func<CallSite, Type, object, object>> TypeGetSite115;
            internal static CallSite<Func<CallSite, Type, object, object>> TypeGetSite119;
            internal static CallSite<Func<CallSite, Type, object, object>> TypeGetSite97;
            internal static CallSite<Func<CallSite, Type, object, string, object>> TypeNamedGetSite121;
            internal static CallSite<Func<CallSite, Type, object, string, object>> TypeNamedGetSite99;
            internal static CallSite<Func<CallSite, object, object>> UnarySite101;
            internal static CallSite<Func<CallSite, object, object>> UnarySite102;
            internal static CallSite<Func<CallSite, object, object>> UnarySite103;
            internal static CallSite<Func<CallSite, object, object>> UnarySite104;
            internal static CallSite<Func<CallSite, object, object>> UnarySite105;
            internal static CallSite<Func<CallSite, object, object>> UnarySite107;
            internal static CallSite<Func<CallSite, object, object>> UnarySite108;
            internal static CallSite<Func<CallSite, object, object>> UnarySite111;
            internal static CallSite<Func<CallSite, object, object>> UnarySite114;
            internal static CallSite<Func<CallSite, object, object>> UnarySite117;
            internal static CallSite<Func<CallSite, object, object>> UnarySite118;
            internal static CallSite<Func<CallSite, object, object>> UnarySite95;
            internal static CallSite<Func<CallSite, object, object>> UnarySite96;
        }
    }
}
