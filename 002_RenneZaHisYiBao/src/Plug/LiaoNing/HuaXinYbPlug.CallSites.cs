using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug
    {
        /// <summary>
        /// Holder of dynamic call sites the HuaXinYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache7
        {
            internal static CallSite<Func<CallSite, object, bool>> ReadFlag;
            internal static CallSite<Func<CallSite, object, string, object>> ReadValueByName;
            internal static CallSite<Func<CallSite, object, object>> ReadValue;
            internal static CallSite<Func<CallSite, object, bool>> ReadCondition;
            internal static CallSite<Func<CallSite, object, string, object>> ReadFieldByName;
            internal static CallSite<Func<CallSite, object, object>> ReadField;
            internal static CallSite<Func<CallSite, object, bool>> ReadEnabled;
            internal static CallSite<Func<CallSite, object, string, object>> ReadPropertyByName;
            internal static CallSite<Func<CallSite, object, object>> ReadProperty;
            internal static CallSite<Func<CallSite, object, bool>> ReadNodeFlag;
            internal static CallSite<Func<CallSite, object, string, object>> ReadNodeByName;
            internal static CallSite<Func<CallSite, object, object>> ReadNode;
        }

        /// <summary>
        /// Holder of dynamic call sites the HuaXinYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class DynamicCallSites
        {
            internal static CallSite<Func<CallSite, object, object>> BindingSite206;
            internal static CallSite<Func<CallSite, object, object>> BindingSite205;
            internal static CallSite<Func<CallSite, object, object>> BindingSite211;
            internal static CallSite<Func<CallSite, object, object>> BindingSite210;
        }

        /// <summary>
        /// Holder of dynamic call sites the HuaXinYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache5
        {
            internal static CallSite<Func<CallSite, object, bool>> BindingSite153;
            internal static CallSite<Func<CallSite, Type, object, object>> BindingSite152;
            internal static CallSite<Func<CallSite, object, object>> BindingSite151;
        }

        /// <summary>
        /// Holder of dynamic call sites the HuaXinYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CostCallSites
        {
            internal static CallSite<Func<CallSite, object, object>> ReadItem;
            internal static CallSite<Func<CallSite, object, object>> ReadValue;
        }

        /// <summary>
        /// Holder of dynamic call sites the HuaXinYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache2
        {
            internal static CallSite<Func<CallSite, object, IDictionary<string, object>>> ToDictionarySite;
        }

        /// <summary>
        /// Holder of dynamic call sites the HuaXinYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache
        {
            internal static CallSite<Action<CallSite, EditHuaXinZhuanYuanBeiAnFgmVM, object>> SetFormFieldSite;
        }

        /// <summary>
        /// Holder of dynamic call sites the HuaXinYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class ConvertCallSites2
        {
            internal static CallSite<Func<CallSite, object, bool>> CheckCondition;
            internal static CallSite<Func<CallSite, string, object, object>> InvokeNamed;
            internal static CallSite<Func<CallSite, object, string, object>> ReadIndexedText;
            internal static CallSite<Func<CallSite, object, object>> ReadValue;
        }

        /// <summary>
        /// Holder of dynamic call sites the HuaXinYbPlug pieces create on first use and reuse after.
        /// </summary>
        private static class CallSiteCache3
        {
            internal static CallSite<Func<CallSite, object, bool>> TestListValidSite;
            internal static CallSite<Func<CallSite, HuaXinYbPlug, object, object, object>> InvokeListSite;
            internal static CallSite<Func<CallSite, object, object>> ReadListSummarySite;
            internal static CallSite<Func<CallSite, object, bool>> TestListEmptySite;
            internal static CallSite<Func<CallSite, object, object, object>> ListPairSite;
            internal static CallSite<Func<CallSite, HuaXinYbPlug, object, object, object>> InvokeListIndexSite;
            internal static CallSite<Func<CallSite, object, object>> ReadListIndexSite;
            internal static CallSite<Func<CallSite, object, bool>> TestListFullSite;
            internal static CallSite<Func<CallSite, object, bool, object>> TestListFlagSite;
            internal static CallSite<Func<CallSite, object, bool>> TestListDoneSite;
            internal static CallSite<Func<CallSite, Type, object, object, object>> InvokeListTypeSite;
            internal static CallSite<Func<CallSite, object, object>> ReadListAnswerSite;
            internal static CallSite<Func<CallSite, object, object>> ReadListResultSite;
            internal static CallSite<Func<CallSite, object, bool>> TestListHasSite;
            internal static CallSite<Func<CallSite, object, object, object>> ListInsertSite;
            internal static CallSite<Func<CallSite, Type, object, object, object>> InvokeListTypedSite;
            internal static CallSite<Func<CallSite, object, object>> ReadListBodySite;
            internal static CallSite<Func<CallSite, object, object>> ReadListHeadSite;
            internal static CallSite<Func<CallSite, object, bool>> TestListReadySite;
            internal static CallSite<Func<CallSite, object, object, object>> ListRemoveSite;
            internal static CallSite<Func<CallSite, HuaXinYbPlug, object, object, object>> InvokeListPairSite;
            internal static CallSite<Func<CallSite, object, object>> ReadListTailSite;
            internal static CallSite<Func<CallSite, object, object>> ReadListMetaSite;
        }
    }
}
