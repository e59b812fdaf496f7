using System;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel
    {
        /// <summary>
        /// Holder of the dynamic call sites the GzOrgListViewModel pieces create on first use and reuse after.
        /// </summary>
        private static class DynamicCallSites
        {
            internal static CallSite<Func<CallSite, object, object, object>> BinaryOperationSiteB;
            internal static CallSite<Func<CallSite, object, object, object>> BinaryOperationSiteC;
            internal static CallSite<Func<CallSite, object, object, object>> BinaryOperationSiteD;
            internal static CallSite<Func<CallSite, Type, object, object, object>> ConstructSiteA;
            internal static CallSite<Func<CallSite, Type, object, object, object>> ConstructSiteB;
            internal static CallSite<Func<CallSite, Type, object, object, object>> ConstructSiteC;
            internal static CallSite<Func<CallSite, Type, object, object, object>> ConstructSiteD;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertToTypeSiteD;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertToTypeSiteE;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertToTypeSiteF;
            internal static CallSite<Func<CallSite, Type, object, object>> ConvertToTypeSiteG;
            internal static CallSite<Func<CallSite, object, string, object>> NamedMemberSiteD;
            internal static CallSite<Func<CallSite, object, string, object>> NamedMemberSiteE;
            internal static CallSite<Func<CallSite, object, string, object>> NamedMemberSiteF;
            internal static CallSite<Func<CallSite, object, string, object>> NamedMemberSiteG;
            internal static CallSite<Func<CallSite, object, string, object>> NamedMemberSiteH;
            internal static CallSite<Func<CallSite, object, string, object>> NamedMemberSiteI;
            internal static CallSite<Func<CallSite, object, bool>> TruthTestSiteF;
            internal static CallSite<Func<CallSite, object, bool>> TruthTestSiteG;
            internal static CallSite<Func<CallSite, object, bool>> TruthTestSiteH;
            internal static CallSite<Func<CallSite, object, bool>> TruthTestSiteI;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationSiteP;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationSiteQ;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationSiteR;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationSiteS;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationSiteT;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationSiteU;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationSiteV;
            internal static CallSite<Func<CallSite, object, object>> UnaryOperationSiteW;
        }
    }
}
