namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    using Microsoft.CSharp.RuntimeBinder;
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using RenneZa.Common.Cache;
    using RenneZa.Common.Util;
    using RenneZa.His.Common;
    using RenneZa.His.Models;
    using RenneZa.His.YiBao.Interface;

    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Turns cost fields of a dynamic record into decimal amounts. Every member read,
        /// NumberUtil call, subtraction and conversion is bound at run time through call sites
        /// cached in PlugCallSites.
        /// </summary>
        private sealed partial class AmountCalculator
        {
#if false // repeat: NumberUtilMethodKey is built from GzWelriRenYbPlug.ConvertAndAddTotal.cs
            private const int NumberUtilMethodKey = 195506;
#endif

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ConvertFieldToDecimal(object d)
            {
                CallSite<Func<CallSite, object, decimal>> toDecimal = EnsureDecimalConversion(ref PlugCallSites.PlugSite19);
                // Reads the same member key as the minuend in ComputeNetAmount.
                object value = InvokeNumberUtil(ref PlugCallSites.PlugSite18, ref PlugCallSites.PlugSite17, 206700, d);
                return toDecimal.Target(toDecimal, value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal PassThroughDecimal(decimal d)
            {
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ComputeNetAmount(object d)
            {
                CallSite<Func<CallSite, object, decimal>> toDecimal = EnsureDecimalConversion(ref PlugCallSites.PlugSite28);
                CallSite<Func<CallSite, object, object, object>> outerSubtract = EnsureSubtraction(ref PlugCallSites.PlugSite27);
                CallSite<Func<CallSite, object, object, object>> innerSubtract = EnsureSubtraction(ref PlugCallSites.PlugSite24);
                // Computed as (first - second) - third, left to right, on whatever NumberUtil
                // returns. Only the final result is made decimal; for example, 100 - 30 - 20 gives
                // 50.
                object first = InvokeNumberUtil(ref PlugCallSites.PlugSite21, ref PlugCallSites.PlugSite20, 206700, d);
                object second = InvokeNumberUtil(ref PlugCallSites.PlugSite23, ref PlugCallSites.PlugSite22, 206806, d);
                object difference = innerSubtract.Target(innerSubtract, first, second);
                object third = InvokeNumberUtil(ref PlugCallSites.PlugSite26, ref PlugCallSites.PlugSite25, 206838, d);
                return toDecimal.Target(toDecimal, outerSubtract.Target(outerSubtract, difference, third));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal PassThroughAmount2(decimal d)
            {
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ReadNumberAmount(object d)
            {
                CallSite<Func<CallSite, object, decimal>> toDecimal = EnsureDecimalConversion(ref PlugCallSites.PlugSite31);
                // Reads the same member key as the second operand in ComputeNetAmount.
                object value = InvokeNumberUtil(ref PlugCallSites.PlugSite30, ref PlugCallSites.PlugSite29, 206806, d);
                return toDecimal.Target(toDecimal, value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal PassThroughTotal(decimal d)
            {
                return d;
            }

            private static CallSite<Func<CallSite, object, decimal>> EnsureDecimalConversion(ref CallSite<Func<CallSite, object, decimal>> site)
            {
                if (site == null)
                {
                    // An explicit conversion, so a non-decimal numeric result from NumberUtil is
                    // still accepted. A value with no conversion to decimal fails here at run
                    // time.
                    site = CallSite<Func<CallSite, object, decimal>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(GzWelriRenYbPlug)));
                }
                return site;
            }

            private static CallSite<Func<CallSite, object, object, object>> EnsureSubtraction(ref CallSite<Func<CallSite, object, object, object>> site)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Subtract, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                return site;
            }

            /// <summary>
            /// A GetMember site keeps the member name it was created with. Each memberSite field
            /// must therefore always be passed with the same memberKey, as every caller here does.
            /// </summary>
            private static object InvokeNumberUtil(ref CallSite<Func<CallSite, Type, object, object>> invokeSite, ref CallSite<Func<CallSite, object, object>> memberSite, int memberKey, object d)
            {
                if (invokeSite == null)
                {
                    // The first argument is marked as a static type, so the call binds to a static
                    // method on NumberUtil rather than on a value.
                    invokeSite = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(NumberUtilMethodKey), null, typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                CallSite<Func<CallSite, Type, object, object>> invoke = invokeSite;
                if (memberSite == null)
                {
                    memberSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(memberKey), typeof(GzWelriRenYbPlug), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                CallSite<Func<CallSite, object, object>> member = memberSite;
                return invoke.Target(invoke, typeof(NumberUtil), member.Target(member, d));
            }
        }
    }
}
