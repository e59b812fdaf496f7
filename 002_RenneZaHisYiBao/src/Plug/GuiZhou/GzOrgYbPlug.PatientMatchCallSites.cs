using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzOrgYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class PatientMatchCallSites
        {
            internal static CallSite<Func<CallSite, object, object, object>> ApplyBinaryOne;
            internal static CallSite<Func<CallSite, object, object, object>> ApplyBinaryTwo;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectOne3;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectThree3;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectTwo3;
            internal static CallSite<Func<CallSite, object, string, object>> GetNamedMemberOne3;
            internal static CallSite<Func<CallSite, object, string, object>> GetNamedMemberThree3;
            internal static CallSite<Func<CallSite, object, string, object>> GetNamedMemberTwo3;
            internal static CallSite<Func<CallSite, object, bool>> TestObjectOne3;
            internal static CallSite<Func<CallSite, object, bool>> TestObjectThree3;
            internal static CallSite<Func<CallSite, object, bool>> TestObjectTwo3;
        }
    }
}
