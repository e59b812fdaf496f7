/*
 * Turns a value held in a dynamically typed object into a decimal amount. It reads a member by
 * name, passes that value to a static NumberUtil method, then casts the result to decimal. All
 * three steps run through C# runtime binder call sites, which are created on first use and kept in
 * static fields shared by every instance. Member and method names come from StringTable lookups by
 * integer key. Each numbered ConvertObjectToDecimal method fixes one member key. Each KeepDecimal
 * method hands back the decimal it is given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel : ModalViewModel
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Resolved through StringTable to the name of the static NumberUtil method that every
            /// conversion invokes.
            /// </summary>
            private const int NumberUtilMethodKey = 195506;

            /// <summary>
            /// Guards creation of the three call-site fields and every read or write of
            /// MemberSites, since Dictionary is not synchronized.
            /// </summary>
            private static readonly object SiteLock = new object();
            /// <summary>
            /// Holds one member-read call site per member key, so a key that is requested
            /// repeatedly is bound once.
            /// </summary>
            private static readonly Dictionary<int, CallSite<Func<CallSite, object, object>>> MemberSites = new Dictionary<int, CallSite<Func<CallSite, object, object>>>();
            /// <summary>
            /// The first argument is flagged as a static type, so the call binds to a static method
            /// on the Type passed in rather than on an instance.
            /// </summary>
            private static CallSite<Func<CallSite, Type, object, object>> numberUtilSite;
            /// <summary>
            /// Performs an explicit conversion, the dynamic counterpart of a (decimal) cast.
            /// </summary>
            private static CallSite<Func<CallSite, object, decimal>> decimalSite;

            /// <summary>
            /// 读取动态对象的字段，经 NumberUtil 处理后转为金额
            /// </summary>
            private static decimal ApplyNumberUtil(object d, int memberKey)
            {
                CallSite<Func<CallSite, object, object>> memberSite;
                // Creation happens under the lock so two threads cannot both build a site or both
                // Add the same key, which would make Dictionary.Add throw.
                lock (SiteLock)
                {
                    if (decimalSite == null)
                    {
                        decimalSite = CallSite<Func<CallSite, object, decimal>>.Create(
                            Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(YiBaoSettlementViewModel)));
                    }
                    if (numberUtilSite == null)
                    {
                        numberUtilSite = CallSite<Func<CallSite, Type, object, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(NumberUtilMethodKey), null, typeof(YiBaoSettlementViewModel),
                                new[]
                                {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                    }
                    // A key seen before reuses its stored site; only its first request builds and
                    // stores one.
                    if (!MemberSites.TryGetValue(memberKey, out memberSite))
                    {
                        memberSite = CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(memberKey), typeof(YiBaoSettlementViewModel),
                                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                        MemberSites.Add(memberKey, memberSite);
                    }
                }
                // Sites are invoked after the lock is released, so only setup is serialized and
                // not the conversions themselves.
                object member = memberSite.Target(memberSite, d);
                // The NumberUtil overload is chosen from the member value's runtime type. If no
                // overload binds, RuntimeBinderException is thrown here.
                object result = numberUtilSite.Target(numberUtilSite, typeof(NumberUtil), member);
                // A result that has no explicit conversion to decimal throws at run time instead
                // of yielding a default.
                return decimalSite.Target(decimalSite, result);
            }

            /// <summary>
            /// NoInlining keeps each numbered helper a separate call rather than folding it into
            /// its caller.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertObjectToDecimal1(object d)
            {
                // Uses the same key as ConvertObjectToDecimal6, so both share one cached member
                // site.
                return ApplyNumberUtil(d, 297964);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepDecimal1(decimal d)
            {
                // Returns the argument unchanged; no binding or conversion takes place.
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertObjectToDecimal2(object d)
            {
                // Shares its key with ConvertObjectToDecimal7.
                return ApplyNumberUtil(d, 297722);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepDecimal2(decimal d)
            {
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertObjectToDecimal3(object d)
            {
                return ApplyNumberUtil(d, 297888);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepDecimal3(decimal d)
            {
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertObjectToDecimal4(object d)
            {
                return ApplyNumberUtil(d, 297928);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepDecimal4(decimal d)
            {
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertObjectToDecimal5(object d)
            {
                // This is the only method that uses this key.
                return ApplyNumberUtil(d, 308098);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepDecimal5(decimal d)
            {
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertObjectToDecimal6(object d)
            {
                return ApplyNumberUtil(d, 297964);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepDecimal6(decimal d)
            {
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertObjectToDecimal7(object d)
            {
                return ApplyNumberUtil(d, 297722);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepDecimal7(decimal d)
            {
                return d;
            }
        }
    }
}
