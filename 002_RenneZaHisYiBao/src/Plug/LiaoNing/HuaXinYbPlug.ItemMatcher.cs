/*
 * Decides, through runtime-bound dynamic calls, whether an object matches a set of parameters
 * (ParamMatcher) or a specific item (ItemMatcher). Each Matches method reads named members from
 * the incoming object and runs up to three checks. The checks are joined by a short-circuit
 * logical AND, and the combined result is converted to bool. The comparison checks call a method
 * either on the owning HuaXinYbPlug or statically on string, with member and method names supplied
 * by StringTable.StringLookup. Every call site is created lazily on first use and stored in static
 * fields of CallSiteCache3, so all instances share them.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        private sealed partial class ParamMatcher
        {
            /// <summary>
            /// Builds one CSharpArgumentInfo per flag, in the same order, each with no argument
            /// name. The binder reads entry 0 as the receiver or static type and the rest as call
            /// arguments, so the count must equal the receiver plus the arguments. An empty flag
            /// list yields an empty array.
            /// </summary>
            internal static CSharpArgumentInfo[] ArgumentInfos(params CSharpArgumentInfoFlags[] flags)
            {
                CSharpArgumentInfo[] infos = new CSharpArgumentInfo[flags.Length];
                for (int i = 0; i < flags.Length; i++)
                {
                    infos[i] = CSharpArgumentInfo.Create(flags[i], null);
                }
                return infos;
            }

            /// <summary>
            /// Returns true only if all three checks pass: a comparison of one member of his
            /// against one Parameters entry, a second comparison against another entry, and an
            /// equality test against a third entry. Later checks run only when the earlier result
            /// is not false, as with C# &amp;&amp;.
            /// </summary>
            internal bool Matches(object his)
            {
                // Each site is created once and cached in a static field of CallSiteCache3, so
                // later calls reuse its binding instead of binding again.
                if (CallSiteCache3.TestListValidSite == null)
                {
                    // Converts the final dynamic result to bool at the return.
                    CallSiteCache3.TestListValidSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(HuaXinYbPlug)));
                }
                if (CallSiteCache3.InvokeListSite == null)
                {
                    // Binds an instance call on Owner. UseCompileTimeType on the receiver makes
                    // the binder treat it as HuaXinYbPlug, and on the third entry binds the
                    // Parameters value by its static type rather than its runtime type.
                    CallSiteCache3.InvokeListSite = CallSite<Func<CallSite, HuaXinYbPlug, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.InvokeSimpleName, StringTable.StringLookup.Lookup(212564), null, typeof(HuaXinYbPlug), ArgumentInfos(CSharpArgumentInfoFlags.UseCompileTimeType, CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.UseCompileTimeType)));
                }
                if (CallSiteCache3.ReadListSummarySite == null)
                {
                    CallSiteCache3.ReadListSummarySite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206560), typeof(HuaXinYbPlug), ArgumentInfos(CSharpArgumentInfoFlags.None)));
                }
                // First check: reads a member of his dynamically and passes it, with one
                // Parameters entry, to the method on Owner. The returned value stays dynamic, so
                // it need not be a bool yet.
                object first = CallSiteCache3.InvokeListSite.Target(CallSiteCache3.InvokeListSite, Owner, CallSiteCache3.ReadListSummarySite.Target(CallSiteCache3.ReadListSummarySite, his), Parameters[StringTable.StringLookup.Lookup(198012)]);

                if (CallSiteCache3.TestListEmptySite == null)
                {
                    CallSiteCache3.TestListEmptySite = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(HuaXinYbPlug), ArgumentInfos(CSharpArgumentInfoFlags.None)));
                }
                object second = first;
                // IsFalse applies the operand's false test. When first counts as false, second
                // keeps it and the second comparison, including its Parameters read, is skipped.
                // For example, first = false gives second = false with no further call.
                if (!CallSiteCache3.TestListEmptySite.Target(CallSiteCache3.TestListEmptySite, first))
                {
                    if (CallSiteCache3.ListPairSite == null)
                    {
                        // BinaryOperationLogical with And makes the binder combine the operands as
                        // the right-hand part of &&, giving first & next once first has passed the
                        // false test.
                        CallSiteCache3.ListPairSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(HuaXinYbPlug), ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.None)));
                    }
                    if (CallSiteCache3.InvokeListIndexSite == null)
                    {
                        CallSiteCache3.InvokeListIndexSite = CallSite<Func<CallSite, HuaXinYbPlug, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.InvokeSimpleName, StringTable.StringLookup.Lookup(212564), null, typeof(HuaXinYbPlug), ArgumentInfos(CSharpArgumentInfoFlags.UseCompileTimeType, CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.UseCompileTimeType)));
                    }
                    if (CallSiteCache3.ReadListIndexSite == null)
                    {
                        CallSiteCache3.ReadListIndexSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206450), typeof(HuaXinYbPlug), ArgumentInfos(CSharpArgumentInfoFlags.None)));
                    }
                    // Second check: the same method, but with a different member of his and a
                    // different Parameters entry.
                    object next = CallSiteCache3.InvokeListIndexSite.Target(CallSiteCache3.InvokeListIndexSite, Owner, CallSiteCache3.ReadListIndexSite.Target(CallSiteCache3.ReadListIndexSite, his), Parameters[StringTable.StringLookup.Lookup(198024)]);
                    second = CallSiteCache3.ListPairSite.Target(CallSiteCache3.ListPairSite, first, next);
                }

                if (CallSiteCache3.TestListFullSite == null)
                {
                    CallSiteCache3.TestListFullSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(HuaXinYbPlug), ArgumentInfos(CSharpArgumentInfoFlags.None)));
                }
                object result = second;
                // Same short-circuit again: if the first two checks together count as false, the
                // equality test below is not evaluated and result keeps that value.
                if (!CallSiteCache3.TestListFullSite.Target(CallSiteCache3.TestListFullSite, second))
                {
                    if (CallSiteCache3.TestListFlagSite == null)
                    {
                        CallSiteCache3.TestListFlagSite = CallSite<Func<CallSite, object, bool, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(HuaXinYbPlug), ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.UseCompileTimeType)));
                    }
                    // object.Equals is true when both values are null, are the same reference, or
                    // the lookup string's Equals accepts the parameter value. That bool is bound
                    // by its compile-time type when combined with second.
                    result = CallSiteCache3.TestListFlagSite.Target(CallSiteCache3.TestListFlagSite, second, object.Equals(StringTable.StringLookup.Lookup(798), Parameters[StringTable.StringLookup.Lookup(206932)]));
                }

                // For example, first true, next true and the equality test false give result
                // false, so Matches returns false.
                return CallSiteCache3.TestListValidSite.Target(CallSiteCache3.TestListValidSite, result);
            }
        }

        /// <summary>
        /// Compares one Item against an object member by member, then passes the last member pair
        /// to the owning plugin's method, reached through Parent.
        /// </summary>
        private sealed class ItemMatcher
        {
            /// <summary>
            /// Supplies the expected values and is read dynamically, so it only needs the members
            /// named at the GetMember sites.
            /// </summary>
            public object Item;
            /// <summary>
            /// Read only in the third step, to reach Owner. A null Parent throws there once the
            /// first two checks pass.
            /// </summary>
            public HuaXinYbPlug.ParamMatcher Parent;

            /// <summary>
            /// Returns true only when two static string comparisons and one owner call all pass,
            /// evaluated left to right with &amp;&amp; short-circuiting.
            /// </summary>
            internal bool Matches(object his)
            {
                if (CallSiteCache3.TestListDoneSite == null)
                {
                    CallSiteCache3.TestListDoneSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(HuaXinYbPlug)));
                }
                if (CallSiteCache3.InvokeListTypeSite == null)
                {
                    // IsStaticType on the first entry makes typeof(string) the type whose static
                    // method is called, rather than an instance receiver.
                    CallSiteCache3.InvokeListTypeSite = CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.None)));
                }
                if (CallSiteCache3.ReadListAnswerSite == null)
                {
                    CallSiteCache3.ReadListAnswerSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206560), typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None)));
                }
                object hisValue = CallSiteCache3.ReadListAnswerSite.Target(CallSiteCache3.ReadListAnswerSite, his);
                if (CallSiteCache3.ReadListResultSite == null)
                {
                    CallSiteCache3.ReadListResultSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206560), typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None)));
                }
                // First check: passes the same-named member of his and of Item to the static
                // method on string, with both values bound by their runtime types.
                object first = CallSiteCache3.InvokeListTypeSite.Target(CallSiteCache3.InvokeListTypeSite, typeof(string), hisValue, CallSiteCache3.ReadListResultSite.Target(CallSiteCache3.ReadListResultSite, Item));

                if (CallSiteCache3.TestListHasSite == null)
                {
                    CallSiteCache3.TestListHasSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None)));
                }
                object second = first;
                // If the first comparison counts as false, the second member pair is never read
                // and second stays that false value.
                if (!CallSiteCache3.TestListHasSite.Target(CallSiteCache3.TestListHasSite, first))
                {
                    if (CallSiteCache3.ListInsertSite == null)
                    {
                        CallSiteCache3.ListInsertSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.None)));
                    }
                    if (CallSiteCache3.InvokeListTypedSite == null)
                    {
                        CallSiteCache3.InvokeListTypedSite = CallSite<Func<CallSite, Type, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.None)));
                    }
                    if (CallSiteCache3.ReadListBodySite == null)
                    {
                        CallSiteCache3.ReadListBodySite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206450), typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None)));
                    }
                    object hisNext = CallSiteCache3.ReadListBodySite.Target(CallSiteCache3.ReadListBodySite, his);
                    if (CallSiteCache3.ReadListHeadSite == null)
                    {
                        CallSiteCache3.ReadListHeadSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206450), typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None)));
                    }
                    object next = CallSiteCache3.InvokeListTypedSite.Target(CallSiteCache3.InvokeListTypedSite, typeof(string), hisNext, CallSiteCache3.ReadListHeadSite.Target(CallSiteCache3.ReadListHeadSite, Item));
                    // Combines both comparisons with logical And. For example, true and false give
                    // false, which skips the third step below.
                    second = CallSiteCache3.ListInsertSite.Target(CallSiteCache3.ListInsertSite, first, next);
                }

                if (CallSiteCache3.TestListReadySite == null)
                {
                    CallSiteCache3.TestListReadySite = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None)));
                }
                object result = second;
                // The third step runs only while the first two results together are not false.
                if (!CallSiteCache3.TestListReadySite.Target(CallSiteCache3.TestListReadySite, second))
                {
                    if (CallSiteCache3.ListRemoveSite == null)
                    {
                        CallSiteCache3.ListRemoveSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.None)));
                    }
                    if (CallSiteCache3.InvokeListPairSite == null)
                    {
                        CallSiteCache3.InvokeListPairSite = CallSite<Func<CallSite, HuaXinYbPlug, object, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.InvokeSimpleName, StringTable.StringLookup.Lookup(212564), null, typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.UseCompileTimeType, CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.None)));
                    }
                    // Owner comes from Parent, so the ItemMatcher and its ParamMatcher use the
                    // same plugin instance for this call.
                    HuaXinYbPlug owner = Parent.Owner;
                    if (CallSiteCache3.ReadListTailSite == null)
                    {
                        CallSiteCache3.ReadListTailSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206700), typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None)));
                    }
                    object hisLast = CallSiteCache3.ReadListTailSite.Target(CallSiteCache3.ReadListTailSite, his);
                    if (CallSiteCache3.ReadListMetaSite == null)
                    {
                        CallSiteCache3.ReadListMetaSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206700), typeof(HuaXinYbPlug), ParamMatcher.ArgumentInfos(CSharpArgumentInfoFlags.None)));
                    }
                    // Unlike the first two steps, this comparison is an instance call on the
                    // plugin, taking a third member of his and of Item.
                    object last = CallSiteCache3.InvokeListPairSite.Target(CallSiteCache3.InvokeListPairSite, owner, hisLast, CallSiteCache3.ReadListMetaSite.Target(CallSiteCache3.ReadListMetaSite, Item));
                    result = CallSiteCache3.ListRemoveSite.Target(CallSiteCache3.ListRemoveSite, second, last);
                }

                // A result that has no conversion to bool makes the binder throw a
                // RuntimeBinderException here instead of returning.
                return CallSiteCache3.TestListDoneSite.Target(CallSiteCache3.TestListDoneSite, result);
            }
        }

        private sealed partial class DeptQuery
        {
            /// <summary>
            /// Holds one string. Neither matcher in this file reads or writes it.
            /// </summary>
            public string id;
        }
    }
}
