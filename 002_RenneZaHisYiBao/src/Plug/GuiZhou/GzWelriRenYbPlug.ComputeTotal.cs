/*
 * Reads named numeric members off an arbitrary object through C# runtime-binder call sites,
 * normalises each value through a static method on NumberUtil, and returns the result as a
 * decimal. Member names and the NumberUtil method name are resolved at run time from StringTable
 * by integer id. ReadNumber is the shared path: get the member, then pass it through NumberUtil.
 * ComputeTotal adds five such values with dynamic addition before the final conversion. All call
 * sites are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// Id resolved through StringTable to the name of the static NumberUtil method applied
            /// to every value read.
            /// </summary>
            private const int NumberMethodNameId = 195506;

            private static readonly object siteLock = new object();
            /// <summary>
            /// One GetMember call site per member-name id, so each distinct member is bound once
            /// and then reused; access goes through siteLock.
            /// </summary>
            private static readonly Dictionary<int, CallSite<Func<CallSite, object, object>>> memberSites =
                new Dictionary<int, CallSite<Func<CallSite, object, object>>>();
            /// <summary>
            /// These three sites are created on first use and never replaced.
            /// </summary>
            private static CallSite<Func<CallSite, Type, object, object>> numberSite;
            private static CallSite<Func<CallSite, object, object, object>> addSite;
            private static CallSite<Func<CallSite, object, decimal>> decimalSite;

            internal decimal ToAmount(object d)
            {
                // One member, normalised by NumberUtil, then explicitly converted to decimal.
                return ToDecimal(ReadNumber(d, 206700));
            }

            internal decimal KeepAmount(decimal d)
            {
                // Returns its argument unchanged, as do KeepTotal and KeepFee.
                return d;
            }

            internal decimal ComputeTotal(object d)
            {
                // Sums five members left to right. The + is chosen from the runtime types of the
                // normalised values; for example, decimals 10, 2.5, 0, 1 and 0.5 give 14.
                object total = Add(ReadNumber(d, 206720), ReadNumber(d, 284282));
                total = Add(total, ReadNumber(d, 206778));
                total = Add(total, ReadNumber(d, 284298));
                total = Add(total, ReadNumber(d, 284350));
                // Throws a RuntimeBinderException if the summed object has no explicit conversion
                // to decimal.
                return ToDecimal(total);
            }

            internal decimal KeepTotal(decimal d)
            {
                return d;
            }

            internal decimal ReadFee(object d)
            {
                return ToDecimal(ReadNumber(d, 206838));
            }

            internal decimal KeepFee(decimal d)
            {
                return d;
            }

            private static object ReadNumber(object target, int memberNameId)
            {
                CallSite<Func<CallSite, object, object>> memberSite = GetMemberSite(memberNameId);
                // Fetches the member by name from whatever runtime type target has.
                object value = memberSite.Target(memberSite, target);
                CallSite<Func<CallSite, Type, object, object>> invokeSite = GetNumberSite();
                // The UseCompileTimeType and IsStaticType flags on the first argument make the
                // binder treat the Type as the receiver of a static call.
                return invokeSite.Target(invokeSite, typeof(NumberUtil), value);
            }

            private static object Add(object left, object right)
            {
                if (addSite == null)
                {
                    addSite = CallSite<Func<CallSite, object, object, object>>.Create(
                        Binder.BinaryOperation(CSharpBinderFlags.None, System.Linq.Expressions.ExpressionType.Add, typeof(GzWelriRenYbPlug),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                return addSite.Target(addSite, left, right);
            }

            private static decimal ToDecimal(object value)
            {
                if (decimalSite == null)
                {
                    decimalSite = CallSite<Func<CallSite, object, decimal>>.Create(
                        Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(GzWelriRenYbPlug)));
                }
                return decimalSite.Target(decimalSite, value);
            }

            private static CallSite<Func<CallSite, Type, object, object>> GetNumberSite()
            {
                if (numberSite == null)
                {
                    numberSite = CallSite<Func<CallSite, Type, object, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(NumberMethodNameId), null, typeof(GzWelriRenYbPlug),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                return numberSite;
            }

            private static CallSite<Func<CallSite, object, object>> GetMemberSite(int memberNameId)
            {
                // Dictionary is not safe for concurrent writes, so lookup and insert happen under
                // the same lock.
                lock (siteLock)
                {
                    CallSite<Func<CallSite, object, object>> site;
                    if (!memberSites.TryGetValue(memberNameId, out site))
                    {
                        site = CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(memberNameId), typeof(GzWelriRenYbPlug),
                                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                        // Adding only after a failed TryGetValue, inside the lock, keeps the key
                        // from being added twice.
                        memberSites.Add(memberNameId, site);
                    }
                    return site;
                }
            }
        }
    }
}
