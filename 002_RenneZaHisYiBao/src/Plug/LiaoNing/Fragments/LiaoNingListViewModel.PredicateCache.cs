/*
 * Evaluates predicates over dynamically typed records by replaying C# dynamic operations through
 * runtime-binder call sites. Each predicate reads a named member, may turn it into text by adding
 * an empty string, and may pass it to a static check method bound by name. It then converts the
 * outcome to bool. All sites are static fields built once with LiaoNingListViewModel as the
 * binding context, so every instance shares them and each site keeps its own binding cache. Member
 * and method names come from StringTable.StringLookup when the type initializes.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.Common;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using BribeFen;
using Newtonsoft.Json;
using RuntimeBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        private sealed partial class PredicateCache
        {
            /// <summary>
            /// Argument descriptors come in three kinds: a plain dynamic operand, a constant whose
            /// compile-time type is used for binding, and a type argument that stands as the
            /// receiver of a static call.
            /// </summary>
            private const CSharpArgumentInfoFlags PlainArg = CSharpArgumentInfoFlags.None;
            private const CSharpArgumentInfoFlags ConstantArg = CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant;
            private const CSharpArgumentInfoFlags StaticTypeArg = CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType;

            /// <summary>
            /// Converts a dynamic result to bool; binding throws a RuntimeBinderException when the
            /// runtime value has no conversion to bool.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, bool>> PredicateToBoolSite =
                CallSite<Func<CallSite, object, bool>>.Create(RuntimeBinder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(LiaoNingListViewModel)));

            private static readonly CallSite<Func<CallSite, object, object>> PredicateNotSite =
                CallSite<Func<CallSite, object, object>>.Create(RuntimeBinder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.Not, typeof(LiaoNingListViewModel), Args(PlainArg)));

            /// <summary>
            /// IsFalse together with the logical And site below reproduces the short-circuit
            /// &amp;&amp; of dynamic C# code: the right operand is evaluated only when the left is
            /// not definitely false.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, bool>> PredicateIsFalseSite =
                CallSite<Func<CallSite, object, bool>>.Create(RuntimeBinder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(LiaoNingListViewModel), Args(PlainArg)));

            private static readonly CallSite<Func<CallSite, object, object, object>> PredicateAndSite =
                CallSite<Func<CallSite, object, object, object>>.Create(RuntimeBinder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(LiaoNingListViewModel), Args(PlainArg, PlainArg)));

            /// <summary>
            /// Adds a constant string to a dynamic value; when either operand is a string, C# +
            /// concatenates, so the value comes out as text.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, string, object>> PredicateAppendTextSite =
                CallSite<Func<CallSite, object, string, object>>.Create(RuntimeBinder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(LiaoNingListViewModel), Args(PlainArg, ConstantArg)));

            private static readonly CallSite<Func<CallSite, object, int, object>> PredicateEqualsIntSite =
                CallSite<Func<CallSite, object, int, object>>.Create(RuntimeBinder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Equal, typeof(LiaoNingListViewModel), Args(PlainArg, ConstantArg)));

            /// <summary>
            /// Calls a static method of string, named from the table, with one dynamic argument;
            /// the Type argument supplies the receiver.
            /// </summary>
            private static readonly CallSite<Func<CallSite, Type, object, object>> StringCheckSite =
                CallSite<Func<CallSite, Type, object, object>>.Create(RuntimeBinder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199342), null, typeof(LiaoNingListViewModel), Args(StaticTypeArg, PlainArg)));

            /// <summary>
            /// Calls a static method of LiaoNingListViewModel with a constant string first and a
            /// dynamic value second.
            /// </summary>
            private static readonly CallSite<Func<CallSite, Type, string, object, object>> OwnerCheckSite =
                CallSite<Func<CallSite, Type, string, object, object>>.Create(RuntimeBinder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(LiaoNingListViewModel), Args(StaticTypeArg, ConstantArg, PlainArg)));

            /// <summary>
            /// Each GetMember site reads one named member from whatever object it is given;
            /// bindings are cached per runtime type seen.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object>> RecordFirstFieldSite = MemberSite(204574);
            private static readonly CallSite<Func<CallSite, object, object>> RecordSecondFieldSite = MemberSite(204556);
            private static readonly CallSite<Func<CallSite, object, object>> TracingFieldSite = MemberSite(412808);
            private static readonly CallSite<Func<CallSite, object, object>> ValueFieldSite = MemberSite(234558);
            private static readonly CallSite<Func<CallSite, object, object>> StatusFieldSite = MemberSite(412822);

            /// <summary>
            /// Builds one argument descriptor per flag, in order; the count must match the
            /// delegate's operands after the CallSite parameter.
            /// </summary>
            private static CSharpArgumentInfo[] Args(params CSharpArgumentInfoFlags[] flags)
            {
                return flags.Select(flag => CSharpArgumentInfo.Create(flag, null)).ToArray();
            }

            /// <summary>
            /// Creates a one-operand member read site; the name is looked up once, during static
            /// field initialization.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> MemberSite(int nameKey)
            {
                return CallSite<Func<CallSite, object, object>>.Create(RuntimeBinder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(LiaoNingListViewModel), Args(PlainArg)));
            }

            private static object GetField(CallSite<Func<CallSite, object, object>> site, object target)
            {
                // Target rebinds and updates the site's cache whenever the object's runtime type
                // has not been seen before.
                return site.Target(site, target);
            }

            private static object AppendText(object value)
            {
                return PredicateAppendTextSite.Target(PredicateAppendTextSite, value, "");
            }

            private static object CheckString(object value)
            {
                return StringCheckSite.Target(StringCheckSite, typeof(string), value);
            }

            private static object CheckOwner(object value)
            {
                return OwnerCheckSite.Target(OwnerCheckSite, typeof(LiaoNingListViewModel), StringTable.StringLookup.Lookup(804), value);
            }

            private static object Not(object value)
            {
                return PredicateNotSite.Target(PredicateNotSite, value);
            }

            private static bool ToBool(object value)
            {
                return PredicateToBoolSite.Target(PredicateToBoolSite, value);
            }

            internal bool IsRecordIncluded(object rec)
            {
                // Together these steps compute !check(first) && check(second + "") in dynamic
                // form. Example: if the check on the first member returns true, first is false,
                // IsFalse reports true, the second member is never read, and the result is false.
                object first = Not(CheckString(GetField(RecordFirstFieldSite, rec)));
                object result;
                if (!PredicateIsFalseSite.Target(PredicateIsFalseSite, first))
                {
                    result = PredicateAndSite.Target(PredicateAndSite, first, CheckString(AppendText(GetField(RecordSecondFieldSite, rec))));
                }
                else
                {
                    result = first;
                }
                // The And result may be a dynamic value rather than a bool, so it still goes
                // through the Convert site.
                return ToBool(result);
            }

            internal bool MatchesRecordText(object tc)
            {
                // The same chain as ContainsRecordKeyword, inverted before the bool conversion, so
                // for any record the two methods return opposite answers.
                return ToBool(Not(CheckOwner(AppendText(GetField(TracingFieldSite, tc)))));
            }

            internal bool ContainsRecordKeyword(object tc)
            {
                return ToBool(CheckOwner(AppendText(GetField(TracingFieldSite, tc))));
            }

            internal bool HasNoValue(object a)
            {
                // Returns the value member itself converted to bool, so that member must hold a
                // bool at runtime.
                return ToBool(GetField(ValueFieldSite, a));
            }

            internal bool IsStatusZero(object tc)
            {
                // Compares the status member with 0 using dynamic ==. Example: an int 0 yields
                // true, an int 3 yields false.
                return ToBool(PredicateEqualsIntSite.Target(PredicateEqualsIntSite, GetField(StatusFieldSite, tc), 0));
            }
        }
    }
}
