using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzOrgYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache8
        {
            internal static CallSite<Func<CallSite, object, object>> PaymentUnaryCall011;
            internal static CallSite<Func<CallSite, object, object>> PaymentUnaryCall012;
        }
    }
}
