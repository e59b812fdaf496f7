/*
 * Decides whether a record passed in as a dynamic object is valid using runtime-bound C# dynamic
 * operations, alongside fixed dialog title and size values for the modal. IsValueValid reads a
 * member of the record and compares it through a static string method with a fixed lookup string.
 * Only if that comparison is not false does it read two more members, take a slice from each using
 * constants 0 and 4, and compare those slices the same way. The two results are joined with a
 * logical And and converted to bool. Each binding is built once into a CallSiteCache2 field and
 * reused on later calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.Api.V2;
using Renneza.Service.Client;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        #region 附加属性

        /// <summary>
        /// Declared with new, so it hides the base Title; code that reaches this object through a
        /// ModalViewModel reference still sees the base member.
        /// </summary>
        public new string Title
        {
            get
            {
                return "医保对账";
            }
        }

        /// <summary>
        /// The width and height are returned as strings, not numbers, and never change.
        /// </summary>
        public string ModalWidth
        {
            get
            {
                return "800";
            }
        }

        public string ModalHeight
        {
            get
            {
                return "600";
            }
        }
        #endregion

        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// Builds argument info with no name, so each dynamic argument is passed by position.
            /// </summary>
            private static CSharpArgumentInfo Arg(CSharpArgumentInfoFlags flags)
            {
                return CSharpArgumentInfo.Create(flags, null);
            }

            /// <summary>
            /// Every member read and method call here is bound at run time, so a record lacking a
            /// looked-up member or method fails at run time, not at compile time.
            /// </summary>
            internal bool IsValueValid(object t)
            {
                // The context type sets the accessibility scope the binder uses when resolving
                // members on the record.
                Type context = typeof(YiBaoDuiZhangGZFgm2VM);
                Type stringType = typeof(string);

                // Each site is created the first time its field is null and reused afterwards; the
                // same pattern repeats for every site below.
                if (CallSiteCache2.ConvertSite9 == null)
                {
                    CallSiteCache2.ConvertSite9 = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(298460), context,
                            new[] { Arg(CSharpArgumentInfoFlags.None) }));
                }
                object firstValue = CallSiteCache2.ConvertSite9.Target(CallSiteCache2.ConvertSite9, t);

                // The IsStaticType flag on the first argument makes the binder call a static
                // method on the passed Type, here System.String, rather than a method on an
                // instance.
                if (CallSiteCache2.StaticNamedSite10 == null)
                {
                    CallSiteCache2.StaticNamedSite10 = CallSite<Func<CallSite, Type, object, string, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, context,
                            new[]
                            {
                                Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType),
                                Arg(CSharpArgumentInfoFlags.None),
                                Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)
                            }));
                }
                // The third argument is marked as a compile-time constant, so the binder treats
                // the looked-up string as a fixed literal.
                object matched = CallSiteCache2.StaticNamedSite10.Target(CallSiteCache2.StaticNamedSite10, stringType, firstValue, StringTable.StringLookup.Lookup(125652));

                // An IsFalse test followed by a logical And reproduces C# dynamic &&
                // short-circuiting, so the second comparison runs only when it is needed.
                if (CallSiteCache2.BoolSite17 == null)
                {
                    CallSiteCache2.BoolSite17 = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, context,
                            new[] { Arg(CSharpArgumentInfoFlags.None) }));
                }

                object result;
                // If the first comparison is false, that value becomes the result and the two
                // further member reads below are skipped. For example, when matched is false, none
                // of the sites from ConvertSite11 through BinarySite16 run, and the method returns
                // false.
                if (CallSiteCache2.BoolSite17.Target(CallSiteCache2.BoolSite17, matched))
                {
                    result = matched;
                }
                else
                {
                    if (CallSiteCache2.ConvertSite11 == null)
                    {
                        CallSiteCache2.ConvertSite11 = CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(308210), context,
                                new[] { Arg(CSharpArgumentInfoFlags.None) }));
                    }
                    object leftValue = CallSiteCache2.ConvertSite11.Target(CallSiteCache2.ConvertSite11, t);

                    if (CallSiteCache2.IntPairSite12 == null)
                    {
                        CallSiteCache2.IntPairSite12 = CallSite<Func<CallSite, object, int, int, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(404208), null, context,
                                new[]
                                {
                                    Arg(CSharpArgumentInfoFlags.None),
                                    Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant),
                                    Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)
                                }));
                    }
                    // The same looked-up method is called with the constants 0 and 4 on both
                    // values, so both operands are sliced the same way before they are compared.
                    object leftPrefix = CallSiteCache2.IntPairSite12.Target(CallSiteCache2.IntPairSite12, leftValue, 0, 4);

                    if (CallSiteCache2.ConvertSite13 == null)
                    {
                        CallSiteCache2.ConvertSite13 = CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(298018), context,
                                new[] { Arg(CSharpArgumentInfoFlags.None) }));
                    }
                    object rightValue = CallSiteCache2.ConvertSite13.Target(CallSiteCache2.ConvertSite13, t);

                    if (CallSiteCache2.IntPairSite14 == null)
                    {
                        CallSiteCache2.IntPairSite14 = CallSite<Func<CallSite, object, int, int, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(404208), null, context,
                                new[]
                                {
                                    Arg(CSharpArgumentInfoFlags.None),
                                    Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant),
                                    Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)
                                }));
                    }
                    // IntPairSite14 has the same binding as IntPairSite12 but keeps its own cache
                    // field, so each call site keeps its own cached rules.
                    object rightPrefix = CallSiteCache2.IntPairSite14.Target(CallSiteCache2.IntPairSite14, rightValue, 0, 4);

                    if (CallSiteCache2.StaticBinarySite15 == null)
                    {
                        CallSiteCache2.StaticBinarySite15 = CallSite<Func<CallSite, Type, object, object, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, context,
                                new[]
                                {
                                    Arg(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType),
                                    Arg(CSharpArgumentInfoFlags.None),
                                    Arg(CSharpArgumentInfoFlags.None)
                                }));
                    }
                    // Compares the two slices with the same static string method as the first
                    // check, but both operands are now dynamic rather than one being a constant.
                    object prefixMatched = CallSiteCache2.StaticBinarySite15.Target(CallSiteCache2.StaticBinarySite15, stringType, leftPrefix, rightPrefix);

                    if (CallSiteCache2.BinarySite16 == null)
                    {
                        // BinaryOperationLogical marks this as the second half of a dynamic &&,
                        // joining the first match with the slice comparison.
                        CallSiteCache2.BinarySite16 = CallSite<Func<CallSite, object, object, object>>.Create(
                            Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, context,
                                new[] { Arg(CSharpArgumentInfoFlags.None), Arg(CSharpArgumentInfoFlags.None) }));
                    }
                    result = CallSiteCache2.BinarySite16.Target(CallSiteCache2.BinarySite16, matched, prefixMatched);
                }

                // A plain Convert to bool is needed because the And result is still typed as
                // object; a result that cannot convert to bool throws here.
                if (CallSiteCache2.BoolSite18 == null)
                {
                    CallSiteCache2.BoolSite18 = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.Convert(CSharpBinderFlags.None, typeof(bool), context));
                }
                return CallSiteCache2.BoolSite18.Target(CallSiteCache2.BoolSite18, result);
            }
        }
    }
}
