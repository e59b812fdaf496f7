using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM
    {
        /// <summary>
        /// Holder of the dynamic call sites the YiBaoXiangMuMappingMgrFgmVM pieces create on first use and reuse after.
        /// </summary>
        private static class FlagCallSites2
        {
            internal static CallSite<Func<CallSite, object, object, object>> BinaryOperationOne;
            internal static CallSite<Func<CallSite, object, bool>> ConditionTestOne;
            internal static CallSite<Func<CallSite, object, bool>> ConditionTestTwo;
            internal static CallSite<Func<CallSite, string, object, object>> NamedMemberInvoke;
            internal static CallSite<Func<CallSite, object, string>> StringConversion;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationOne;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationThree;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationTwo;
        }
    }
}
