using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzOrgListViewModel pieces create on first use and reuse after.
        /// </summary>
        private static class CachedDoctorSites
        {
            internal static CallSite<Func<CallSite, string, object, object>> CodeEqualsSite;
            internal static CallSite<Func<CallSite, object, object, object>> FirstAndSite;
            internal static CallSite<Func<CallSite, Type, object, object, object>> FirstEqualsSite;
            internal static CallSite<Func<CallSite, object, bool>> FirstIsFalseSite;
            internal static CallSite<Func<CallSite, object, object>> ItemFirstKeySite;
            internal static CallSite<Func<CallSite, object, object>> ItemSecondKeySite;
            internal static CallSite<Func<CallSite, object, object>> ItemThirdKeySite;
            internal static CallSite<Func<CallSite, object, object>> KindSite;
            internal static CallSite<Func<CallSite, object, object>> RowFirstKeySite;
            internal static CallSite<Func<CallSite, object, object>> RowSecondKeySite;
            internal static CallSite<Func<CallSite, object, object>> RowThirdKeySite;
            internal static CallSite<Func<CallSite, object, object, object>> SecondAndSite;
            internal static CallSite<Func<CallSite, Type, object, object, object>> SecondEqualsSite;
            internal static CallSite<Func<CallSite, object, bool>> SecondIsFalseSite;
            internal static CallSite<Func<CallSite, object, object, object>> ThirdAndSite;
            internal static CallSite<Func<CallSite, Type, object, object, object>> ThirdEqualsSite;
            internal static CallSite<Func<CallSite, object, bool>> ThirdIsFalseSite;
            internal static CallSite<Func<CallSite, object, bool>> ToBoolSite;
        }
    }
}
