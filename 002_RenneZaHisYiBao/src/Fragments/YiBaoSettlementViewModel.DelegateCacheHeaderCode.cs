/*
 * Late-bound helpers evaluate members of objects whose types are only known at run time, through
 * the C# runtime binder. Each method builds its call sites once on first use, stores them in
 * static fields shared by every instance, and then runs a fixed chain: read a member, pass it
 * through another late-bound call, and convert the result to a static type. Member and method
 * names come from the string table by numeric id rather than from literals. The first helper feeds
 * two derived values into a static comparison on string; the second turns a member value into a
 * decimal through NumberUtil.
 */
using System;
using System.Linq.Expressions;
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
            /// Sites for the header comparison; each is null until its first use and is then reused
            /// for the life of the process.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> headerFirstCodeSite;
            private static CallSite<Func<CallSite, object, object>> headerSecondCodeSite;
            private static CallSite<Func<CallSite, object, int, int, object>> headerFirstPrefixSite;
            private static CallSite<Func<CallSite, object, int, int, object>> headerSecondPrefixSite;
            private static CallSite<Func<CallSite, Type, object, object, object>> headerCompareSite;
            private static CallSite<Func<CallSite, object, object>> headerNotSite;
            private static CallSite<Func<CallSite, object, bool>> headerToBoolSite;

            /// <summary>
            /// Sites for the amount conversion, created and cached the same way as the header
            /// sites.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> amountValueSite;
            private static CallSite<Func<CallSite, Type, object, object>> amountConvertSite;
            private static CallSite<Func<CallSite, object, decimal>> amountToDecimalSite;

            /// <summary>
            /// 比较两个编码前四位
            /// </summary>
            internal bool MatchesHeaderCode(object t)
            {
                // Each site is created only when its field is still null, so later calls skip
                // binder setup and reuse the site's cached dispatch rules.
                if (headerFirstCodeSite == null)
                {
                    headerFirstCodeSite = CallSite<Func<CallSite, object, object>>.Create(GetMemberBinder(308210));
                }
                if (headerFirstPrefixSite == null)
                {
                    headerFirstPrefixSite = CallSite<Func<CallSite, object, int, int, object>>.Create(PrefixBinder());
                }
                if (headerSecondCodeSite == null)
                {
                    headerSecondCodeSite = CallSite<Func<CallSite, object, object>>.Create(GetMemberBinder(298018));
                }
                if (headerSecondPrefixSite == null)
                {
                    headerSecondPrefixSite = CallSite<Func<CallSite, object, int, int, object>>.Create(PrefixBinder());
                }
                if (headerCompareSite == null)
                {
                    // The first argument is flagged as a static type, so the runtime binder calls
                    // a static method on the type passed in (string) rather than a method on an
                    // instance.
                    headerCompareSite = CallSite<Func<CallSite, Type, object, object, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(YiBaoSettlementViewModel),
                            new[] { Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType), Arg(CSharpArgumentInfoFlags.None), Arg(CSharpArgumentInfoFlags.None) }));
                }
                if (headerNotSite == null)
                {
                    // The comparison result stays dynamic, so the logical negation is bound at run
                    // time before the result becomes a bool.
                    headerNotSite = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.Not, typeof(YiBaoSettlementViewModel),
                            new[] { Arg(CSharpArgumentInfoFlags.None) }));
                }
                if (headerToBoolSite == null)
                {
                    headerToBoolSite = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiBaoSettlementViewModel)));
                }

                // The member read runs first and its result is the receiver of the call that takes
                // the constant arguments 0 and 4. If t or the member value is null, the runtime
                // binder throws instead of returning false.
                object firstPrefix = headerFirstPrefixSite.Target(headerFirstPrefixSite, headerFirstCodeSite.Target(headerFirstCodeSite, t), 0, 4);
                object secondPrefix = headerSecondPrefixSite.Target(headerSecondPrefixSite, headerSecondCodeSite.Target(headerSecondCodeSite, t), 0, 4);
                // Both derived values are passed in order to the static string method looked up by
                // id.
                object compared = headerCompareSite.Target(headerCompareSite, typeof(string), firstPrefix, secondPrefix);
                // The value returned is the negation of the comparison result, converted to bool;
                // a result that cannot be negated or converted raises a binder exception here.
                return headerToBoolSite.Target(headerToBoolSite, headerNotSite.Target(headerNotSite, compared));
            }

            /// <summary>
            /// 金额转换为decimal
            /// </summary>
            internal decimal ToDecimalAmount(object d)
            {
                if (amountValueSite == null)
                {
                    amountValueSite = CallSite<Func<CallSite, object, object>>.Create(GetMemberBinder(297774));
                }
                if (amountConvertSite == null)
                {
                    // The receiver is the NumberUtil type itself, so the call binds to one of its
                    // static methods and takes a single dynamic argument.
                    amountConvertSite = CallSite<Func<CallSite, Type, object, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(YiBaoSettlementViewModel),
                            new[] { Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType), Arg(CSharpArgumentInfoFlags.None) }));
                }
                if (amountToDecimalSite == null)
                {
                    // The explicit conversion flag lets the final step accept results that need a
                    // cast, such as other numeric types, and not only implicit conversions to
                    // decimal.
                    amountToDecimalSite = CallSite<Func<CallSite, object, decimal>>.Create(
                        Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(YiBaoSettlementViewModel)));
                }

                // The member is read from d first, and that value is the only input to the
                // NumberUtil call.
                object amount = amountValueSite.Target(amountValueSite, d);
                object converted = amountConvertSite.Target(amountConvertSite, typeof(NumberUtil), amount);
                return amountToDecimalSite.Target(amountToDecimalSite, converted);
            }

            /// <summary>
            /// Returns its argument unchanged.
            /// </summary>
            internal decimal ReturnAmount(decimal d)
            {
                return d;
            }

            /// <summary>
            /// Builds argument metadata with no argument name, so every argument of these sites is
            /// positional.
            /// </summary>
            private static CSharpArgumentInfo Arg(CSharpArgumentInfoFlags flags)
            {
                return CSharpArgumentInfo.Create(flags, null);
            }

            /// <summary>
            /// Binds a read of one member, named by the string table entry, on a single dynamic
            /// receiver, with access checked in the context of YiBaoSettlementViewModel.
            /// </summary>
            private static CallSiteBinder GetMemberBinder(int nameId)
            {
                return Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameId), typeof(YiBaoSettlementViewModel),
                    new[] { Arg(CSharpArgumentInfoFlags.None) });
            }

            /// <summary>
            /// Both header sites use a binder from here: a dynamic receiver plus two arguments
            /// whose compile-time type, int, and constant status are kept during binding.
            /// </summary>
            private static CallSiteBinder PrefixBinder()
            {
                return Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(404208), null, typeof(YiBaoSettlementViewModel),
                    new[]
                    {
                        Arg(CSharpArgumentInfoFlags.None),
                        Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant),
                        Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)
                    });
            }
        }
    }
}
