/*
 * Matches and reads loosely typed rows through the C# runtime binder, with member and method names
 * fetched from the shared string table at run time. RecordFilter tests one member of a record
 * against zero and reads another member as a string. ItemContext compares a candidate row with its
 * stored item. Each dynamic operation goes through a CallSite that is created on first use and
 * kept in a static cache field, so later calls reuse the binder's cached rules. MatchesRow starts
 * from a method test of a fixed string against one member of the row, then ANDs in the equality of
 * three key members shared by row and item, stopping once the result is false.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.CSharp.RuntimeBinder;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RuntimeBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    #region [类型] GzOrgListViewModel

    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        private sealed partial class RecordFilter
        {
            /// <summary>
            /// Reads one named member of tc, compares it with the integer 0 and returns that
            /// comparison as a bool; each of the three sites is built only when its field is found
            /// null.
            /// </summary>
            internal bool IsZeroCode(object tc)
            {
                // This conversion site turns the dynamic comparison result into a CLR bool and is
                // applied last.
                if (CallSiteCache5.IsSetTestSite == null)
                {
                    CallSiteCache5.IsSetTestSite = CallSite<Func<CallSite, object, bool>>.Create(
                        RuntimeBinder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzOrgListViewModel)));
                }
                // This site performs a dynamic == with an int constant as the right operand, so
                // the binder picks the operator from the member's run-time type.
                if (CallSiteCache5.ReadIndexedSite == null)
                {
                    CallSiteCache5.ReadIndexedSite = CallSite<Func<CallSite, object, int, object>>.Create(
                        RuntimeBinder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Equal, typeof(GzOrgListViewModel), new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                        }));
                }
                // The member name comes from the string table entry, so which member is read does
                // not depend on tc's static type.
                if (CallSiteCache5.ReadKindSite == null)
                {
                    CallSiteCache5.ReadKindSite = CallSite<Func<CallSite, object, object>>.Create(
                        RuntimeBinder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(412822), typeof(GzOrgListViewModel), new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                // The steps run in the order read, compare, convert: a member value of 0 gives
                // true, and any other number gives false.
                object code = CallSiteCache5.ReadKindSite.Target(CallSiteCache5.ReadKindSite, tc);
                object isZero = CallSiteCache5.ReadIndexedSite.Target(CallSiteCache5.ReadIndexedSite, code, 0);
                return CallSiteCache5.IsSetTestSite.Target(CallSiteCache5.IsSetTestSite, isZero);
            }

            /// <summary>
            /// Reads a second named member of tc and returns it through an explicit string
            /// conversion; a value that has no explicit conversion to string makes the binder throw
            /// at run time.
            /// </summary>
            internal string GetTextValue(object tc)
            {
                if (GzOrgListViewModel.CallSiteCache.TextCall29 == null)
                {
                    GzOrgListViewModel.CallSiteCache.TextCall29 = CallSite<Func<CallSite, object, string>>.Create(
                        RuntimeBinder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(GzOrgListViewModel)));
                }
                if (GzOrgListViewModel.CallSiteCache.TextMemberSite == null)
                {
                    GzOrgListViewModel.CallSiteCache.TextMemberSite = CallSite<Func<CallSite, object, object>>.Create(
                        RuntimeBinder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(412844), typeof(GzOrgListViewModel), new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                // The member is read first and converted second, through two independently cached
                // sites.
                object text = GzOrgListViewModel.CallSiteCache.TextMemberSite.Target(GzOrgListViewModel.CallSiteCache.TextMemberSite, tc);
                return GzOrgListViewModel.CallSiteCache.TextCall29.Target(GzOrgListViewModel.CallSiteCache.TextCall29, text);
            }
        }

        private sealed partial class ItemContext
        {
            /// <summary>
            /// The reference row that candidates are compared against; AndKeyEquals reads its key
            /// members, so it must be set before MatchesRow runs.
            /// </summary>
            public object item;

            /// <summary>
            /// Returns true only when the fixed string passes the method test against one member of
            /// t and all three key members of t equal the same members of item.
            /// </summary>
            internal bool MatchesRow(object t)
            {
                if (CachedDoctorSites.ToBoolSite == null)
                {
                    CachedDoctorSites.ToBoolSite = CallSite<Func<CallSite, object, bool>>.Create(
                        RuntimeBinder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzOrgListViewModel)));
                }
                if (CachedDoctorSites.CodeEqualsSite == null)
                {
                    // The constant string is the receiver, so the method named by entry 212564 is
                    // called on that string, with the row's member as its argument.
                    CachedDoctorSites.CodeEqualsSite = CallSite<Func<CallSite, string, object, object>>.Create(
                        RuntimeBinder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgListViewModel), new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                string kind = StringTable.StringLookup.Lookup(412578);
                if (CachedDoctorSites.KindSite == null)
                {
                    CachedDoctorSites.KindSite = CreateGetMember(StringTable.StringLookup.Lookup(411252));
                }
                object matched = CachedDoctorSites.CodeEqualsSite.Target(CachedDoctorSites.CodeEqualsSite, kind,
                    CachedDoctorSites.KindSite.Target(CachedDoctorSites.KindSite, t));

                // Each call passes its own cache fields by reference, so the three key comparisons
                // keep separate call sites even though they share one helper.
                matched = AndKeyEquals(matched, t, 233654,
                    ref CachedDoctorSites.FirstIsFalseSite, ref CachedDoctorSites.FirstAndSite, ref CachedDoctorSites.FirstEqualsSite,
                    ref CachedDoctorSites.RowFirstKeySite, ref CachedDoctorSites.ItemFirstKeySite);
                matched = AndKeyEquals(matched, t, 270242,
                    ref CachedDoctorSites.SecondIsFalseSite, ref CachedDoctorSites.SecondAndSite, ref CachedDoctorSites.SecondEqualsSite,
                    ref CachedDoctorSites.RowSecondKeySite, ref CachedDoctorSites.ItemSecondKeySite);
                matched = AndKeyEquals(matched, t, 234350,
                    ref CachedDoctorSites.ThirdIsFalseSite, ref CachedDoctorSites.ThirdAndSite, ref CachedDoctorSites.ThirdEqualsSite,
                    ref CachedDoctorSites.RowThirdKeySite, ref CachedDoctorSites.ItemThirdKeySite);

                // Converts the final dynamic result to bool; a result the binder cannot convert
                // throws here.
                return CachedDoctorSites.ToBoolSite.Target(CachedDoctorSites.ToBoolSite, matched);
            }

            /// <summary>
            /// Applies one &amp;&amp; step. When matched is already false, it is returned
            /// unchanged. Otherwise the member named by keyId is read from both row and item, the
            /// two values are compared through a static method call, and that result is ANDed in.
            /// Example: with matched true and both keys 7 the result is true; with matched false
            /// the keys are never read.
            /// </summary>
            private object AndKeyEquals(object matched, object row, int keyId,
                ref CallSite<Func<CallSite, object, bool>> isFalseSite,
                ref CallSite<Func<CallSite, object, object, object>> andSite,
                ref CallSite<Func<CallSite, Type, object, object, object>> equalsSite,
                ref CallSite<Func<CallSite, object, object>> rowKeySite,
                ref CallSite<Func<CallSite, object, object>> itemKeySite)
            {
                // The sites arrive by ref, so a site built here is written back to the caller's
                // field and reused on later calls.
                if (isFalseSite == null)
                {
                    isFalseSite = CallSite<Func<CallSite, object, bool>>.Create(
                        RuntimeBinder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(GzOrgListViewModel), new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                // This IsFalse test gives the short-circuit of &&: once an earlier test has
                // failed, no further members are read from row or item.
                if (isFalseSite.Target(isFalseSite, matched))
                {
                    return matched;
                }
                if (andSite == null)
                {
                    andSite = CallSite<Func<CallSite, object, object, object>>.Create(
                        RuntimeBinder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(GzOrgListViewModel), new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                // The first argument is flagged as a static type, so the method named by entry
                // 212564 is resolved as a static call reached through GzOrgListViewModel, with
                // rowKey and itemKey as its two arguments.
                if (equalsSite == null)
                {
                    equalsSite = CallSite<Func<CallSite, Type, object, object, object>>.Create(
                        RuntimeBinder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgListViewModel), new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                // Row and item each get their own get-member site, which keeps their binding
                // caches apart when the two have different run-time types.
                if (rowKeySite == null)
                {
                    rowKeySite = CreateGetMember(StringTable.StringLookup.Lookup(keyId));
                }
                object rowKey = rowKeySite.Target(rowKeySite, row);
                if (itemKeySite == null)
                {
                    itemKeySite = CreateGetMember(StringTable.StringLookup.Lookup(keyId));
                }
                object itemKey = itemKeySite.Target(itemKeySite, item);
                // An And flagged BinaryOperationLogical is the second half of a dynamic &&,
                // joining the earlier result with the new equality.
                return andSite.Target(andSite, matched, equalsSite.Target(equalsSite, typeof(GzOrgListViewModel), rowKey, itemKey));
            }

            /// <summary>
            /// Builds a new get-member site on every call and keeps no reference to it, so callers
            /// store the result in a field and call this only while that field is null.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> CreateGetMember(string name)
            {
                return CallSite<Func<CallSite, object, object>>.Create(
                    RuntimeBinder.GetMember(CSharpBinderFlags.None, name, typeof(GzOrgListViewModel), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
            }
        }
    }
    #endregion
}
