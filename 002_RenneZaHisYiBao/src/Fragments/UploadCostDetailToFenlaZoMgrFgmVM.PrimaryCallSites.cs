using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM
    {
        /// <summary>
        /// Holder of the dynamic call sites the UploadCostDetailToFenlaZoMgrFgmVM pieces create on first use and reuse after.
        /// </summary>
        private static class PrimaryCallSites
        {
            internal static CallSite<Func<CallSite, object, object>> Site136;
            internal static CallSite<Func<CallSite, string, object, object>> Site137;
            internal static CallSite<Func<CallSite, object, bool>> Site138;
            internal static CallSite<Func<CallSite, object, object>> Site139;
            internal static CallSite<Func<CallSite, string, object, object>> Site140;
            internal static CallSite<Func<CallSite, object, bool>> Site141;
            internal static CallSite<Func<CallSite, object, object>> Site142;
            internal static CallSite<Func<CallSite, string, object, object>> Site143;
            internal static CallSite<Func<CallSite, object, bool>> Site144;
            internal static CallSite<Func<CallSite, object, object>> Site145;
            internal static CallSite<Func<CallSite, Type, object, object>> Site146;
            internal static CallSite<Func<CallSite, object, object>> Site147;
            internal static CallSite<Func<CallSite, object, bool>> Site148;
            internal static CallSite<Func<CallSite, object, object>> Site149;
            internal static CallSite<Func<CallSite, object, object>> Site150;
            internal static CallSite<Func<CallSite, object, string>> Site151;
            internal static CallSite<Func<CallSite, object, object>> Site152;
            internal static CallSite<Func<CallSite, Type, object, object>> Site153;
            internal static CallSite<Func<CallSite, object, object>> Site154;
            internal static CallSite<Func<CallSite, object, bool>> Site155;
            internal static CallSite<Func<CallSite, object, object>> Site156;
            internal static CallSite<Func<CallSite, object, object>> Site157;
            internal static CallSite<Func<CallSite, object, string>> Site158;
            internal static CallSite<Func<CallSite, object, object>> Site159;
            internal static CallSite<Func<CallSite, object, string>> Site160;
            internal static CallSite<Func<CallSite, object, object>> Site161;
            internal static CallSite<Func<CallSite, object, string>> Site162;
            internal static CallSite<Func<CallSite, object, object>> Site163;
            internal static CallSite<Func<CallSite, object, DateTime>> Site164;
            internal static CallSite<Func<CallSite, object, object>> Site165;
            internal static CallSite<Func<CallSite, Type, object, object>> Site166;
            internal static CallSite<Func<CallSite, object, bool>> Site167;
            internal static CallSite<Func<CallSite, object, object>> Site168;
            internal static CallSite<Func<CallSite, object, object>> Site169;
        }
    }
}
