using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM
    {
        /// <summary>
        /// Holder of the dynamic call sites the YiBaoDuiZhangGZFgm2VM pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache2
        {
            internal static CallSite<Func<CallSite, object, object, object>> BinarySite16;
            internal static CallSite<Func<CallSite, object, bool>> BoolSite17;
            internal static CallSite<Func<CallSite, object, bool>> BoolSite18;
            internal static CallSite<Func<CallSite, object, bool>> BoolSite75;
            internal static CallSite<Func<CallSite, object, bool>> BoolSite95;
            internal static CallSite<Func<CallSite, object, object>> ConvertSite11;
            internal static CallSite<Func<CallSite, object, object>> ConvertSite13;
            internal static CallSite<Func<CallSite, object, object>> ConvertSite69;
            internal static CallSite<Func<CallSite, object, object>> ConvertSite71;
            internal static CallSite<Func<CallSite, object, object>> ConvertSite74;
            internal static CallSite<Func<CallSite, object, object>> ConvertSite9;
            internal static CallSite<Func<CallSite, object, object>> ConvertSite90;
            internal static CallSite<Func<CallSite, object, object>> ConvertSite92;
            internal static CallSite<Func<CallSite, object, int, int, object>> IntPairSite12;
            internal static CallSite<Func<CallSite, object, int, int, object>> IntPairSite14;
            internal static CallSite<Func<CallSite, object, int, int, object>> IntPairSite70;
            internal static CallSite<Func<CallSite, object, int, int, object>> IntPairSite72;
            internal static CallSite<Func<CallSite, object, int, int, object>> IntPairSite91;
            internal static CallSite<Func<CallSite, object, int, int, object>> IntPairSite93;
            internal static CallSite<Func<CallSite, Type, object, object, object>> StaticBinarySite15;
            internal static CallSite<Func<CallSite, Type, object, object, object>> StaticBinarySite73;
            internal static CallSite<Func<CallSite, Type, object, object, object>> StaticBinarySite94;
            internal static CallSite<Func<CallSite, Type, object, string, object>> StaticNamedSite10;
        }
    }
}
