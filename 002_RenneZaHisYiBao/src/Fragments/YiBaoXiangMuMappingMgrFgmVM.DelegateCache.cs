/*
 * Evaluates conditions and reads text on untyped list items through the C# runtime binder, as
 * dynamic code would. Member and method names come from StringTable.StringLookup keys, not
 * literals. EvaluateFlag and EvaluateCondition read a flag member and, only when it is not false,
 * call a named method on a looked-up string with another member's value. They then combine the
 * results with logical And (and Or) and convert to bool. Each call site is created on first use
 * and stored back through its ref field, so later calls reuse its cached binding.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;
using Microsoft.CSharp.RuntimeBinder;


using RenneZa.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;

using RenneZa.His.Common;
using RenneZa.His.Models;

using RenneZa.Api.V2;


namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM : ListViewModel<Object>
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Computes the dynamic equivalent of flag &amp;&amp; text.M(value). If the flag member
            /// tests false, the method call is skipped and the flag itself becomes the result.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool EvaluateFlag(object item)
            {
                // A null item makes the binder throw a RuntimeBinderException here rather than
                // return false.
                object flag = ReadDynamicMember(ref FlagCallSites2.UnaryOperationOne, 234558, item);
                object result;
                // The IsFalse test is what makes the And short-circuit. Without it the right-hand
                // call would run even when the flag is false.
                if (!TestDynamic(ref FlagCallSites2.ConditionTestOne, ExpressionType.IsFalse, flag))
                {
                    object contained = InvokeOnText(ref FlagCallSites2.NamedMemberInvoke, 212564, StringTable.StringLookup.Lookup(804),
                        ReadDynamicMember(ref FlagCallSites2.UnaryOperationTwo, 395716, item));
                    // Flag is known not false here, so the logical And yields the call's result.
                    result = CombineDynamic(ref FlagCallSites2.BinaryOperationOne, ExpressionType.And, flag, contained);
                }
                else
                {
                    result = flag;
                }
                // The result may be any dynamic value, so an implicit conversion to bool is bound.
                // A non-boolean result that has no such conversion fails at run time.
                return ConvertToBool(ref FlagCallSites2.ConditionTestTwo, result);
            }

            /// <summary>
            /// Reads the member under key 395352 and casts it explicitly to string.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string ReadText2(object item)
            {
                return ConvertToText(ref FlagCallSites2.StringConversion,
                    ReadDynamicMember(ref FlagCallSites2.UnaryOperationThree, 395352, item));
            }

            /// <summary>
            /// Computes flag &amp;&amp; (text1.M(value) || text2.M(value)). The method key and
            /// member key are the same for both calls; only the looked-up string differs.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool EvaluateCondition(object item)
            {
                object flag = ReadDynamicMember(ref SearchBindingSites.UnaryOperationOne, 234558, item);
                object result;
                if (!TestDynamic(ref SearchBindingSites.ConditionTestTwo, ExpressionType.IsFalse, flag))
                {
                    object firstMatch = InvokeOnText(ref SearchBindingSites.NamedMemberInvoke, 212564, StringTable.StringLookup.Lookup(125596),
                        ReadDynamicMember(ref SearchBindingSites.UnaryOperationTwo, 395716, item));
                    object anyMatch;
                    // IsTrue short-circuits the Or. For example, if the first call yields true,
                    // the second string is never looked up or called.
                    if (!TestDynamic(ref SearchBindingSites.ConditionTestOne, ExpressionType.IsTrue, firstMatch))
                    {
                        object secondMatch = InvokeOnText(ref SearchBindingSites.NamedMemberInvokeTwo, 212564, StringTable.StringLookup.Lookup(125652),
                            ReadDynamicMember(ref SearchBindingSites.UnaryOperationThree, 395716, item));
                        // Each read of the same member uses its own call site, so the member is
                        // read again rather than reused from the first call.
                        anyMatch = CombineDynamic(ref SearchBindingSites.BinaryOperationOne, ExpressionType.Or, firstMatch, secondMatch);
                    }
                    else
                    {
                        anyMatch = firstMatch;
                    }
                    // Reached only when the flag is not false, so this And just passes anyMatch
                    // through the binder.
                    result = CombineDynamic(ref SearchBindingSites.BinaryOperationTwo, ExpressionType.And, flag, anyMatch);
                }
                else
                {
                    result = flag;
                }
                return ConvertToBool(ref SearchBindingSites.ConditionTestThree, result);
            }

            /// <summary>
            /// Same read-and-cast as ReadText2, with this search's own call sites.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string ReadTitle(object item)
            {
                return ConvertToText(ref SearchBindingSites.StringConversion,
                    ReadDynamicMember(ref SearchBindingSites.UnaryOperationFour, 395352, item));
            }

            /// <summary>
            /// Builds count argument descriptors with no flags, meaning each operand's runtime type
            /// drives binding.
            /// </summary>
            private static CSharpArgumentInfo[] PlainArguments(int count)
            {
                CSharpArgumentInfo[] arguments = new CSharpArgumentInfo[count];
                for (int index = 0; index < count; index++)
                {
                    arguments[index] = CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null);
                }
                return arguments;
            }

            /// <summary>
            /// Binds a property or field get by name. Accessibility is checked as if from
            /// YiBaoXiangMuMappingMgrFgmVM.
            /// </summary>
            private static object ReadDynamicMember(ref CallSite<Func<CallSite, object, object>> site, int nameKey, object target)
            {
                // Creation is not locked. Concurrent first calls may each create a site, and the
                // last assignment wins.
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(
                        CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(YiBaoXiangMuMappingMgrFgmVM), PlainArguments(1)));
                }
                return site.Target(site, target);
            }

            /// <summary>
            /// Binds a unary operator returning bool, such as IsTrue or IsFalse, which drive the
            /// &amp;&amp; and || short-circuits.
            /// </summary>
            private static bool TestDynamic(ref CallSite<Func<CallSite, object, bool>> site, ExpressionType operation, object value)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, bool>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.UnaryOperation(
                        CSharpBinderFlags.None, operation, typeof(YiBaoXiangMuMappingMgrFgmVM), PlainArguments(1)));
                }
                return site.Target(site, value);
            }

            /// <summary>
            /// BinaryOperationLogical marks the operation as the second half of &amp;&amp; or ||,
            /// not the bitwise &amp; or |.
            /// </summary>
            private static object CombineDynamic(ref CallSite<Func<CallSite, object, object, object>> site, ExpressionType operation, object left, object right)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.BinaryOperation(
                        CSharpBinderFlags.BinaryOperationLogical, operation, typeof(YiBaoXiangMuMappingMgrFgmVM), PlainArguments(2)));
                }
                return site.Target(site, left, right);
            }

            private static object InvokeOnText(ref CallSite<Func<CallSite, string, object, object>> site, int nameKey, string text, object argument)
            {
                if (site == null)
                {
                    // The string target is bound by its compile-time string type as a constant,
                    // and only the second argument is bound by its runtime type.
                    CSharpArgumentInfo[] arguments = new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    };
                    site = CallSite<Func<CallSite, string, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(
                        CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), null, typeof(YiBaoXiangMuMappingMgrFgmVM), arguments));
                }
                return site.Target(site, text, argument);
            }

            private static bool ConvertToBool(ref CallSite<Func<CallSite, object, bool>> site, object value)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, bool>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.Convert(
                        CSharpBinderFlags.None, typeof(bool), typeof(YiBaoXiangMuMappingMgrFgmVM)));
                }
                return site.Target(site, value);
            }

            /// <summary>
            /// ConvertExplicit makes this a cast, so a non-string value fails at run time unless an
            /// explicit conversion exists.
            /// </summary>
            private static string ConvertToText(ref CallSite<Func<CallSite, object, string>> site, object value)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, string>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.Convert(
                        CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(YiBaoXiangMuMappingMgrFgmVM)));
                }
                return site.Target(site, value);
            }
        }
    }
}
