using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzWelriRenYbPlug
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzWelriRenYbPlug amount pieces (.36, .37) create on first use and reuse after.
        /// </summary>
        internal static class CallSiteCache6
        {
            internal static CallSite<Func<CallSite, object, decimal>> DynamicToDecimal03;
            internal static CallSite<Func<CallSite, Type, object, object>> DynamicTypeConvert10;
            internal static CallSite<Func<CallSite, Type, object, object>> DynamicTypeConvert11;
            internal static CallSite<Func<CallSite, Type, object, object>> DynamicTypeConvert12;
            internal static CallSite<Func<CallSite, Type, object, object>> DynamicTypeConvert13;
            internal static CallSite<Func<CallSite, Type, object, object>> DynamicTypeConvert14;
            internal static CallSite<Func<CallSite, Type, object, object>> DynamicTypeConvert15;
            internal static CallSite<Func<CallSite, Type, object, object>> DynamicTypeConvert16;
            internal static CallSite<Func<CallSite, Type, object, object>> DynamicTypeConvert17;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject11;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject12;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject13;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject14;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject15;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject16;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject17;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject18;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject19;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject20;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject21;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject22;
            internal static CallSite<Func<CallSite, object, object>> DynamicUnaryObject23;
            internal static CallSite<Func<CallSite, object, object, object>> DynamicBinaryObject07;
            internal static CallSite<Func<CallSite, object, object, object>> DynamicBinaryObject08;
            internal static CallSite<Func<CallSite, object, object, object>> DynamicBinaryObject09;
            internal static CallSite<Func<CallSite, object, object, object>> DynamicBinaryObject10;
            internal static CallSite<Func<CallSite, object, object, object>> DynamicBinaryObject11;
            internal static CallSite<Func<CallSite, object, object, object>> DynamicBinaryObject12;
        }
    }
}
