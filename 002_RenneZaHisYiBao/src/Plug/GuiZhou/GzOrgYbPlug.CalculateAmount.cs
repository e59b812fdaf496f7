/*
 * Reads amount members from a detail object by late-bound member access and converts each through
 * a NumberUtil method chosen by name, using dynamic call sites kept in two static caches.
 * CalculateAmount converts one member, while CalculateTotal adds six converted members and casts
 * the sum to decimal. KeepAmount and KeepTotal return their input unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Interface;
using RuntimeBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Holds one member-read call site per member name, shared across all instances, so
            /// binding is set up once per name instead of on every call.
            /// </summary>
            private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> MemberSites =
                new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();

            /// <summary>
            /// Holds the call sites for the static NumberUtil conversion, keyed by method name;
            /// only one key is ever used here.
            /// </summary>
            private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, Type, object, object>>> NumberUtilSites =
                new ConcurrentDictionary<string, CallSite<Func<CallSite, Type, object, object>>>();

            /// <summary>
            /// 取单项金额
            /// </summary>
            internal decimal CalculateAmount(object detail)
            {
                return (decimal)ToNumber(GetMemberValue(detail, StringTable.StringLookup.Lookup(206700)));
            }

            internal decimal KeepAmount(decimal amount)
            {
                return amount;
            }

            /// <summary>
            /// 合计各项金额
            /// </summary>
            internal decimal CalculateTotal(object detail)
            {
                // The additions run on the dynamic results, so the operator is bound at run time
                // from the returned types, before the single cast to decimal.
                return (decimal)(ToNumber(GetMemberValue(detail, StringTable.StringLookup.Lookup(206720)))
                    + ToNumber(GetMemberValue(detail, StringTable.StringLookup.Lookup(284282)))
                    + ToNumber(GetMemberValue(detail, StringTable.StringLookup.Lookup(206778)))
                    + ToNumber(GetMemberValue(detail, StringTable.StringLookup.Lookup(284298)))
                    + ToNumber(GetMemberValue(detail, StringTable.StringLookup.Lookup(284322)))
                    + ToNumber(GetMemberValue(detail, StringTable.StringLookup.Lookup(284350))));
            }

            internal decimal KeepTotal(decimal total)
            {
                return total;
            }

            private static object GetMemberValue(object target, string name)
            {
                // Under contention GetOrAdd may run the factory more than once but keeps only one
                // site; typeof(GzOrgYbPlug) sets the access context for binding.
                var site = MemberSites.GetOrAdd(name, key => CallSite<Func<CallSite, object, object>>.Create(
                    RuntimeBinder.GetMember(CSharpBinderFlags.None, key, typeof(GzOrgYbPlug),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
                return site.Target(site, target);
            }

            private static dynamic ToNumber(object value)
            {
                var name = StringTable.StringLookup.Lookup(195506);
                var site = NumberUtilSites.GetOrAdd(name, key => CallSite<Func<CallSite, Type, object, object>>.Create(
                    RuntimeBinder.InvokeMember(CSharpBinderFlags.None, key, null, typeof(GzOrgYbPlug),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        })));
                return site.Target(site, typeof(NumberUtil), value);
            }
        }
    }
}
