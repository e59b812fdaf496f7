using System;
using System.CodeDom;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using RenneZa.His.YiBao.Interface;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace
namespace RenneZa.His.YiBao.Plug.GuiZhou {
    public sealed partial class GzWelriRenYbPlug : YBBase {
        [Serializable]
        private sealed partial class AmountCalculator {
            /// <summary>
            /// There is one call site per name key, shared by all instances, so each field's lookup
            /// is bound once and reused across records.
            /// </summary>
            private static readonly ConcurrentDictionary<int, CallSite<Func<CallSite, object, object>>> MemberReadSites =
                new ConcurrentDictionary<int, CallSite<Func<CallSite, object, object>>>();

#if false // repeat: numberSite is built from GzWelriRenYbPlug.ComputeTotal.cs
            private static CallSite<Func<CallSite, Type, object, object>> numberSite;
#endif

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal CalculateAmount(object d) {
                // Each field goes through NumberUtil before the addition, so the fields' raw types
                // don't decide how + binds. A field the record lacks throws
                // RuntimeBinderException.
                dynamic total = ToNumber(ReadMember(d, 297888));
                total = total + ToNumber(ReadMember(d, 297928));
                total = total + ToNumber(ReadMember(d, 297964));
                total = total + ToNumber(ReadMember(d, 308098));
                total = total + ToNumber(ReadMember(d, 308126));
                total = total + ToNumber(ReadMember(d, 308154));
                total = total + ToNumber(ReadMember(d, 308182));
                // This cast is bound at run time against the sum's actual type, and a sum that
                // can't convert to decimal throws here.
                return (decimal)total;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal PassThroughAmount(decimal d) {
                return d;
            }

            private static object ReadMember(object target, int nameKey) {
                CallSite<Func<CallSite, object, object>> site = MemberReadSites.GetOrAdd(nameKey, key =>
                    CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(key), typeof(GzWelriRenYbPlug), new[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    })));
                return site.Target(site, target);
            }

#if false // repeat: ToNumber0 is built from GzWelriRenYbPlug.SumAmounts.cs
            private static object ToNumber(object value) {
                if (numberSite == null) {
                    // The site is built on first use and then reused. The IsStaticType flag on the
                    // first argument makes the call bind to a static member of NumberUtil.
                    numberSite = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(GzWelriRenYbPlug), new[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                return numberSite.Target(numberSite, typeof(NumberUtil), value);
            }
#endif
        }
    }
}
