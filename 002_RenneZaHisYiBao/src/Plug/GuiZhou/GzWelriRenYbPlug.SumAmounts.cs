/*
 * Adds up seven amount members of an object read through dynamic binding and returns the total as
 * a decimal. SumAmounts reads each member in key order, converts it with ToNumber and combines the
 * results by dynamic addition. Both helpers build their call sites on first use and keep them in
 * static fields shared by all instances.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 费用计算
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// 参与合计的金额成员
            /// </summary>
            private static readonly int[] AmountMemberKeys = { 297888, 297928, 297964, 308098, 308126, 308154, 308182 };

            /// <summary>
            /// Holds one cached getter site for each entry of AmountMemberKeys, at the same index;
            /// a slot stays null until that member is first read.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object>>[] AmountGetSites = new CallSite<Func<CallSite, object, object>>[AmountMemberKeys.Length];

            /// <summary>
            /// Cached site for the static NumberUtil call, built the first time ToNumber runs.
            /// </summary>
            private static CallSite<Func<CallSite, Type, object, object>> _numberSite;

            /// <summary>
            /// 计算费用合计
            /// </summary>
            /// <param name="d"></param>
            internal decimal SumAmounts(object d)
            {
                dynamic total = ToNumber(GetAmount(d, 0));
                // Index 0 seeds the total, so the loop adds indices 1 to 6 and each of the seven
                // members is counted once.
                for (int i = 1; i < AmountMemberKeys.Length; i++)
                {
                    total = total + ToNumber(GetAmount(d, i));
                }
                // A total that cannot convert to decimal throws here at run time.
                return (decimal)total;
            }

            internal decimal PassThrough3(decimal d)
            {
                return d;
            }

            private static object GetAmount(object d, int index)
            {
                // The member name is looked up only while the site is built, so later reads reuse
                // the bound getter.
                if (AmountGetSites[index] == null)
                {
                    AmountGetSites[index] = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(AmountMemberKeys[index]), typeof(GzWelriRenYbPlug),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                var site = AmountGetSites[index];
                return site.Target(site, d);
            }

            private static object ToNumber(object value)
            {
                if (_numberSite == null)
                {
                    _numberSite = CallSite<Func<CallSite, Type, object, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(GzWelriRenYbPlug),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                // The type argument marks NumberUtil as a static type, so the looked-up name binds
                // to a static method taking the value.
                return _numberSite.Target(_numberSite, typeof(NumberUtil), value);
            }
        }
        #endregion
    }
}
