/*
 * Reads string values from loosely typed objects and tests whether one object matches another,
 * binding member reads, member calls, conversions and logical operators at run time through the C#
 * runtime binder. PredicateCache turns an object into a string, either from one of its members or
 * from a call on one of its members. FilterHelper compares a candidate passed in against its
 * stored item field through a chain of and-combined tests. Each call site is built the first time
 * it is needed and kept in static fields of the enclosing view model's site holders, so later
 * calls reuse the bound rules. Member names are fetched from StringTable.StringLookup by numeric
 * key rather than written inline.
 */
using System;
using System.Linq;
using System.Text;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System.IO;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.YiBao.Fragments;
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using System;
    
    
    public partial class LiaoNingListViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        private sealed partial class PredicateCache
        {
            
            /// <summary>
            /// Reads the member keyed 209280 from tc, calls the member keyed 212942 on that result
            /// with no arguments, and explicitly converts the outcome to string. When the first
            /// member is null, the call step is skipped and null goes to the conversion. For
            /// example, if tc's first member holds null, the result is a null string rather than an
            /// exception. A null tc, or a member missing on tc's runtime type, makes the binder
            /// throw a RuntimeBinderException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal string ReadLabel(object tc)
            {
                // The conversion site is built only while its static field is still null. Once
                // set, every later call reuses it, so binding rules learned for earlier receiver
                // types stay cached.
                if ((LiaoNingListViewModel.ConversionSites.StringConvertSite == null))
                {
                    LiaoNingListViewModel.ConversionSites.StringConvertSite = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, string>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.Convert(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(LiaoNingListViewModel)));
                }
                // The delegate and its site are taken into locals before the nested member reads
                // run, so the final conversion call pairs the Target with the same site object it
                // came from.
                System.Func<System.Runtime.CompilerServices.CallSite, object, string> convert = LiaoNingListViewModel.ConversionSites.StringConvertSite.Target;
                System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, string>> convertSite = LiaoNingListViewModel.ConversionSites.StringConvertSite;
                // This is a separate, lazily built site for reading the first member. Its argument
                // info has no flags, so the receiver's runtime type decides which member is bound.
                if ((LiaoNingListViewModel.ConversionSites.InvokeGetSeven == null))
                {
                    LiaoNingListViewModel.ConversionSites.InvokeGetSeven = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(209280), typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                }
                // Reads the first member from tc. The result may be any object, including null,
                // and that decides the branch below.
                object member = LiaoNingListViewModel.ConversionSites.InvokeGetSeven.Target(LiaoNingListViewModel.ConversionSites.InvokeGetSeven, tc);
                object value;
                // The null test is a plain object reference check. It keeps a null first member
                // from reaching the invoke site, where binding on null would throw.
                if ((member == null))
                {
                    value = null;
                }
                else
                {
                    // This site is built only on the non-null path, so it stays unset as long as
                    // every object seen so far returned null for the first member.
                    if ((LiaoNingListViewModel.ConversionSites.InvokeGetEight == null))
                    {
                        LiaoNingListViewModel.ConversionSites.InvokeGetEight = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212942), null, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    value = LiaoNingListViewModel.ConversionSites.InvokeGetEight.Target(LiaoNingListViewModel.ConversionSites.InvokeGetEight, member);
                }
                // ConvertExplicit gives cast semantics: a string passes through, null becomes a
                // null string, and a value with no explicit conversion to string throws at run
                // time.
                return convert(convertSite, value);
            }
            
            /// <summary>
            /// Reads one member from tc by run-time binding and explicitly converts it to string,
            /// with no null step between the two. A null member value yields null, while a null tc
            /// throws because the binder cannot bind on a null reference. Its sites live in
            /// MixedCallSites, apart from the ones ReadLabel uses, so the two methods cache their
            /// bindings independently.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal string ReadCode(object tc)
            {
                // Follows the same lazy creation rule as the other sites: built once when the
                // field is null and shared by all later calls of this method.
                if ((LiaoNingListViewModel.MixedCallSites.StringConvertThree == null))
                {
                    LiaoNingListViewModel.MixedCallSites.StringConvertThree = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, string>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.Convert(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(LiaoNingListViewModel)));
                }
                System.Func<System.Runtime.CompilerServices.CallSite, object, string> convert = LiaoNingListViewModel.MixedCallSites.StringConvertThree.Target;
                System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, string>> convertSite = LiaoNingListViewModel.MixedCallSites.StringConvertThree;
                // This GetMember site serves the single member the method reads. Like the other
                // sites here, it binds against the runtime type of the object passed in.
                if ((LiaoNingListViewModel.MixedCallSites.InvokeGetFortyNine == null))
                {
                    LiaoNingListViewModel.MixedCallSites.InvokeGetFortyNine = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(412844), typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                }
                // The member read is nested inside the conversion call. The member is fetched
                // first, and its value, whatever its runtime type, goes straight to the explicit
                // string conversion.
                return convert(convertSite, LiaoNingListViewModel.MixedCallSites.InvokeGetFortyNine.Target(LiaoNingListViewModel.MixedCallSites.InvokeGetFortyNine, tc));
            }
        }
        
        private sealed partial class FilterHelper
        {
            
            /// <summary>
            /// The object each candidate t is compared against. It must be set before MatchesItem
            /// reaches its second stage, because its members are then read through run-time
            /// binding, which throws on null.
            /// </summary>
            public object item;
            
            /// <summary>
            /// Decides whether t matches by evaluating a four-part conjunction with short-circuit
            /// rules. First, the constant string from key 412578 is tested, via the member keyed
            /// 212564, against t's member keyed 411252. Then three stages each call the static
            /// member keyed 212564 on LiaoNingListViewModel with the same-named member of t and of
            /// item (keys 233654, 270242, 234350). Each stage runs only when the running result is
            /// not false, and the final value is converted to bool. If the first test yields false,
            /// no member of item is read and the method returns false.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesItem(object t)
            {
                // The bool conversion uses no flags, so implicit conversion rules apply. A final
                // result that is not convertible to bool throws at run time rather than returning
                // false.
                if ((LiaoNingListViewModel.CallSiteCache.IsTrueTen == null))
                {
                    LiaoNingListViewModel.CallSiteCache.IsTrueTen = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, bool>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.Convert(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, typeof(bool), typeof(LiaoNingListViewModel)));
                }
                System.Func<System.Runtime.CompilerServices.CallSite, object, bool> toBool = LiaoNingListViewModel.CallSiteCache.IsTrueTen.Target;
                System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, bool>> toBoolSite = LiaoNingListViewModel.CallSiteCache.IsTrueTen;
                // Invokes a member on a string receiver with one argument. The receiver's info is
                // UseCompileTimeType with Constant, so binding treats it as a constant of static
                // type string instead of inspecting its runtime type.
                if ((LiaoNingListViewModel.CallSiteCache.StringInvokeOne == null))
                {
                    LiaoNingListViewModel.CallSiteCache.StringInvokeOne = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, string, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.Constant, null), 
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                }
                System.Func<System.Runtime.CompilerServices.CallSite, string, object, object> stringEquals = LiaoNingListViewModel.CallSiteCache.StringInvokeOne.Target;
                System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, string, object, object>> stringEqualsSite = LiaoNingListViewModel.CallSiteCache.StringInvokeOne;
                // The fixed left side of the first test, fetched on every call before the member
                // of t is read.
                string expected = StringTable.StringLookup.Lookup(412578);
                if ((LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyThree == null))
                {
                    LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyThree = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(411252), typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                }
                object afterThird;
                object afterSecond;
                // First stage: t's member keyed 411252 is read and passed as the argument. The
                // result stays an object because the invoked member's return type is known only at
                // run time.
                object firstMatch = stringEquals(stringEqualsSite, expected, LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyThree.Target(LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyThree, t));
                // An IsFalse unary site implements the short-circuit check of a logical and: it
                // asks whether the left value counts as false without first converting it to bool.
                if ((LiaoNingListViewModel.CallSiteCache.IsTrueSeven == null))
                {
                    LiaoNingListViewModel.CallSiteCache.IsTrueSeven = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, bool>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.UnaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, System.Linq.Expressions.ExpressionType.IsFalse, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                }
                object secondResult;
                // When firstMatch is not false, the second test is evaluated and combined with it.
                // Otherwise firstMatch itself is carried forward unchanged, which follows C#'s &&
                // on dynamic values.
                if (!LiaoNingListViewModel.CallSiteCache.IsTrueSeven.Target(LiaoNingListViewModel.CallSiteCache.IsTrueSeven, firstMatch))
                {
                    // BinaryOperationLogical with And marks this as the combining half of a &&,
                    // not a plain &, so the binder applies logical-and rules to the two operands.
                    if ((LiaoNingListViewModel.CallSiteCache.BinaryOperatorFive == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.BinaryOperatorFive = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.BinaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.BinaryOperationLogical, System.Linq.Expressions.ExpressionType.And, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), 
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    System.Func<System.Runtime.CompilerServices.CallSite, object, object, object> andOperation = LiaoNingListViewModel.CallSiteCache.BinaryOperatorFive.Target;
                    System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object, object>> andSite = LiaoNingListViewModel.CallSiteCache.BinaryOperatorFive;
                    object left = firstMatch;
                    // IsStaticType on the first argument makes the binder call a static member on
                    // the type passed in, here LiaoNingListViewModel, with the two member values
                    // as its arguments.
                    if ((LiaoNingListViewModel.CallSiteCache.TypeBinaryOne == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.TypeBinaryOne = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.IsStaticType, null), 
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), 
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object> staticEquals = LiaoNingListViewModel.CallSiteCache.TypeBinaryOne.Target;
                    System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object>> staticEqualsSite = LiaoNingListViewModel.CallSiteCache.TypeBinaryOne;
                    System.Type ownerType = typeof(LiaoNingListViewModel);
                    // Two distinct sites read the same member name, one from t and one from item.
                    // Keeping them apart lets each cache bindings for its own receiver's runtime
                    // type.
                    if ((LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyFour == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyFour = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(233654), typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    object candidateValue = LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyFour.Target(LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyFour, t);
                    if ((LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyFive == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyFive = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(233654), typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    // Worked case: if t and item both hold values for the member keyed 233654 and
                    // the static call returns true, true And true gives true and the chain moves
                    // on. If the call returns false, that false stops stages three and four.
                    secondResult = andOperation(andSite, left, staticEquals(staticEqualsSite, ownerType, candidateValue, LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyFive.Target(LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyFive, item)));
                }
                else
                {
                    // A false first result is kept as is, so later stages see false and skip their
                    // member reads on t and item.
                    secondResult = firstMatch;
                }
                afterSecond = secondResult;
                // The IsFalse site for the second check is separate from the first, so it caches
                // rules for the type of the second-stage result on its own.
                if ((LiaoNingListViewModel.CallSiteCache.IsTrueEight == null))
                {
                    LiaoNingListViewModel.CallSiteCache.IsTrueEight = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, bool>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.UnaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, System.Linq.Expressions.ExpressionType.IsFalse, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                }
                object thirdResult;
                // The third stage repeats the same pattern on the member keyed 270242. It runs
                // only if both earlier stages left a value that is not false.
                if (!LiaoNingListViewModel.CallSiteCache.IsTrueEight.Target(LiaoNingListViewModel.CallSiteCache.IsTrueEight, afterSecond))
                {
                    if ((LiaoNingListViewModel.CallSiteCache.BinaryOperatorSix == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.BinaryOperatorSix = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.BinaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.BinaryOperationLogical, System.Linq.Expressions.ExpressionType.And, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), 
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    System.Func<System.Runtime.CompilerServices.CallSite, object, object, object> andOperation = LiaoNingListViewModel.CallSiteCache.BinaryOperatorSix.Target;
                    System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object, object>> andSite = LiaoNingListViewModel.CallSiteCache.BinaryOperatorSix;
                    object left = afterSecond;
                    if ((LiaoNingListViewModel.CallSiteCache.TypeBinaryTwo == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.TypeBinaryTwo = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.IsStaticType, null), 
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), 
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object> staticEquals = LiaoNingListViewModel.CallSiteCache.TypeBinaryTwo.Target;
                    System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object>> staticEqualsSite = LiaoNingListViewModel.CallSiteCache.TypeBinaryTwo;
                    System.Type ownerType = typeof(LiaoNingListViewModel);
                    // These sites are fields distinct from the second stage's, even though the
                    // pattern is the same, so each stage keeps its own cached bindings.
                    if ((LiaoNingListViewModel.CallSiteCache.InvokeGetTwentySix == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.InvokeGetTwentySix = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(270242), typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    object candidateValue = LiaoNingListViewModel.CallSiteCache.InvokeGetTwentySix.Target(LiaoNingListViewModel.CallSiteCache.InvokeGetTwentySix, t);
                    if ((LiaoNingListViewModel.CallSiteCache.InvokeGetTwentySeven == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.InvokeGetTwentySeven = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(270242), typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    thirdResult = andOperation(andSite, left, staticEquals(staticEqualsSite, ownerType, candidateValue, LiaoNingListViewModel.CallSiteCache.InvokeGetTwentySeven.Target(LiaoNingListViewModel.CallSiteCache.InvokeGetTwentySeven, item)));
                }
                else
                {
                    // Carries a false result forward so the fourth stage is skipped too.
                    thirdResult = afterSecond;
                }
                afterThird = thirdResult;
                if ((LiaoNingListViewModel.CallSiteCache.IsTrueNine == null))
                {
                    LiaoNingListViewModel.CallSiteCache.IsTrueNine = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, bool>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.UnaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, System.Linq.Expressions.ExpressionType.IsFalse, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                }
                object allMatch;
                // The final stage compares the member keyed 234350 of t and item, again only when
                // the running result is not false.
                if (!LiaoNingListViewModel.CallSiteCache.IsTrueNine.Target(LiaoNingListViewModel.CallSiteCache.IsTrueNine, afterThird))
                {
                    if ((LiaoNingListViewModel.CallSiteCache.BinaryOperatorSeven == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.BinaryOperatorSeven = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.BinaryOperation(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.BinaryOperationLogical, System.Linq.Expressions.ExpressionType.And, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), 
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    System.Func<System.Runtime.CompilerServices.CallSite, object, object, object> andOperation = LiaoNingListViewModel.CallSiteCache.BinaryOperatorSeven.Target;
                    System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object, object>> andSite = LiaoNingListViewModel.CallSiteCache.BinaryOperatorSeven;
                    object left = afterThird;
                    if ((LiaoNingListViewModel.CallSiteCache.TypeBinaryThree == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.TypeBinaryThree = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType | Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.IsStaticType, null), 
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null), 
                                    Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object> staticEquals = LiaoNingListViewModel.CallSiteCache.TypeBinaryThree.Target;
                    System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, System.Type, object, object, object>> staticEqualsSite = LiaoNingListViewModel.CallSiteCache.TypeBinaryThree;
                    System.Type ownerType = typeof(LiaoNingListViewModel);
                    if ((LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyEight == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyEight = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(234350), typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    object candidateValue = LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyEight.Target(LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyEight, t);
                    if ((LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyNine == null))
                    {
                        LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyNine = System.Runtime.CompilerServices.CallSite<System.Func<System.Runtime.CompilerServices.CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None, StringTable.StringLookup.Lookup(234350), typeof(LiaoNingListViewModel), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[] {
                                Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null)}));
                    }
                    // Trace with three true stages: true And the static call's result gives
                    // allMatch equal to that result, so the fourth comparison alone decides the
                    // outcome.
                    allMatch = andOperation(andSite, left, staticEquals(staticEqualsSite, ownerType, candidateValue, LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyNine.Target(LiaoNingListViewModel.CallSiteCache.InvokeGetTwentyNine, item)));
                }
                else
                {
                    // Any earlier false reaches here unchanged, so a single failed stage makes the
                    // whole match false.
                    allMatch = afterThird;
                }
                // The combined object is converted to bool only at the end, so intermediate
                // results may be of any type the dynamic And and IsFalse operators accept.
                return toBool(toBoolSite, allMatch);
            }
        }
    }
}
