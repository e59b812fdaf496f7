/*
 * Decides through C# runtime (dynamic) binding whether an item passes a two-part test, without a
 * compile-time type for the item. EvaluateCondition builds each CallSite on first need and stores
 * it in CallSiteCache, so later calls reuse the bound delegates. The first part passes one member
 * of the item and a constant string to a static method on string. The second part is reached only
 * when the first is not false. That second part compares the results of calling one named method
 * with 0 and 4 on two other members.
 */
using System;
using System.Text;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml.Serialization;
using Microsoft.CSharp.RuntimeBinder;

using Models = RenneZa.His.Models;
using Services = Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System.IO;
using System.Security.Cryptography;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel : ModalViewModel
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// NoInlining stops the JIT from inlining this method into its callers.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool EvaluateCondition(object item)
            {
                // Each site is created once and then reused. Every later call skips the binder
                // setup and goes straight to the cached Target delegate.
                if (CallSiteCache.GetSite9 == null)
                {
                    // Binds a property or field read by name on whatever runtime type item has. A
                    // null item makes the call fail with a RuntimeBinderException rather than
                    // return null.
                    CallSiteCache.GetSite9 = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(298460), typeof(YiBaoSettlementViewModel),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // The IsStaticType flag on the first argument makes the typeof(string) passed at
                // the call a static receiver. The third argument is marked as a compile-time
                // constant string.
                if (CallSiteCache.InvokeSite10 == null)
                {
                    CallSiteCache.InvokeSite10 = CallSite<Func<CallSite, Type, object, string, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(YiBaoSettlementViewModel),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                            }));
                }
                // The IsFalse operator is how C# runs dynamic short-circuit AND. When it reports
                // true, the right-hand operand is never evaluated.
                if (CallSiteCache.TestSite17 == null)
                {
                    CallSiteCache.TestSite17 = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(YiBaoSettlementViewModel),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // Turns the final dynamic result into a real bool. A result with no conversion to
                // bool throws here.
                if (CallSiteCache.TestSite18 == null)
                {
                    CallSiteCache.TestSite18 = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiBaoSettlementViewModel)));
                }

                // The first operand of the AND. It is the static string call on item's first
                // member and the constant string.
                object matchesCode = CallSiteCache.InvokeSite10.Target(CallSiteCache.InvokeSite10, typeof(string),
                    CallSiteCache.GetSite9.Target(CallSiteCache.GetSite9, item),
                    StringTable.StringLookup.Lookup(125652));

                // Starts as the left operand so a false first test is returned unchanged. For
                // example, a false here gives false at the end, and the other two members are
                // never read.
                object result = matchesCode;
                // The right-hand side is built and evaluated only when the left operand is not
                // false. Sites 11 to 16 may therefore stay null when every item fails the first
                // test.
                if (!CallSiteCache.TestSite17.Target(CallSiteCache.TestSite17, matchesCode))
                {
                    // Reads a second member of item; site 13 below reads a third.
                    if (CallSiteCache.GetSite11 == null)
                    {
                        CallSiteCache.GetSite11 = CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(308210), typeof(YiBaoSettlementViewModel),
                                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                    }
                    if (CallSiteCache.GetSite13 == null)
                    {
                        CallSiteCache.GetSite13 = CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(298018), typeof(YiBaoSettlementViewModel),
                                new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                    }
                    // Both this site and site 14 bind the same method name with the constant
                    // arguments 0 and 4. They are separate sites, so each keeps its own cache for
                    // its own receiver type.
                    if (CallSiteCache.IntIntBinarySite12 == null)
                    {
                        CallSiteCache.IntIntBinarySite12 = CallSite<Func<CallSite, object, int, int, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(404208), null, typeof(YiBaoSettlementViewModel),
                                new[]
                                {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                                }));
                    }
                    if (CallSiteCache.IntIntBinarySite14 == null)
                    {
                        CallSiteCache.IntIntBinarySite14 = CallSite<Func<CallSite, object, int, int, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(404208), null, typeof(YiBaoSettlementViewModel),
                                new[]
                                {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                                }));
                    }
                    // Binds the same static string method as site 10, but both value arguments are
                    // dynamic here instead of one being constant.
                    if (CallSiteCache.TypeBinarySite15 == null)
                    {
                        CallSiteCache.TypeBinarySite15 = CallSite<Func<CallSite, Type, object, object, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(YiBaoSettlementViewModel),
                                new[]
                                {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                    }
                    // BinaryOperationLogical with And gives the dynamic combination of the two
                    // operands, the final step of the short-circuit. With operands true and false
                    // the result is false.
                    if (CallSiteCache.BinarySite16 == null)
                    {
                        CallSiteCache.BinarySite16 = CallSite<Func<CallSite, object, object, object>>.Create(
                            Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(YiBaoSettlementViewModel),
                                new[]
                                {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                    }

                    // Item's second member sliced with arguments 0 and 4. A member too short for
                    // those arguments, or null, throws at run time.
                    object leftPrefix = CallSiteCache.IntIntBinarySite12.Target(CallSiteCache.IntIntBinarySite12,
                        CallSiteCache.GetSite11.Target(CallSiteCache.GetSite11, item), 0, 4);
                    object rightPrefix = CallSiteCache.IntIntBinarySite14.Target(CallSiteCache.IntIntBinarySite14,
                        CallSiteCache.GetSite13.Target(CallSiteCache.GetSite13, item), 0, 4);
                    // Applies the static string method to the two sliced values, giving the right
                    // operand of the AND.
                    object samePrefix = CallSiteCache.TypeBinarySite15.Target(CallSiteCache.TypeBinarySite15, typeof(string), leftPrefix, rightPrefix);
                    // Reached only when matchesCode was not false. The combined value replaces it
                    // as the result.
                    result = CallSiteCache.BinarySite16.Target(CallSiteCache.BinarySite16, matchesCode, samePrefix);
                }

                // Returns true only when the first test held and, after it, the second did too.
                return CallSiteCache.TestSite18.Target(CallSiteCache.TestSite18, result);
            }
        }
    }
}
