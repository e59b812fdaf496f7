using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzOrgYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class BinaryOperatorCalls
        {
            internal static CallSite<Func<CallSite, object, object, object>> ApplyBinaryOne4;
            internal static CallSite<Func<CallSite, object, object, object>> ApplyBinaryTwo4;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectOne4;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectThree4;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectTwo4;
            internal static CallSite<Func<CallSite, object, string, object>> GetNamedMemberOne4;
            internal static CallSite<Func<CallSite, object, string, object>> GetNamedMemberThree4;
            internal static CallSite<Func<CallSite, object, string, object>> GetNamedMemberTwo4;
            internal static CallSite<Func<CallSite, object, bool>> TestObjectOne4;
            internal static CallSite<Func<CallSite, object, bool>> TestObjectThree4;
            internal static CallSite<Func<CallSite, object, bool>> TestObjectTwo4;
        }
    }
}
