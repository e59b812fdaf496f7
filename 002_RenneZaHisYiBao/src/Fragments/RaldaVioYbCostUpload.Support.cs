using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <summary>
        /// The state .2's AppendDiagnosis and .3's AddSurgery share: the diagnoses and surgeries built so far, the
        /// diagnosis notes, whether the next surgery is the main one and the hospital's doctors (written from those
        /// two callers).
        /// </summary>
        private sealed partial class CostBuildState
        {
            public List<YBDiagnosis> diagnoses;
            public string zdError;
            public bool isMainSurgery;
            public List<CachedDoctor> hospDoctorList;
            public List<YBSurgery> surgeries;
        }

        /// <summary>
        /// Holder of the dynamic call sites .4's cost rows and key matcher create on first use and reuse after.
        /// </summary>
        private static class DynamicSiteCache
        {
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite25;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite26;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite27;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite28;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite29;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite30;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite31;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite32;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite33;
            internal static CallSite<Func<CallSite, object, object>> ConvertObjectSite34;
            internal static CallSite<Func<CallSite, object, bool>> IsTrueSite05;
            internal static CallSite<Func<CallSite, object, bool>> IsTrueSite06;
            internal static CallSite<Func<CallSite, Dictionary<string, string>, object, object>> ConvertDictionarySite02;
            internal static CallSite<Func<CallSite, Dictionary<string, string>, object, object>> ConvertDictionarySite03;
            internal static CallSite<Func<CallSite, string, object, object>> InvokeMemberSite14;
        }

        /// <summary>
        /// Holder of the dynamic call sites .4's group check creates on first use and reuses after.
        /// </summary>
        private static class CallSiteCache3
        {
            internal static CallSite<Func<CallSite, object, bool>> ConvertToBoolSite;
            internal static CallSite<Func<CallSite, object, string, object>> InvokeMemberSite;
            internal static CallSite<Func<CallSite, object, object>> ReadRow;
        }
    }
}
