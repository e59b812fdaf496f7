/*
 * Converts a dynamically typed amount to decimal through three runtime-bound steps: it reads a
 * member of the incoming object, passes that value to a static method on NumberUtil, and
 * explicitly converts the result to decimal. Each binding is built on first use and kept in static
 * fields of CallSiteCache6, so every AmountCalculator instance reuses the same sites. Passthrough
 * returns its decimal argument unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州银海
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class AmountCalculator {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ToDecimal2(object d) {
                // This is an explicit-conversion site, so a boxed double or int result is narrowed
                // to decimal as a C# cast would.
                if (GzWelriRenYbPlug.CallSiteCache6.DynamicToDecimal03 == null) {
                    GzWelriRenYbPlug.CallSiteCache6.DynamicToDecimal03 =
                        CallSite<Func<CallSite, object, decimal>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(GzWelriRenYbPlug)));
                }
                CallSite<Func<CallSite, object, decimal>> toDecimalSite =
                    GzWelriRenYbPlug.CallSiteCache6.DynamicToDecimal03;

                // The first argument is flagged as a static type, so the call binds to a static
                // method on the Type passed in (NumberUtil) instead of an instance.
                if (GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert10 == null) {
                    GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert10 =
                        CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                CallSite<Func<CallSite, Type, object, object>> numberUtilSite =
                    GzWelriRenYbPlug.CallSiteCache6.DynamicTypeConvert10;

                if (GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject11 == null) {
                    GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject11 =
                        CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(297722), typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                CallSite<Func<CallSite, object, object>> memberSite =
                    GzWelriRenYbPlug.CallSiteCache6.DynamicUnaryObject11;

                // The order matters: the member read feeds the NumberUtil call, whose object
                // result is then cast.
                object memberValue = memberSite.Target(memberSite, d);
                object converted = numberUtilSite.Target(numberUtilSite, typeof(NumberUtil), memberValue);
                return toDecimalSite.Target(toDecimalSite, converted);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal Passthrough(decimal d) {
                return d;
            }
        }
    }
}
