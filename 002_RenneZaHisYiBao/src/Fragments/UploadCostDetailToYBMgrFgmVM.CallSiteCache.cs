using System;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>Holder of the call sites of CostModelHolder's comparisons (.7), each created on first use.</summary>
        private static class CallSiteCache4
        {
            public static CallSite<Func<CallSite, object, object>> GeneralCallSite25;
            public static CallSite<Func<CallSite, object, object>> GeneralCallSite26;
            public static CallSite<Func<CallSite, object, object, object>> GeneralCallSite27;
            public static CallSite<Func<CallSite, object, bool>> GeneralCallSite28;
            public static CallSite<Func<CallSite, object, object>> GeneralCallSite36;
            public static CallSite<Func<CallSite, object, object>> GeneralCallSite37;
            public static CallSite<Func<CallSite, object, object, object>> GeneralCallSite38;
            public static CallSite<Func<CallSite, object, bool>> GeneralCallSite39;
            public static CallSite<Func<CallSite, object, object>> GeneralCallSite47;
            public static CallSite<Func<CallSite, object, object>> GeneralCallSite48;
            public static CallSite<Func<CallSite, object, object, object>> GeneralCallSite49;
            public static CallSite<Func<CallSite, object, bool>> GeneralCallSite50;
            public static CallSite<Func<CallSite, object, object>> GeneralCallSite58;
            public static CallSite<Func<CallSite, object, object>> GeneralCallSite59;
            public static CallSite<Func<CallSite, object, object, object>> GeneralCallSite60;
            public static CallSite<Func<CallSite, object, bool>> GeneralCallSite61;
        }

        /// <summary>Holder of the call sites of CostModelHolder's comparisons (.7), each created on first use.</summary>
        private static class CallSiteCache5
        {
            public static CallSite<Func<CallSite, object, object>> MixedCallSite25;
            public static CallSite<Func<CallSite, object, object>> MixedCallSite26;
            public static CallSite<Func<CallSite, object, object, object>> MixedCallSite27;
            public static CallSite<Func<CallSite, object, bool>> MixedCallSite28;
            public static CallSite<Func<CallSite, object, object>> MixedCallSite36;
            public static CallSite<Func<CallSite, object, object>> MixedCallSite37;
            public static CallSite<Func<CallSite, object, object, object>> MixedCallSite38;
            public static CallSite<Func<CallSite, object, bool>> MixedCallSite39;
        }
    }
}
