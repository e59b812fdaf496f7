using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzWelriRenYbPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzWelriRenYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache7
        {
            internal static CallSite<Func<CallSite, object, object, object>> BinarySite72;
            internal static CallSite<Func<CallSite, object, object, object>> BinarySite75;
            internal static CallSite<Func<CallSite, object, object, object>> BinarySite78;
            internal static CallSite<Func<CallSite, object, object, object>> BinarySite81;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertSite32;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertSite66;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertSite69;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertSite71;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertSite74;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertSite77;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertSite80;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertSite84;
            internal static CallSite<Func<CallSite, object, decimal>> DecimalSite33;
            internal static CallSite<Func<CallSite, object, decimal>> DecimalSite67;
            internal static CallSite<Func<CallSite, object, decimal>> DecimalSite82;
            internal static CallSite<Func<CallSite, object, decimal>> DecimalSite85;
            internal static CallSite<Func<CallSite, object, object>> MemberSite31;
            internal static CallSite<Func<CallSite, object, object>> MemberSite65;
            internal static CallSite<Func<CallSite, object, object>> MemberSite68;
            internal static CallSite<Func<CallSite, object, object>> MemberSite70;
            internal static CallSite<Func<CallSite, object, object>> MemberSite73;
            internal static CallSite<Func<CallSite, object, object>> MemberSite76;
            internal static CallSite<Func<CallSite, object, object>> MemberSite79;
            internal static CallSite<Func<CallSite, object, object>> MemberSite83;
        }
    }
}
