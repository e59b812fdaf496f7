/*
 * Sums amounts read late-bound from any object. Each named member is fetched through a C# runtime
 * binder call site and passed to a static method of NumberUtil, whose name comes from the string
 * table. The results are added with dynamic addition and then explicitly converted to decimal.
 * CalculateTotal chains five such reads in a fixed order, while ReadAmount converts only the
 * second. All binding runs at run time with YiBaoSettlementViewModel as the access context, so a
 * missing member or method shows up as a runtime binder exception rather than a compile error.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel : RenneZa.Common.Fragments.ModalViewModel
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// These names are resolved from the string table once, when the class is initialized,
            /// and are shared by every instance.
            /// </summary>
            private static readonly string ConvertMethod = StringTable.StringLookup.Lookup(195506);
            private static readonly string FirstAmountMember = StringTable.StringLookup.Lookup(297888);
            private static readonly string SecondAmountMember = StringTable.StringLookup.Lookup(297928);
            private static readonly string ThirdAmountMember = StringTable.StringLookup.Lookup(297964);
            private static readonly string FourthAmountMember = StringTable.StringLookup.Lookup(308182);
            private static readonly string FifthAmountMember = StringTable.StringLookup.Lookup(308098);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal CalculateTotal(object d)
            {
                // The first converted value seeds the running total, and each later one is added
                // to it. The total's type follows dynamic operator rules until ToDecimal converts
                // it at the end.
                object total = CallNumberUtil(ReadMember(d, FirstAmountMember));
                total = AddValues(total, CallNumberUtil(ReadMember(d, SecondAmountMember)));
                total = AddValues(total, CallNumberUtil(ReadMember(d, ThirdAmountMember)));
                total = AddValues(total, CallNumberUtil(ReadMember(d, FourthAmountMember)));
                total = AddValues(total, CallNumberUtil(ReadMember(d, FifthAmountMember)));
                return ToDecimal(total);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepAmount(decimal d)
            {
                return d;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal ReadAmount(object d)
            {
                // Reads only the second member, using the same read, convert and cast path as one
                // term of CalculateTotal.
                return ToDecimal(CallNumberUtil(ReadMember(d, SecondAmountMember)));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal decimal KeepValue(decimal d)
            {
                return d;
            }

            private static object ReadMember(object target, string name)
            {
                // Resolves the member by name on the runtime type of target, with access checked
                // as from YiBaoSettlementViewModel. A new call site is built on each call.
                var site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, name, typeof(YiBaoSettlementViewModel),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            private static object CallNumberUtil(object value)
            {
                // The first argument is flagged as a static type, so the call binds to a static
                // method on the NumberUtil type passed below.
                var site = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, ConvertMethod, null, typeof(YiBaoSettlementViewModel),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, typeof(NumberUtil), value);
            }

            private static object AddValues(object left, object right)
            {
                // The operator is chosen from the runtime types of both operands; two decimals,
                // for example, give a decimal sum.
                var site = CallSite<Func<CallSite, object, object, object>>.Create(
                    Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(YiBaoSettlementViewModel),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, left, right);
            }

            private static decimal ToDecimal(object value)
            {
                // ConvertExplicit permits explicit numeric conversions, such as from double, as
                // well as implicit ones.
                var site = CallSite<Func<CallSite, object, decimal>>.Create(
                    Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(YiBaoSettlementViewModel)));
                return site.Target(site, value);
            }
        }
    }
}
