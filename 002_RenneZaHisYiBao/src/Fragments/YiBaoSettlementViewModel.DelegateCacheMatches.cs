/*
 * Tests an arbitrary object against a fixed condition, using C# runtime-binder call sites because
 * the object's type is only known at run time. Every member and method name is fetched from
 * StringTable by integer key when the sites are created. Matches reads four members of the
 * argument and combines three checks with emulated short-circuit logic. Each check runs only while
 * the running result is not already false. The sites are static, so each one's binding cache is
 * shared across all calls and instances.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel : ModalViewModel
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Marks the receiver argument as a type rather than a value, so `typeof(string)`
            /// passed to the call sites below selects a static method on String instead of a method
            /// on a Type instance.
            /// </summary>
            private const CSharpArgumentInfoFlags StaticTypeFlags =
                CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType;

            /// <summary>
            /// Tells the binder an argument is a compile-time constant of its static type, which is
            /// used for the literal texts and the 0 and 4 integers.
            /// </summary>
            private const CSharpArgumentInfoFlags ConstantFlags =
                CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant;

            /// <summary>
            /// Each of these four sites reads one member, whose name is looked up by key, from
            /// whatever object Matches receives. A name that does not bind on that object's runtime
            /// type raises RuntimeBinderException at call time.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object>> FirstValueSite = GetMemberSite(298460);
            private static readonly CallSite<Func<CallSite, object, object>> SecondValueSite = GetMemberSite(308210);
            private static readonly CallSite<Func<CallSite, object, object>> ThirdValueSite = GetMemberSite(298018);
            private static readonly CallSite<Func<CallSite, object, object>> FourthValueSite = GetMemberSite(307450);

            /// <summary>
            /// Static String method taking an object and a constant string, used for the first two
            /// checks on the first member's value.
            /// </summary>
            private static readonly CallSite<Func<CallSite, Type, object, string, object>> StringCallWithTextSite =
                CallSite<Func<CallSite, Type, object, string, object>>.Create(Binder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(212564),
                    null,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(StaticTypeFlags), Argument(CSharpArgumentInfoFlags.None), Argument(ConstantFlags) }));

            /// <summary>
            /// Same static method name as StringCallWithTextSite, but both arguments are bound as
            /// ordinary dynamic values so two member-derived values can be compared.
            /// </summary>
            private static readonly CallSite<Func<CallSite, Type, object, object, object>> StringCallSite =
                CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(212564),
                    null,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(StaticTypeFlags), Argument(CSharpArgumentInfoFlags.None), Argument(CSharpArgumentInfoFlags.None) }));

            /// <summary>
            /// Instance method invoked on a dynamic value with the constant integers 0 and 4.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, int, int, object>> SubstringSite =
                CallSite<Func<CallSite, object, int, int, object>>.Create(Binder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(404208),
                    null,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(CSharpArgumentInfoFlags.None), Argument(ConstantFlags), Argument(ConstantFlags) }));

            private static readonly CallSite<Func<CallSite, object, object>> NoArgumentCallSite =
                CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(212942),
                    null,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(CSharpArgumentInfoFlags.None) }));

            private static readonly CallSite<Func<CallSite, object, string, object>> SearchSite =
                CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(436748),
                    null,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(CSharpArgumentInfoFlags.None), Argument(ConstantFlags) }));

            /// <summary>
            /// Compares the search result against the constant 0, giving a dynamic boolean-like
            /// result.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, int, object>> NotEqualSite =
                CallSite<Func<CallSite, object, int, object>>.Create(Binder.BinaryOperation(
                    CSharpBinderFlags.None,
                    ExpressionType.NotEqual,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(CSharpArgumentInfoFlags.None), Argument(ConstantFlags) }));

            /// <summary>
            /// BinaryOperationLogical makes these bind like `||` and `&amp;&amp;` applied to
            /// dynamic operands. The actual short-circuit is done by the IsTrue and IsFalse checks
            /// in Matches.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, object, object>> OrSite =
                CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(
                    CSharpBinderFlags.BinaryOperationLogical,
                    ExpressionType.Or,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(CSharpArgumentInfoFlags.None), Argument(CSharpArgumentInfoFlags.None) }));

            private static readonly CallSite<Func<CallSite, object, object, object>> AndSite =
                CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(
                    CSharpBinderFlags.BinaryOperationLogical,
                    ExpressionType.And,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(CSharpArgumentInfoFlags.None), Argument(CSharpArgumentInfoFlags.None) }));

            /// <summary>
            /// IsTrue and IsFalse are the operator tests C# applies to a dynamic left operand
            /// before deciding whether to evaluate the right side of `||` or `&amp;&amp;`.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, bool>> IsTrueSite =
                CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(
                    CSharpBinderFlags.None,
                    ExpressionType.IsTrue,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(CSharpArgumentInfoFlags.None) }));

            private static readonly CallSite<Func<CallSite, object, bool>> IsFalseSite =
                CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(
                    CSharpBinderFlags.None,
                    ExpressionType.IsFalse,
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(CSharpArgumentInfoFlags.None) }));

            /// <summary>
            /// Final conversion of the combined dynamic result into a real bool for the caller.
            /// </summary>
            private static readonly CallSite<Func<CallSite, object, bool>> ToBoolSite =
                CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(
                    CSharpBinderFlags.None,
                    typeof(bool),
                    typeof(YiBaoSettlementViewModel)));

            /// <summary>
            /// Returns true only when the first-member test passes and both later checks also pass.
            /// Null or an object lacking any of the looked-up members makes binding fail rather
            /// than return false.
            /// </summary>
            internal bool Matches(object t)
            {
                object result = StringCallWithTextSite.Target(
                    StringCallWithTextSite,
                    typeof(string),
                    FirstValueSite.Target(FirstValueSite, t),
                    StringTable.StringLookup.Lookup(804));

                // Emulates `||`: the second text is tried only when the first call did not already
                // yield true.
                if (!IsTrueSite.Target(IsTrueSite, result))
                {
                    // For example, if the first call gives false and the second gives true, Or
                    // yields true and the next block runs.
                    result = OrSite.Target(
                        OrSite,
                        result,
                        StringCallWithTextSite.Target(
                            StringCallWithTextSite,
                            typeof(string),
                            FirstValueSite.Target(FirstValueSite, t),
                            StringTable.StringLookup.Lookup(125596)));
                }

                // Emulates `&&`: the comparison is skipped once the result is false, so the second
                // and third members are not read for non-matching objects.
                if (!IsFalseSite.Target(IsFalseSite, result))
                {
                    // Both sides apply the same call with 0 and 4, so only those parts of the two
                    // member values are compared.
                    object left = SubstringSite.Target(SubstringSite, SecondValueSite.Target(SecondValueSite, t), 0, 4);
                    object right = SubstringSite.Target(SubstringSite, ThirdValueSite.Target(ThirdValueSite, t), 0, 4);
                    result = AndSite.Target(AndSite, result, StringCallSite.Target(StringCallSite, typeof(string), left, right));
                }

                // Third conjunct, reached only while the result is still not false.
                if (!IsFalseSite.Target(IsFalseSite, result))
                {
                    // The fourth member's value is transformed by a no-argument method before the
                    // constant text is searched for in it.
                    object text = NoArgumentCallSite.Target(NoArgumentCallSite, FourthValueSite.Target(FourthValueSite, t));
                    object position = SearchSite.Target(SearchSite, text, StringTable.StringLookup.Lookup(216706));
                    // The check passes when the search returns anything other than 0. A return of
                    // 0 fails the whole match.
                    result = AndSite.Target(AndSite, result, NotEqualSite.Target(NotEqualSite, position, 0));
                }

                return ToBoolSite.Target(ToBoolSite, result);
            }

            /// <summary>
            /// Builds a fresh member-read site for the name stored under nameKey. It is called once
            /// per field during static initialization.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> GetMemberSite(int nameKey)
            {
                return CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(
                    CSharpBinderFlags.None,
                    StringTable.StringLookup.Lookup(nameKey),
                    typeof(YiBaoSettlementViewModel),
                    new[] { Argument(CSharpArgumentInfoFlags.None) }));
            }

            /// <summary>
            /// Creates argument info with no name, since every argument here is positional.
            /// </summary>
            private static CSharpArgumentInfo Argument(CSharpArgumentInfoFlags flags)
            {
                return CSharpArgumentInfo.Create(flags, null);
            }
        }
    }
}
