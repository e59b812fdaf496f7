/*
 * Turns an arbitrary object into a decimal through late-bound calls: one member is read off the
 * object, handed to a static method of NumberUtil, and that method's result is explicitly
 * converted to decimal. The three call sites are built on first use and kept in static fields of
 * CallSiteCache7, so later calls reuse them instead of binding again. PassThrough4 returns its
 * argument unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州银海医保插件
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// Binding happens at run time on the actual type of d, so a missing member, an
            /// unmatched NumberUtil overload or a result that cannot become a decimal shows up as a
            /// RuntimeBinderException, not as a compile error.
            /// </summary>
            internal decimal ConvertToDecimal(object d)
            {
                if (CallSiteCache7.DecimalSite33 == null)
                {
                    CallSiteCache7.DecimalSite33 = CallSite<Func<CallSite, object, decimal>>.Create(
                        Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(GzWelriRenYbPlug)));
                }
                if (CallSiteCache7.ConvertSite32 == null)
                {
                    // Flagging the first argument as a static type makes the call resolve as a
                    // static method on NumberUtil itself, not as a member of a Type instance.
                    CallSiteCache7.ConvertSite32 = CallSite<Func<CallSite, Type, object, object>>.Create(
                        Binder.InvokeMember(
                            CSharpBinderFlags.None,
                            StringTable.StringLookup.Lookup(195506),
                            null,
                            typeof(GzWelriRenYbPlug),
                            new CSharpArgumentInfo[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                if (CallSiteCache7.MemberSite31 == null)
                {
                    CallSiteCache7.MemberSite31 = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(
                            CSharpBinderFlags.None,
                            StringTable.StringLookup.Lookup(297722),
                            typeof(GzWelriRenYbPlug),
                            new CSharpArgumentInfo[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }

                // The three steps must run in this order, because each call's result is the input
                // to the next one.
                object member = CallSiteCache7.MemberSite31.Target(CallSiteCache7.MemberSite31, d);
                object converted = CallSiteCache7.ConvertSite32.Target(CallSiteCache7.ConvertSite32, typeof(NumberUtil), member);
                // ConvertExplicit permits conversions that C# only allows with a cast, so a double
                // result such as 12.5 becomes 12.5m here.
                return CallSiteCache7.DecimalSite33.Target(CallSiteCache7.DecimalSite33, converted);
            }

            internal decimal PassThrough4(decimal d)
            {
                return d;
            }
        }
    }

}
