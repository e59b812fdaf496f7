/*
 * Builds rows for a cost DataTable and tests cost and patient values by reading members of
 * dynamically typed objects, with every dynamic operation going through the DynamicAccess helpers.
 * Each helper takes a caller-owned CallSite field by reference, creates the site on first use and
 * reuses it afterwards, so each distinct dynamic expression keeps its own cached binding. Binding
 * uses RaldaVioYbCostUpload as the access context. CostUploadContext2 holds shared state (patient,
 * diagnoses, surgeries, doctors and the cost property dictionary that StoreCostProperty fills)
 * used by its matching methods.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
        private sealed partial class CostRowBuilder
        {
            /// <summary>
            /// Each column value is read from s by member name at runtime, so a member that s lacks
            /// raises a binder exception and the method stops before the row is added.
            /// </summary>
            internal void FillCostRow(object s)
            {
                DataRow row = cost.NewRow();
                row[StringTable.StringLookup.Lookup(422994)] = DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite26, 399286, s);
                string costCodeColumn = StringTable.StringLookup.Lookup(434380);
                // The code column takes the CostMap indexer value for s's member when the CostMap
                // call converts to true, and otherwise the raw member value; the indexer read is
                // evaluated only on the true branch.
                bool mapped = DynamicAccess.IsTrue(ref DynamicSiteCache.IsTrueSite06,
                    DynamicAccess.InvokeMember(ref DynamicSiteCache.ConvertDictionarySite02, 402618, CostMap,
                        DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite27, 399286, s)));
                row[costCodeColumn] = mapped
                    ? DynamicAccess.GetIndex(ref DynamicSiteCache.ConvertDictionarySite03, CostMap, DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite28, 399286, s))
                    : DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite29, 399286, s);
                row[StringTable.StringLookup.Lookup(423020)] = DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite30, 399336, s);
                row[StringTable.StringLookup.Lookup(423030)] = DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite31, 399372, s);
                row[StringTable.StringLookup.Lookup(423056)] = DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite32, 399424, s);
                row[StringTable.StringLookup.Lookup(196806)] = DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite33, 243580, s);
                row[StringTable.StringLookup.Lookup(423076)] = DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite34, 399500, s);
                // Adding the row last means it enters cost only after every column assignment has
                // succeeded.
                cost.Rows.Add(row);
            }
        }

        private sealed class CostKeyMatcher
        {
            public KeyValuePair<string, string> CostPair;

            /// <summary>
            /// Calls the method named by id 212564 on the pair's key string, passing c's member
            /// value, then converts the dynamic result to bool through ToBool.
            /// </summary>
            internal bool HasCostKey(object c)
            {
                return DynamicAccess.ToBool(ref DynamicSiteCache.IsTrueSite05,
                    DynamicAccess.InvokeMember(ref DynamicSiteCache.InvokeMemberSite14, 212564, CostPair.Key,
                        DynamicAccess.GetMember(ref DynamicSiteCache.ConvertObjectSite25, 399286, c)));
            }
        }

        private sealed partial class CostUploadContext2
        {
            public dynamic patient;
            public Dictionary<string, string> ybCostProperties;
            public List<YBDiagnosis> diagnoses;
            public string zdError;
            public bool isMainSurgery;
            public List<RenneZa.His.Common.HisCache.CachedDoctor> hospDoctorList;
            public List<YBSurgery> surgeries;

            /// <summary>
            /// Same check as HasCostKey but with the patient's member as receiver and the group id
            /// as argument, using its own cached sites.
            /// </summary>
            internal bool MatchesGroup(YbZyJsxx02 p)
            {
                return DynamicAccess.ToBool(ref CallSiteCache3.ConvertToBoolSite,
                    DynamicAccess.InvokeMember(ref CallSiteCache3.InvokeMemberSite, 212564,
                        DynamicAccess.GetMember(ref CallSiteCache3.ReadRow, 210812, (object)patient), p.GroupId));
            }

            internal void StoreCostProperty(YbZyJsxx02 p)
            {
                // Indexer assignment overwrites any earlier value stored for the same Code instead
                // of throwing on a duplicate.
                ybCostProperties[p.Code] = p.ValueCode;
            }
        }

        private static class DynamicAccess
        {
            /// <summary>
            /// Object-typed arguments are bound by their runtime type; any other type parameter is
            /// bound by its compile-time type, so a Dictionary receiver resolves against Dictionary
            /// members.
            /// </summary>
            private static CSharpArgumentInfo ArgumentFor<T>()
            {
                return CSharpArgumentInfo.Create(typeof(T) == typeof(object) ? CSharpArgumentInfoFlags.None : CSharpArgumentInfoFlags.UseCompileTimeType, null);
            }

            internal static object GetMember(ref CallSite<Func<CallSite, object, object>> site, int nameId, object target)
            {
                // The new site is written back through the ref parameter, so the caller's field
                // keeps the binding and its rule cache for every later call.
                if (site == null)
                {
                    // Member access is checked as if written inside RaldaVioYbCostUpload.
                    site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameId), typeof(RaldaVioYbCostUpload),
                        new[] { ArgumentFor<object>() }));
                }
                return site.Target(site, target);
            }

            internal static object InvokeMember<TReceiver, TArgument>(ref CallSite<Func<CallSite, TReceiver, TArgument, object>> site, int nameId, TReceiver receiver, TArgument argument)
            {
                if (site == null)
                {
                    // Passing null for type arguments means no explicit generic arguments; any
                    // generic method is inferred from the argument types.
                    site = CallSite<Func<CallSite, TReceiver, TArgument, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameId), null, typeof(RaldaVioYbCostUpload),
                        new[] { ArgumentFor<TReceiver>(), ArgumentFor<TArgument>() }));
                }
                return site.Target(site, receiver, argument);
            }

            internal static object GetIndex(ref CallSite<Func<CallSite, Dictionary<string, string>, object, object>> site, Dictionary<string, string> target, object key)
            {
                if (site == null)
                {
                    // The dictionary is bound by its declared type while the key is bound by its
                    // runtime type, matching the string-keyed indexer when the key is a string.
                    site = CallSite<Func<CallSite, Dictionary<string, string>, object, object>>.Create(Binder.GetIndex(CSharpBinderFlags.None, typeof(RaldaVioYbCostUpload),
                        new[] { ArgumentFor<Dictionary<string, string>>(), ArgumentFor<object>() }));
                }
                return site.Target(site, target, key);
            }

            internal static bool IsTrue(ref CallSite<Func<CallSite, object, bool>> site, object value)
            {
                if (site == null)
                {
                    // Binds the same IsTrue test a dynamic condition uses, unlike ToBool, which
                    // binds a conversion to bool.
                    site = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, System.Linq.Expressions.ExpressionType.IsTrue, typeof(RaldaVioYbCostUpload),
                        new[] { ArgumentFor<object>() }));
                }
                return site.Target(site, value);
            }

            internal static bool ToBool(ref CallSite<Func<CallSite, object, bool>> site, object value)
            {
                if (site == null)
                {
                    // CSharpBinderFlags.None makes this an implicit conversion, so the value must
                    // be implicitly convertible to bool or binding fails at runtime.
                    site = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(RaldaVioYbCostUpload)));
                }
                return site.Target(site, value);
            }
        }
    }
}
