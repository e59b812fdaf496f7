/*
 * Reads values from items whose types are only known at run time, using C# dynamic binding with
 * call sites cached in static fields of ObjectCallSitesD and FlagCallSites. Each reader builds its
 * call sites on its first call and reuses them afterwards, so later calls skip binder setup and
 * rely on each site's own per-type cache. ReadText4 and ReadName read the same named member and
 * convert it explicitly to string, while ReadFlag2 converts another member to bool.
 * EvaluateCondition2 chains three tests on one item with short-circuit && rules, reading the later
 * members only while the result so far is true. Member names come from StringTable.StringLookup,
 * so the names bound are fixed by that table rather than by this code.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM : ListViewModel<object>
    {
        private sealed partial class FirstPostDataBuilder
        {
            /// <summary>
            /// A list of string-keyed dictionaries, declared in this part of the builder class.
            /// </summary>
            public List<Dictionary<string, object>> postDataList;
        }

        private sealed partial class DelegateCache
        {
            /// <summary>
            /// NoInlining keeps this reader as its own stack frame, so a binding failure surfaces
            /// with this method on the stack.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string ReadText4(object item)
            {
                // The site is created on the first call only and stored in a static field, so
                // every later call, from any instance, reuses the same site and its cached
                // bindings.
                if (YiBaoXiangMuMappingMgrFgmVM.ObjectCallSitesD.Site8 == null)
                {
                    // An explicit conversion to string: a null member value yields a null string,
                    // and a value with no explicit conversion to string throws
                    // RuntimeBinderException.
                    YiBaoXiangMuMappingMgrFgmVM.ObjectCallSitesD.Site8 = CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(YiBaoXiangMuMappingMgrFgmVM)));
                }
                // The conversion site's Target and the site itself are taken as a pair, because
                // Target must be invoked with its own site as its first argument.
                Func<CallSite, object, string> toText = YiBaoXiangMuMappingMgrFgmVM.ObjectCallSitesD.Site8.Target;
                CallSite<Func<CallSite, object, string>> toTextSite = YiBaoXiangMuMappingMgrFgmVM.ObjectCallSitesD.Site8;
                if (YiBaoXiangMuMappingMgrFgmVM.ObjectCallSitesD.Site7 == null)
                {
                    // Binds a read of the member whose name comes from lookup 395352 on the item's
                    // runtime type; an item without such a member throws RuntimeBinderException
                    // when the site is invoked.
                    YiBaoXiangMuMappingMgrFgmVM.ObjectCallSitesD.Site7 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(395352), typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                // The member read runs first and its result is passed to the string conversion.
                return toText(toTextSite, YiBaoXiangMuMappingMgrFgmVM.ObjectCallSitesD.Site7.Target(YiBaoXiangMuMappingMgrFgmVM.ObjectCallSitesD.Site7, item));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool ReadFlag2(object item)
            {
                if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site2 == null)
                {
                    // CSharpBinderFlags.None makes this an implicit conversion to bool, so a null
                    // value, or a value with no implicit conversion to bool, throws rather than
                    // yielding false.
                    YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site2 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiBaoXiangMuMappingMgrFgmVM)));
                }
                Func<CallSite, object, bool> toBool = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site2.Target;
                CallSite<Func<CallSite, object, bool>> toBoolSite = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site2;
                if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site1 == null)
                {
                    // Reads the member named by lookup 234558, the same name EvaluateCondition2
                    // reads through its own Site3.
                    YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site1 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(234558), typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                // Member read first, then the bool conversion; a member holding true returns true.
                return toBool(toBoolSite, YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site1.Target(YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site1, item));
            }

            /// <summary>
            /// Computes flag &amp;&amp; !(static string method on a second member) &amp;&amp;
            /// (constant string's instance method applied to a third member), following dynamic
            /// &amp;&amp; rules: each stage asks IsFalse of the left side and, if it is false,
            /// keeps that left value without reading the right side's member.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool EvaluateCondition2(object item)
            {
                if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site13 == null)
                {
                    // Converts the combined dynamic result to bool at the end; this site is
                    // separate from the one in ReadFlag2 although both bind the same conversion.
                    YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site13 = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiBaoXiangMuMappingMgrFgmVM)));
                }
                Func<CallSite, object, bool> toBool = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site13.Target;
                CallSite<Func<CallSite, object, bool>> toBoolSite = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site13;
                if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site3 == null)
                {
                    YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site3 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(234558), typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                // The flag is read once and then used both for the IsFalse test and as the left
                // operand of the first And.
                object flag = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site3.Target(YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site3, item);
                if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site8 == null)
                {
                    // IsFalse is how dynamic && decides whether to short-circuit; it applies to
                    // whatever runtime type the flag has.
                    YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site8 = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                object firstResult;
                if (!YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site8.Target(YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site8, flag))
                {
                    if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site7 == null)
                    {
                        // BinaryOperationLogical marks this as the combining step of &&, reached
                        // only after the left side has been found not false.
                        YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site7 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                    }
                    Func<CallSite, object, object, object> andTarget = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site7.Target;
                    CallSite<Func<CallSite, object, object, object>> andSite = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site7;
                    if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site6 == null)
                    {
                        YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site6 = CallSite<Func<CallSite, object, object>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.Not, typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                    }
                    Func<CallSite, object, object> notTarget = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site6.Target;
                    CallSite<Func<CallSite, object, object>> notSite = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site6;
                    if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site5 == null)
                    {
                        // Invokes a static method of string, named by lookup 199342; IsStaticType
                        // with typeof(string) makes the receiver the type itself rather than an
                        // instance.
                        YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site5 = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199342), null, typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                    }
                    Func<CallSite, Type, object, object> stringCheckTarget = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site5.Target;
                    CallSite<Func<CallSite, Type, object, object>> stringCheckSite = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site5;
                    if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site4 == null)
                    {
                        // Reads the member named by lookup 203162, the argument for the static
                        // string method.
                        YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site4 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(203162), typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                    }
                    object memberValue = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site4.Target(YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site4, item);
                    // Example: flag true and the string method returning true gives true && !true,
                    // so firstResult is false; if the method returns false, firstResult is true.
                    firstResult = andTarget(andSite, flag, notTarget(notSite, stringCheckTarget(stringCheckSite, typeof(string), memberValue)));
                }
                else
                {
                    // Example: flag false makes IsFalse true, so firstResult stays false and the
                    // member at 203162 is never read.
                    firstResult = flag;
                }
                if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site12 == null)
                {
                    YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site12 = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                object finalResult;
                // Second stage of the chain: when firstResult is already false, the third member
                // is not read.
                if (!YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site12.Target(YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site12, firstResult))
                {
                    if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site11 == null)
                    {
                        YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site11 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                    }
                    Func<CallSite, object, object, object> andTarget = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site11.Target;
                    CallSite<Func<CallSite, object, object, object>> andSite = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site11;
                    if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site10 == null)
                    {
                        // Invokes an instance method, named by lookup 212564, on a constant string
                        // receiver, passing the item's member as the argument.
                        YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site10 = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                    }
                    Func<CallSite, string, object, object> compareTarget = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site10.Target;
                    CallSite<Func<CallSite, string, object, object>> compareSite = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site10;
                    // The receiver string comes from lookup 798 and is fetched on every call of
                    // this branch.
                    string expected = StringTable.StringLookup.Lookup(798);
                    if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site9 == null)
                    {
                        // Reads the member named by lookup 395716, passed to the method bound at
                        // Site10.
                        YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site9 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(395716), typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                    }
                    object memberValue = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site9.Target(YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site9, item);
                    // Example: firstResult true and the method returning false gives a final
                    // result of false.
                    finalResult = andTarget(andSite, firstResult, compareTarget(compareSite, expected, memberValue));
                }
                else
                {
                    // Taken when firstResult is false; the false value passes through to the bool
                    // conversion unchanged.
                    finalResult = firstResult;
                }
                // The combined value is converted to bool implicitly, so a non-bool result of the
                // method bound at Site10 throws here rather than being coerced.
                return toBool(toBoolSite, finalResult);
            }

            /// <summary>
            /// Binds the same member read and explicit string conversion as ReadText4, but through
            /// Site14 and Site15 of FlagCallSites, so the two readers share no cached bindings.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string ReadName(object item)
            {
                if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site15 == null)
                {
                    YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site15 = CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(YiBaoXiangMuMappingMgrFgmVM)));
                }
                Func<CallSite, object, string> toText = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site15.Target;
                CallSite<Func<CallSite, object, string>> toTextSite = YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site15;
                if (YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site14 == null)
                {
                    YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site14 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(395352), typeof(YiBaoXiangMuMappingMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                // Member read first, then the explicit conversion; a null member value returns
                // null.
                return toText(toTextSite, YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site14.Target(YiBaoXiangMuMappingMgrFgmVM.FlagCallSites.Site14, item));
            }
        }
    }
}
