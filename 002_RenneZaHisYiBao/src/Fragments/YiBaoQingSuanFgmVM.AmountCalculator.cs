/*
 * Sums eight amounts read from an object typed only at run time. For each integer key, StringTable
 * supplies a member name, the member is read by dynamic binding and passed to a NumberUtil static
 * method, and the results are added dynamically.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoQingSuanFgmVM: ModalViewModel
    {
        [Serializable]
        private sealed class AmountCalculator
        {
            /// <summary>
            /// d must expose every looked-up member; a missing one throws RuntimeBinderException.
            /// </summary>
            internal decimal ComputeAmountSum(object d)
            {
                dynamic total = ToAmount(d, 206720);
                total = total + ToAmount(d, 284282);
                total = total + ToAmount(d, 206778);
                total = total + ToAmount(d, 284298);
                total = total + ToAmount(d, 284310);
                total = total + ToAmount(d, 284322);
                total = total + ToAmount(d, 284334);
                total = total + ToAmount(d, 284350);
                // The cast is bound at run time; a sum with no decimal conversion throws here.
                return (decimal)total;
            }

            private static dynamic ToAmount(object d, int fieldKey)
            {
                var getSite = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(fieldKey), typeof(YiBaoQingSuanFgmVM),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                object value = getSite.Target(getSite, d);

                // Flagging the first argument as a static type makes this call a static NumberUtil
                // method, not a method on the Type object.
                var invokeSite = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(YiBaoQingSuanFgmVM),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return invokeSite.Target(invokeSite, typeof(NumberUtil), value);
            }
        }
    }
}
