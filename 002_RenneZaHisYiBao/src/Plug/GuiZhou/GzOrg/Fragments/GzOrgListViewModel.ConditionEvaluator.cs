/*
 * Decides whether an object c matches the evaluator's rec value by testing three alternatives in
 * turn and returning true if any of them holds. Every member read, string append, comparison and
 * logical step goes through a C# runtime binder call site, so the values are handled by their
 * runtime types. Each call site lives in a static DynamicCallSites field that is passed by ref,
 * built on first use, and then reused. Evaluate forms a short-circuit chain, roughly first match
 * || second match || (decimal match && int match), and the later steps run only when the earlier
 * ones have not already settled the answer.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography;
using RenneZa.Controls;
using RenneZa.His.Common;
using BribeFen;
using RenneZa.Emr.Models;
using RenneZa.Common;
using NPOI.SS.UserModel;
using RenneZa.Common.Fragments;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object> {

        private sealed partial class ConditionEvaluator
        {
            /// <summary>
            /// NoInlining keeps this method as its own frame, so it is never folded into its
            /// caller.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool Evaluate(object c)
            {
                // First alternative: a member of c and a member of rec go to the two-argument
                // static member that CallMatch invokes. The rec side is first turned into a string
                // by appending an empty string.
                object result = CallMatch(ref DynamicCallSites.ConstructSiteA,
                    GetMember(ref DynamicCallSites.UnaryOperationSiteP, 195686, c),
                    AppendEmpty(ref DynamicCallSites.NamedMemberSiteD, GetMember(ref DynamicCallSites.UnaryOperationSiteQ, 233654, rec)));
                // This reproduces the short-circuit of ||. When the first result is true, the
                // second comparison never runs.
                if (!Test(ref DynamicCallSites.TruthTestSiteF, ExpressionType.IsTrue, result))
                {
                    // With the logical flag, Or here combines a result already known to be not
                    // true, so the outcome depends on the second comparison.
                    result = Logical(ref DynamicCallSites.BinaryOperationSiteB, ExpressionType.Or, result,
                        CallMatch(ref DynamicCallSites.ConstructSiteB,
                            GetMember(ref DynamicCallSites.UnaryOperationSiteR, 198674, c),
                            AppendEmpty(ref DynamicCallSites.NamedMemberSiteE, GetMember(ref DynamicCallSites.UnaryOperationSiteS, 234492, rec))));
                }
                // The numeric alternative runs only when neither member comparison succeeded.
                if (!Test(ref DynamicCallSites.TruthTestSiteH, ExpressionType.IsTrue, result))
                {
                    // Both sides are stringified and then passed to a static member on decimal, so
                    // a value such as 12.50 can equal 12.5. If a string cannot be converted, that
                    // member's failure ends the evaluation.
                    object valueMatch = CallMatch(ref DynamicCallSites.ConstructSiteC,
                        Parse(ref DynamicCallSites.ConvertToTypeSiteD, typeof(decimal),
                            AppendEmpty(ref DynamicCallSites.NamedMemberSiteF, GetMember(ref DynamicCallSites.UnaryOperationSiteT, 195774, c))),
                        Parse(ref DynamicCallSites.ConvertToTypeSiteE, typeof(decimal),
                            AppendEmpty(ref DynamicCallSites.NamedMemberSiteG, GetMember(ref DynamicCallSites.UnaryOperationSiteU, 270252, rec))));
                    // This reproduces the short-circuit of &&. When the decimal comparison is
                    // false, the int comparison is skipped and valueMatch stays false.
                    if (!Test(ref DynamicCallSites.TruthTestSiteG, ExpressionType.IsFalse, valueMatch))
                    {
                        // The int comparison must also succeed. For example, if the decimal match
                        // is true and the int match is false, valueMatch becomes false.
                        valueMatch = Logical(ref DynamicCallSites.BinaryOperationSiteC, ExpressionType.And, valueMatch,
                            CallMatch(ref DynamicCallSites.ConstructSiteD,
                                Parse(ref DynamicCallSites.ConvertToTypeSiteF, typeof(int),
                                    AppendEmpty(ref DynamicCallSites.NamedMemberSiteH, GetMember(ref DynamicCallSites.UnaryOperationSiteV, 195764, c))),
                                Parse(ref DynamicCallSites.ConvertToTypeSiteG, typeof(int),
                                    AppendEmpty(ref DynamicCallSites.NamedMemberSiteI, GetMember(ref DynamicCallSites.UnaryOperationSiteW, 270242, rec)))));
                    }
                    // Folds the numeric outcome into the result. If the first two tests failed and
                    // valueMatch is false, the final result is false.
                    result = Logical(ref DynamicCallSites.BinaryOperationSiteD, ExpressionType.Or, result, valueMatch);
                }
                // Converts the dynamic result to bool at runtime. A result with no conversion to
                // bool throws a RuntimeBinderException.
                return ToBoolean(ref DynamicCallSites.TruthTestSiteI, result);
            }

            /// <summary>
            /// Reads the member whose name StringTable supplies for nameKey. The site is bound
            /// against the runtime type of target.
            /// </summary>
            private static object GetMember(ref CallSite<Func<CallSite, object, object>> site, int nameKey, object target)
            {
                // The site is created only on its first use. Later calls reuse its cached binding
                // rules.
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(GzOrgListViewModel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                return site.Target(site, target);
            }

            /// <summary>
            /// Appends the constant "" with dynamic +, so any value is turned into its string form
            /// before it is compared or converted.
            /// </summary>
            private static object AppendEmpty(ref CallSite<Func<CallSite, object, string, object>> site, object value)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, string, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(GzOrgListViewModel),
                        new[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                        }));
                }
                return site.Target(site, value, "");
            }

            /// <summary>
            /// Invokes, as a static call on GzOrgListViewModel, the member named by entry 212564,
            /// passing the two operands. Overload resolution happens at runtime.
            /// </summary>
            private static object CallMatch(ref CallSite<Func<CallSite, Type, object, object, object>> site, object first, object second)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgListViewModel),
                        new[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                // The typeof argument is marked IsStaticType, so the binder treats it as the class
                // itself and not as a Type instance.
                return site.Target(site, typeof(GzOrgListViewModel), first, second);
            }

            /// <summary>
            /// Calls the member named by entry 199298 as a static member of the given type. Because
            /// each call site is fixed to a single type, Evaluate uses separate sites for decimal
            /// and int.
            /// </summary>
            private static object Parse(ref CallSite<Func<CallSite, Type, object, object>> site, Type type, object value)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199298), null, typeof(GzOrgListViewModel),
                        new[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                return site.Target(site, type, value);
            }

            /// <summary>
            /// operation is used only when the site is created, so each site must always be called
            /// with the same operation.
            /// </summary>
            private static bool Test(ref CallSite<Func<CallSite, object, bool>> site, ExpressionType operation, object value)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, operation, typeof(GzOrgListViewModel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                return site.Target(site, value);
            }

            /// <summary>
            /// The BinaryOperationLogical flag makes the binder treat And/Or as the second half of
            /// &amp;&amp;/||, which Evaluate has already guarded with its IsTrue/IsFalse tests.
            /// </summary>
            private static object Logical(ref CallSite<Func<CallSite, object, object, object>> site, ExpressionType operation, object left, object right)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, operation, typeof(GzOrgListViewModel),
                        new[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                return site.Target(site, left, right);
            }

            /// <summary>
            /// Unlike Test, this site performs a conversion and not a truth operator, so a value
            /// that is not a bool is converted or rejected.
            /// </summary>
            private static bool ToBoolean(ref CallSite<Func<CallSite, object, bool>> site, object value)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzOrgListViewModel)));
                }
                return site.Target(site, value);
            }
        }
    }
}
