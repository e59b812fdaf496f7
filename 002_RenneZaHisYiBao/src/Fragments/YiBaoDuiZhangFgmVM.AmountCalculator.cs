/*
 * Adds up amount members of a dynamically typed record and returns the sum as a decimal, using
 * cached C# runtime binder call sites. SumAmounts and ToDecimal read members by name keys resolved
 * through StringTable, pass each value through a static NumberUtil method chosen at run time, add
 * the results with a dynamic addition and convert the final value explicitly to decimal. All call
 * sites are static and shared across instances, and member sites are created lazily per name key.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgmVM : ModalViewModel
    {
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// Holds one getter call site per name key, built on first use and reused afterwards;
            /// under contention GetOrAdd may run the factory more than once, but only one site is
            /// kept.
            /// </summary>
            private static readonly ConcurrentDictionary<int, CallSite<Func<CallSite, object, object>>> MemberSites =
                new ConcurrentDictionary<int, CallSite<Func<CallSite, object, object>>>();

            /// <summary>
            /// Invokes a static method on the type passed as the first argument, which is flagged
            /// as a static type, with the member value as the only argument.
            /// </summary>
            private static readonly CallSite<Func<CallSite, Type, object, object>> NumberSite =
                CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(YiBaoDuiZhangFgmVM),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));

            /// <summary>
            /// The addition is dynamic, so the runtime types returned by the NumberUtil call decide
            /// which + operator runs.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object, object>> AddSite =
                CallSite<Func<CallSite, object, object, object>>.Create(
                    Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(YiBaoDuiZhangFgmVM),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));

            /// <summary>
            /// The conversion is explicit, so a numeric total of another type is cast instead of
            /// needing an implicit conversion.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, decimal>> DecimalSite =
                CallSite<Func<CallSite, object, decimal>>.Create(
                    Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(YiBaoDuiZhangFgmVM)));

            internal decimal SumAmounts(object d)
            {
                // Each of six members is normalized before it is added; if the target lacks one,
                // binding fails at run time.
                object total = Number(Member(d, 206720));
                total = Add(total, Number(Member(d, 284282)));
                total = Add(total, Number(Member(d, 206778)));
                total = Add(total, Number(Member(d, 284298)));
                total = Add(total, Number(Member(d, 284322)));
                total = Add(total, Number(Member(d, 284350)));
                return AsDecimal(total);
            }

            internal decimal ReturnAmount(decimal d)
            {
                return d;
            }

            internal decimal ToDecimal(object d)
            {
                // Reads a single member instead of the six summed above, with the same
                // normalization and conversion.
                return AsDecimal(Number(Member(d, 206806)));
            }

            internal decimal ReturnTotal(decimal d)
            {
                return d;
            }

            private static object Member(object target, int nameKey)
            {
                CallSite<Func<CallSite, object, object>> site = MemberSites.GetOrAdd(nameKey, key =>
                    CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(key), typeof(YiBaoDuiZhangFgmVM),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
                // Target dispatches through the site's rule cache and rebinds when the runtime
                // type of target changes.
                return site.Target(site, target);
            }

            private static object Number(object value)
            {
                // Passing typeof(NumberUtil) as the static-type argument makes the binder look the
                // method up on NumberUtil.
                return NumberSite.Target(NumberSite, typeof(NumberUtil), value);
            }

            private static object Add(object left, object right)
            {
                return AddSite.Target(AddSite, left, right);
            }

            private static decimal AsDecimal(object value)
            {
                return DecimalSite.Target(DecimalSite, value);
            }
        }
    }
}
