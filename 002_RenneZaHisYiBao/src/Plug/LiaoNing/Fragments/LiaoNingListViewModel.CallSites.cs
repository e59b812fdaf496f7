using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel
    {
        /// <summary>
        /// Holder of dynamic call sites the LiaoNingListViewModel pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache
        {
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, bool>> IsTrueTen;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, string, object, object>> StringInvokeOne;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetTwentyThree;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, bool>> IsTrueSeven;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object, object>> BinaryOperatorFive;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object>> TypeBinaryOne;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetTwentyFour;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetTwentyFive;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, bool>> IsTrueEight;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object, object>> BinaryOperatorSix;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object>> TypeBinaryTwo;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetTwentySix;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetTwentySeven;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, bool>> IsTrueNine;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object, object>> BinaryOperatorSeven;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object>> TypeBinaryThree;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetTwentyEight;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetTwentyNine;
        }

        /// <summary>
        /// Holder of dynamic call sites the LiaoNingListViewModel pieces create on first use and reuse after.
        /// </summary>
        private static class ConversionSites
        {
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, string>> StringConvertSite;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetSeven;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetEight;
        }

        /// <summary>
        /// Holder of dynamic call sites the LiaoNingListViewModel pieces create on first use and reuse after.
        /// </summary>
        private static class MixedCallSites
        {
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, string>> StringConvertThree;
            internal static System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>> InvokeGetFortyNine;
        }
    }
}
