/*
 * Evaluates a yes/no condition on an arbitrary object by late binding, with every member read and
 * call resolved by the C# runtime binder. Member and method names are fetched from the string
 * table at run time. EvaluateCondition chains four checks with dynamic || and &&, each built from
 * the private helpers below, so a later check runs only when the earlier ones leave the result
 * undecided. Each helper builds a new call site bound in the context of YiBaoDuiZhangGZFgm2VM,
 * invokes it once and returns the untyped result, so nothing is cached or shared between calls.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangGZFgm2VM : ModalViewModel
    {
        private sealed partial class AmountCalculator
        {
            /// <summary>
            /// The object t must expose every member named by the lookups, because a missing member
            /// makes the binder throw RuntimeBinderException instead of returning false.
            /// </summary>
            internal bool EvaluateCondition(object t)
            {
                object first = InvokeStatic(typeof(string), StringTable.StringLookup.Lookup(212564), GetMember(t, StringTable.StringLookup.Lookup(298460)), StringTable.StringLookup.Lookup(804));
                // The dynamic || evaluates the second string call only when the first result is
                // false; if the first result is true, the second call is skipped.
                dynamic matched = (dynamic)first || InvokeStatic(typeof(string), StringTable.StringLookup.Lookup(212564), GetMember(t, StringTable.StringLookup.Lookup(298460)), StringTable.StringLookup.Lookup(125596));
                // Runs only if matched is true. Two different members of t are each passed through
                // the same member call with the arguments 0 and 4, and the two results are then
                // given to one static string method.
                dynamic samePrefix = matched && InvokeStatic(typeof(string), StringTable.StringLookup.Lookup(212564),
                    InvokeMember(GetMember(t, StringTable.StringLookup.Lookup(308210)), StringTable.StringLookup.Lookup(404208), 0, 4),
                    InvokeMember(GetMember(t, StringTable.StringLookup.Lookup(298018)), StringTable.StringLookup.Lookup(404208), 0, 4));
                // Runs only when samePrefix is true. It calls a parameterless member on a third
                // member of t, then calls a member with a constant text on that result, and
                // compares the outcome with zero.
                dynamic result = samePrefix && (dynamic)InvokeMember(InvokeMember(GetMember(t, StringTable.StringLookup.Lookup(307450)), StringTable.StringLookup.Lookup(212942)), StringTable.StringLookup.Lookup(436748), StringTable.StringLookup.Lookup(216706)) != 0;
                // The dynamic value is converted to bool at run time on return.
                return result;
            }

            /// <summary>
            /// The binder context type decides which non-public members this read can reach.
            /// </summary>
            private static object GetMember(object target, string name)
            {
                var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, name, typeof(YiBaoDuiZhangGZFgm2VM), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                return site.Target(site, target);
            }

            /// <summary>
            /// The first argument is flagged as a static type, so the call targets a static method
            /// of that type. The text is flagged as a constant and binds by its compile-time string
            /// type, while value binds by its runtime type.
            /// </summary>
            private static object InvokeStatic(Type type, string name, object value, string text)
            {
                var site = CallSite<Func<CallSite, Type, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(YiBaoDuiZhangGZFgm2VM), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                }));
                return site.Target(site, type, value, text);
            }

            /// <summary>
            /// Both operands bind by their runtime types. The two-member comparison in
            /// EvaluateCondition resolves to this overload because both of its operands are object.
            /// </summary>
            private static object InvokeStatic(Type type, string name, object left, object right)
            {
                var site = CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(YiBaoDuiZhangGZFgm2VM), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                return site.Target(site, type, left, right);
            }

            /// <summary>
            /// Calls an instance member that takes no arguments.
            /// </summary>
            private static object InvokeMember(object target, string name)
            {
                var site = CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(YiBaoDuiZhangGZFgm2VM), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                return site.Target(site, target);
            }

            /// <summary>
            /// The text binds as a constant string, and the target binds by its runtime type.
            /// </summary>
            private static object InvokeMember(object target, string name, string text)
            {
                var site = CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(YiBaoDuiZhangGZFgm2VM), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                }));
                return site.Target(site, target, text);
            }

            /// <summary>
            /// Both integers bind as constants of compile-time type int.
            /// </summary>
            private static object InvokeMember(object target, string name, int first, int second)
            {
                var site = CallSite<Func<CallSite, object, int, int, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(YiBaoDuiZhangGZFgm2VM), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                }));
                return site.Target(site, target, first, second);
            }
        }
    }
}
