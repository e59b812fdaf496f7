/*
 * Decides whether one dynamically typed item passes a fare filter by evaluating, through C#
 * runtime-binder call sites, the expression "code test && (kind test 1 || 2 || 3 || 4) &&
 * dictionary lookup". The code test calls a static string method, named by a StringTable key, on a
 * member of the item and the fareCode field. Each kind test compares a string constant with a
 * second member of the item. The lookup calls a method on owner.YaoFangDatas with a key taken from
 * a third member. The tests run in that order and stop at the first one that settles the result,
 * so later members are read only when needed.
 */
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    using StringTable = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9;
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        private sealed partial class FareCodeFilter
        {
            /// <summary>
            /// Holds the call sites for Matches, one per dynamic operation. They are static, so
            /// every FareCodeFilter instance shares them and each site is bound once and then
            /// reused. Each field stays null until the first call of Matches reaches that
            /// operation.
            /// </summary>
            private static class Sites
            {
                /// <summary>
                /// Converts the combined dynamic result of the whole expression to bool; this is
                /// the last step of Matches.
                /// </summary>
                internal static CallSite<Func<CallSite, object, bool>> ToBoolean;
                /// <summary>
                /// Invokes a static method on the Type passed as the first argument, with the
                /// item's code member and the fareCode string as its arguments.
                /// </summary>
                internal static CallSite<Func<CallSite, Type, object, string, object>> CodeEquals;
                /// <summary>
                /// Reads the item's code member. Its name comes from the StringTable key used where
                /// this site is created.
                /// </summary>
                internal static CallSite<Func<CallSite, object, object>> GetCode;
                /// <summary>
                /// Tests whether the code comparison is false. When it is, the &amp;&amp; operator
                /// returns that value without evaluating its right side.
                /// </summary>
                internal static CallSite<Func<CallSite, object, bool>> CodeIsFalse;
                /// <summary>
                /// Combines the code comparison with the kind-and-lookup part once the code
                /// comparison has not already settled the result as false.
                /// </summary>
                internal static CallSite<Func<CallSite, object, object, object>> CodeAnd;
                /// <summary>
                /// Compares the first kind constant with the kind member. The numbered sites 1 to 4
                /// each serve one operand of the || chain.
                /// </summary>
                internal static CallSite<Func<CallSite, string, object, object>> KindEquals1;
                internal static CallSite<Func<CallSite, object, object>> GetKind1;
                internal static CallSite<Func<CallSite, object, bool>> KindIsTrue1;
                internal static CallSite<Func<CallSite, object, object, object>> KindOr2;
                internal static CallSite<Func<CallSite, string, object, object>> KindEquals2;
                internal static CallSite<Func<CallSite, object, object>> GetKind2;
                internal static CallSite<Func<CallSite, object, bool>> KindIsTrue2;
                internal static CallSite<Func<CallSite, object, object, object>> KindOr3;
                internal static CallSite<Func<CallSite, string, object, object>> KindEquals3;
                internal static CallSite<Func<CallSite, object, object>> GetKind3;
                internal static CallSite<Func<CallSite, object, bool>> KindIsTrue3;
                internal static CallSite<Func<CallSite, object, object, object>> KindOr4;
                internal static CallSite<Func<CallSite, string, object, object>> KindEquals4;
                internal static CallSite<Func<CallSite, object, object>> GetKind4;
                /// <summary>
                /// Tests whether the whole || chain of kinds is false, which decides whether the
                /// lookup runs at all.
                /// </summary>
                internal static CallSite<Func<CallSite, object, bool>> KindIsFalse;
                /// <summary>
                /// Joins the kind result with the dictionary lookup result.
                /// </summary>
                internal static CallSite<Func<CallSite, object, object, object>> LookupAnd;
                /// <summary>
                /// Calls a method, named by a StringTable key, on the YaoFangDatas dictionary. The
                /// dictionary is bound by its compile-time type.
                /// </summary>
                internal static CallSite<Func<CallSite, Dictionary<object, object>, object, object>> LookupCall;
                /// <summary>
                /// Reads the item member whose converted value becomes the lookup key.
                /// </summary>
                internal static CallSite<Func<CallSite, object, object>> GetLookupValue;
                /// <summary>
                /// Calls a parameterless method, named by a StringTable key, on that member value.
                /// It runs only when the value is not null.
                /// </summary>
                internal static CallSite<Func<CallSite, object, object>> ConvertLookupValue;
            }

            /// <summary>
            /// Returns true only if every test passes. If the code test returns false, Matches
            /// returns false at once and reads no further members of the item. Any failure to bind
            /// a member or operator on the item surfaces as a RuntimeBinderException from the call
            /// site that failed.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool Matches(object item)
            {
                // Each site is created lazily with this null check. Every binder names
                // YiZhuAddFareViewModel as its context, which sets which members the binding may
                // access.
                if (Sites.ToBoolean == null)
                {
                    Sites.ToBoolean = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(YiZhuAddFareViewModel)));
                }
                // The Target delegate and the site are both captured before use because a
                // call-site delegate is always invoked with its own site as the first argument.
                Func<CallSite, object, bool> toBoolean = Sites.ToBoolean.Target;
                CallSite<Func<CallSite, object, bool>> toBooleanSite = Sites.ToBoolean;
                if (Sites.CodeEquals == null)
                {
                    // The same method-name key is used here and in the four kind comparisons. Here
                    // it is bound as a static call on the Type argument (the IsStaticType flag);
                    // in the kind comparisons it is an instance call on a string constant.
                    Sites.CodeEquals = CallSite<Func<CallSite, Type, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(13008), null, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                        }));
                }
                Func<CallSite, Type, object, string, object> codeEquals = Sites.CodeEquals.Target;
                CallSite<Func<CallSite, Type, object, string, object>> codeEqualsSite = Sites.CodeEquals;
                // Passing typeof(string) with the IsStaticType flag makes the binder look the
                // method up on string itself, not on the System.Type object.
                Type stringType = typeof(string);
                if (Sites.GetCode == null)
                {
                    Sites.GetCode = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(23650), typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                // Evaluates the left operand of the outer &&: the static string method applied to
                // the item's code member and the fareCode field. The result stays dynamic until
                // the final conversion.
                object codeMatch = codeEquals(codeEqualsSite, stringType, Sites.GetCode.Target(Sites.GetCode, item), fareCode);
                if (Sites.CodeIsFalse == null)
                {
                    Sites.CodeIsFalse = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                }
                object result;
                // Applies dynamic && short-circuiting: when IsFalse holds for codeMatch, the else
                // branch returns codeMatch unchanged, so the kind and lookup members are never
                // read. For example, if the code member differs from fareCode, the result is false
                // and the method returns false here.
                if (!Sites.CodeIsFalse.Target(Sites.CodeIsFalse, codeMatch))
                {
                    if (Sites.CodeAnd == null)
                    {
                        Sites.CodeAnd = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                    }
                    Func<CallSite, object, object, object> codeAnd = Sites.CodeAnd.Target;
                    CallSite<Func<CallSite, object, object, object>> codeAndSite = Sites.CodeAnd;
                    // Holds the left operand so the outer And can be applied after the right side
                    // has been computed.
                    object codeLeft = codeMatch;
                    if (Sites.KindEquals1 == null)
                    {
                        // The Constant flag marks the string receiver as a literal constant for
                        // the binder; the kind member is bound at run time.
                        Sites.KindEquals1 = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(13008), null, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                    }
                    Func<CallSite, string, object, object> kindEquals1 = Sites.KindEquals1.Target;
                    CallSite<Func<CallSite, string, object, object>> kindEquals1Site = Sites.KindEquals1;
                    // The first of four kind constants, each taken from StringTable by its own
                    // key. The item matches the kind test if its kind member equals any one of
                    // them.
                    string firstKind = StringTable.ol99ukmDA(23594);
                    if (Sites.GetKind1 == null)
                    {
                        Sites.GetKind1 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(23486), typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                    }
                    object anyKind, current, firstOrSecond;
                    // All four comparisons read the same kind member, with one site per
                    // comparison, so the member is read again for each constant tried until one
                    // matches.
                    object firstMatch = kindEquals1(kindEquals1Site, firstKind, Sites.GetKind1.Target(Sites.GetKind1, item));
                    if (Sites.KindIsTrue1 == null)
                    {
                        Sites.KindIsTrue1 = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                    }
                    object secondResult;
                    // Dynamic || short-circuit: if IsTrue holds for the first match, the second
                    // comparison is skipped and firstMatch is carried forward.
                    if (!Sites.KindIsTrue1.Target(Sites.KindIsTrue1, firstMatch))
                    {
                        if (Sites.KindOr2 == null)
                        {
                            // Logical Or site used only when the left side was not true. It
                            // combines the previous result with the next comparison.
                            Sites.KindOr2 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.Or, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        Func<CallSite, object, object, object> kindOr2 = Sites.KindOr2.Target;
                        CallSite<Func<CallSite, object, object, object>> kindOr2Site = Sites.KindOr2;
                        object secondLeft = firstMatch;
                        if (Sites.KindEquals2 == null)
                        {
                            Sites.KindEquals2 = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(13008), null, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        Func<CallSite, string, object, object> kindEquals2 = Sites.KindEquals2.Target;
                        CallSite<Func<CallSite, string, object, object>> kindEquals2Site = Sites.KindEquals2;
                        // Second kind constant. For example, if the kind member equals this value,
                        // firstMatch is false, Or(false, true) gives true, and the third and
                        // fourth comparisons are then skipped.
                        string secondKind = StringTable.ol99ukmDA(19516);
                        if (Sites.GetKind2 == null)
                        {
                            Sites.GetKind2 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(23486), typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        secondResult = kindOr2(kindOr2Site, secondLeft, kindEquals2(kindEquals2Site, secondKind, Sites.GetKind2.Target(Sites.GetKind2, item)));
                    }
                    else
                    {
                        // First constant already matched, so its result passes through without
                        // reading the kind member again.
                        secondResult = firstMatch;
                    }
                    firstOrSecond = secondResult;
                    if (Sites.KindIsTrue2 == null)
                    {
                        Sites.KindIsTrue2 = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                    }
                    object thirdResult;
                    // Same short-circuit for the third operand. It runs only when neither the
                    // first nor the second constant matched.
                    if (!Sites.KindIsTrue2.Target(Sites.KindIsTrue2, firstOrSecond))
                    {
                        if (Sites.KindOr3 == null)
                        {
                            Sites.KindOr3 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.Or, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        Func<CallSite, object, object, object> kindOr3 = Sites.KindOr3.Target;
                        CallSite<Func<CallSite, object, object, object>> kindOr3Site = Sites.KindOr3;
                        object thirdLeft = firstOrSecond;
                        if (Sites.KindEquals3 == null)
                        {
                            Sites.KindEquals3 = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(13008), null, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        Func<CallSite, string, object, object> kindEquals3 = Sites.KindEquals3.Target;
                        CallSite<Func<CallSite, string, object, object>> kindEquals3Site = Sites.KindEquals3;
                        // Third kind constant, compared in the same way as the first two.
                        string thirdKind = StringTable.ol99ukmDA(28296);
                        if (Sites.GetKind3 == null)
                        {
                            Sites.GetKind3 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(23486), typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        // Combines the running result with the third comparison.
                        thirdResult = kindOr3(kindOr3Site, thirdLeft, kindEquals3(kindEquals3Site, thirdKind, Sites.GetKind3.Target(Sites.GetKind3, item)));
                    }
                    else
                    {
                        thirdResult = firstOrSecond;
                    }
                    current = thirdResult;
                    if (Sites.KindIsTrue3 == null)
                    {
                        Sites.KindIsTrue3 = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                    }
                    object fourthResult;
                    // Last || step. It is reached only when none of the first three constants
                    // matched.
                    if (!Sites.KindIsTrue3.Target(Sites.KindIsTrue3, current))
                    {
                        if (Sites.KindOr4 == null)
                        {
                            Sites.KindOr4 = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.Or, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        Func<CallSite, object, object, object> kindOr4 = Sites.KindOr4.Target;
                        CallSite<Func<CallSite, object, object, object>> kindOr4Site = Sites.KindOr4;
                        object fourthLeft = current;
                        if (Sites.KindEquals4 == null)
                        {
                            Sites.KindEquals4 = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(13008), null, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        Func<CallSite, string, object, object> kindEquals4 = Sites.KindEquals4.Target;
                        CallSite<Func<CallSite, string, object, object>> kindEquals4Site = Sites.KindEquals4;
                        // Fourth and last kind constant. If it does not match either, anyKind ends
                        // up false.
                        string fourthKind = StringTable.ol99ukmDA(23478);
                        if (Sites.GetKind4 == null)
                        {
                            Sites.GetKind4 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(23486), typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        // Combines the running result with the fourth comparison, giving the final
                        // value of the || chain.
                        fourthResult = kindOr4(kindOr4Site, fourthLeft, kindEquals4(kindEquals4Site, fourthKind, Sites.GetKind4.Target(Sites.GetKind4, item)));
                    }
                    else
                    {
                        fourthResult = current;
                    }
                    // anyKind is the value of the whole || chain and becomes the left operand of
                    // the inner &&.
                    anyKind = fourthResult;
                    if (Sites.KindIsFalse == null)
                    {
                        Sites.KindIsFalse = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                    }
                    object kindAndLookup;
                    // Inner && short-circuit: when no kind matched, the lookup is skipped and
                    // anyKind (false) is returned as the right side of the outer And.
                    if (!Sites.KindIsFalse.Target(Sites.KindIsFalse, anyKind))
                    {
                        if (Sites.LookupAnd == null)
                        {
                            // Logical And site that joins the kind result with the lookup result.
                            Sites.LookupAnd = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        Func<CallSite, object, object, object> lookupAnd = Sites.LookupAnd.Target;
                        CallSite<Func<CallSite, object, object, object>> lookupAndSite = Sites.LookupAnd;
                        object lookupLeft = anyKind;
                        if (Sites.LookupCall == null)
                        {
                            // The dictionary argument is bound by its compile-time type, so the
                            // method named by the key is resolved on Dictionary<object, object>.
                            // The key argument is bound by its runtime type.
                            Sites.LookupCall = CallSite<Func<CallSite, Dictionary<object, object>, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(38564), null, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        Func<CallSite, Dictionary<object, object>, object, object> lookupCall = Sites.LookupCall.Target;
                        CallSite<Func<CallSite, Dictionary<object, object>, object, object>> lookupCallSite = Sites.LookupCall;
                        // The owner's dictionary is read on each call that reaches this point, so
                        // it reflects its contents at the time Matches runs.
                        Dictionary<object, object> yaoFangDatas = owner.YaoFangDatas;
                        if (Sites.GetLookupValue == null)
                        {
                            // Reads the item member that supplies the lookup key. It is a
                            // different StringTable key from the code and kind members.
                            Sites.GetLookupValue = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(30464), typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                }));
                        }
                        // The current local is reused here to hold the member value. Its earlier
                        // kind result is no longer needed because it has already been copied into
                        // anyKind.
                        current = Sites.GetLookupValue.Target(Sites.GetLookupValue, item);
                        object lookupKey;
                        // Null-conditional pattern: a null member value yields a null key without
                        // calling any method on it.
                        if (current == null)
                        {
                            lookupKey = null;
                        }
                        else
                        {
                            if (Sites.ConvertLookupValue == null)
                            {
                                // Binds a zero-argument method call on the member value. The
                                // method name comes from StringTable.
                                Sites.ConvertLookupValue = CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.ol99ukmDA(11840), null, typeof(YiZhuAddFareViewModel), new CSharpArgumentInfo[] {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                                    }));
                            }
                            // The converted value becomes the key passed to the dictionary method.
                            lookupKey = Sites.ConvertLookupValue.Target(Sites.ConvertLookupValue, current);
                        }
                        // Right side of the inner &&: the kind result combined with the dictionary
                        // method's result for this key.
                        kindAndLookup = lookupAnd(lookupAndSite, lookupLeft, lookupCall(lookupCallSite, yaoFangDatas, lookupKey));
                    }
                    else
                    {
                        // No kind matched, so the value stays false and the dictionary is not
                        // touched.
                        kindAndLookup = anyKind;
                    }
                    // Completes the outer &&: the code comparison combined with the
                    // kind-and-lookup result.
                    result = codeAnd(codeAndSite, codeLeft, kindAndLookup);
                }
                else
                {
                    // The code comparison was false, so it becomes the result directly.
                    result = codeMatch;
                }
                // Converts the dynamic result to bool. A result whose runtime type the binder
                // cannot convert to bool raises a RuntimeBinderException here.
                return toBoolean(toBooleanSite, result);
            }
        }
    }
}
