/*
 * Turns one dynamic record, an object that must also be an IDictionary<string, object>, into a row
 * with lowercase keys and appends it to data. AddRow first checks one string member of the record.
 * If a negated static string test on that member is true, and a method call on the member with a
 * fixed argument also returns true, the member is split on '/' and two of its parts are written
 * back into two members. It then copies every entry under its lowered key, fills one derived
 * column and two constant columns, and adds the row. Each private helper performs one dynamic
 * operation through a newly built CallSite that binds with HuaXinYbPlug as its context.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 华信医保插件
    /// </summary>
    public partial class HuaXinYbPlug : YBBase
    {
        private sealed partial class NursingRecordData
        {
            /// <summary>
            /// Binds an argument by its compile-time type and treats it as a constant; InvokeMember
            /// uses it for the literal argument and GetIndex uses it for the index.
            /// </summary>
            private const CSharpArgumentInfoFlags Literal = CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant;

            internal void AddRow(object n)
            {
                // valueName names the member that is read, tested and written back, so all three
                // steps touch the same member.
                string valueName = StringTable.StringLookup.Lookup(402128);
                // hasValue is the negation of a static string method applied to the member's
                // value.
                object hasValue = Unary(ExpressionType.Not, InvokeStatic(typeof(string), StringTable.StringLookup.Lookup(199342), GetMember(n, valueName)));
                object matched;
                // Works like a short-circuit &&: if hasValue is false, it becomes the result and
                // the second member call never runs.
                if (!Test(ExpressionType.IsFalse, hasValue))
                {
                    matched = LogicalAnd(hasValue, InvokeMember(GetMember(n, valueName), StringTable.StringLookup.Lookup(234472), StringTable.StringLookup.Lookup(254494)));
                }
                else
                {
                    matched = hasValue;
                }
                if (Test(ExpressionType.IsTrue, matched))
                {
                    // parts is evaluated once, so overwriting the member on the next line does not
                    // change what index 0 returns; index 1 goes back into the same member and
                    // index 0 into a second member.
                    object parts = InvokeMember(GetMember(n, valueName), StringTable.StringLookup.Lookup(311352), '/');
                    SetMember(n, valueName, GetIndex(parts, 1));
                    SetMember(n, StringTable.StringLookup.Lookup(402156), GetIndex(parts, 0));
                }
                // The cast fails at run time unless n implements IDictionary<string, object>.
                IDictionary<string, object> source = (dynamic)n;
                Dictionary<string, object> row = new Dictionary<string, object>();
                foreach (KeyValuePair<string, object> entry in source)
                {
                    // Keys that differ only in case end up as one entry, and the entry enumerated
                    // later wins.
                    row[entry.Key.ToLower()] = entry.Value;
                }
                // Copies one column's value under a second key; the Dictionary indexer throws
                // KeyNotFoundException if n had no such source key.
                row[StringTable.StringLookup.Lookup(402176)] = row[StringTable.StringLookup.Lookup(402208)];
                // These two columns get fixed values whatever the input holds, and they overwrite
                // any entries of the same name copied from n.
                row[StringTable.StringLookup.Lookup(402220)] = StringTable.StringLookup.Lookup(128900);
                row[StringTable.StringLookup.Lookup(402228)] = StringTable.StringLookup.Lookup(128974);
                data.Add(row);
            }

            /// <summary>
            /// Creates one unnamed argument descriptor per flag, and the first flag describes the
            /// receiver.
            /// </summary>
            private static CSharpArgumentInfo[] Args(params CSharpArgumentInfoFlags[] flags)
            {
                CSharpArgumentInfo[] result = new CSharpArgumentInfo[flags.Length];
                for (int i = 0; i < flags.Length; i++)
                {
                    result[i] = CSharpArgumentInfo.Create(flags[i], null);
                }
                return result;
            }

            private static object GetMember(object target, string name)
            {
                // Every call creates a new call site, so nothing is cached between calls;
                // HuaXinYbPlug decides which members are accessible.
                var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, name, typeof(HuaXinYbPlug), Args(CSharpArgumentInfoFlags.None)));
                return site.Target(site, target);
            }

            private static void SetMember(object target, string name, object value)
            {
                var site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, name, typeof(HuaXinYbPlug), Args(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.None)));
                site.Target(site, target, value);
            }

            private static object InvokeStatic(Type type, string name, object argument)
            {
                // IsStaticType tells the binder that the Type argument is the receiver of a static
                // call, not an object whose method is called.
                var site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(HuaXinYbPlug), Args(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, CSharpArgumentInfoFlags.None)));
                return site.Target(site, type, argument);
            }

            private static object InvokeMember<T>(object target, string name, T argument)
            {
                var site = CallSite<Func<CallSite, object, T, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(HuaXinYbPlug), Args(CSharpArgumentInfoFlags.None, Literal)));
                return site.Target(site, target, argument);
            }

            private static object GetIndex(object target, int index)
            {
                var site = CallSite<Func<CallSite, object, int, object>>.Create(Binder.GetIndex(CSharpBinderFlags.None, typeof(HuaXinYbPlug), Args(CSharpArgumentInfoFlags.None, Literal)));
                return site.Target(site, target, index);
            }

            private static object Unary(ExpressionType operation, object operand)
            {
                var site = CallSite<Func<CallSite, object, object>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, operation, typeof(HuaXinYbPlug), Args(CSharpArgumentInfoFlags.None)));
                return site.Target(site, operand);
            }

            private static bool Test(ExpressionType operation, object operand)
            {
                // Binds like Unary but returns bool, so IsTrue and IsFalse can decide the branches
                // in AddRow.
                var site = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, operation, typeof(HuaXinYbPlug), Args(CSharpArgumentInfoFlags.None)));
                return site.Target(site, operand);
            }

            private static object LogicalAnd(object left, object right)
            {
                // BinaryOperationLogical together with And makes the binder apply && semantics to
                // two operands that have already been evaluated.
                var site = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(HuaXinYbPlug), Args(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.None)));
                return site.Target(site, left, right);
            }
        }

        private sealed partial class ParamMatcher
        {
            /// <summary>
            /// Public fields with no initializer, so both stay null until the code that creates the
            /// matcher assigns them.
            /// </summary>
            public IDictionary<string, object> Parameters;
            public HuaXinYbPlug Owner;
        }
    }
}
