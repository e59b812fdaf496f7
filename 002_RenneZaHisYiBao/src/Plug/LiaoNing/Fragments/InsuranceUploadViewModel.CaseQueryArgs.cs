/*
 * Turns one dynamically typed item into a string-keyed dictionary and appends it to the shared
 * diseinfo list. AddRecord works out a kind string by running up to three dynamic tests on one
 * member of the item. That kind decides which of the item's two value members fill which pair of
 * output fields. Two fields of the nested class carry state across calls: Index numbers records in
 * call order, and main makes sure only one record gets the 804 marker. Dynamic call sites are held
 * in CallSiteCache2 fields and are built only when a field is still null, so later calls reuse
 * them.
 */
#pragma warning disable 1591

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using Microsoft.CSharp.RuntimeBinder;
    using RenneZa.Common.Fragments;
    
    public partial class InsuranceUploadViewModel : ListViewModel<object> {
        
        private sealed partial class CaseQueryArgs {
            
            /// <summary>
            /// Builds one record from item, appends it to diseinfo, and advances Index and possibly
            /// main. Every member access on item is late-bound, so a member missing at runtime
            /// surfaces as a binder exception and no record is added. Inlining is switched off for
            /// this method.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddRecord(object item) {
                // Default kind: it stays as this lookup when none of the three tests below
                // succeed, and the same lookup is written to the first field of the record.
                string kind = StringTable.StringLookup.Lookup(125596);
                // Each call site is created on the first call that finds its field null, then
                // reused; the same pattern repeats for every site in this method.
                if (CallSiteCache2.TestSite4 == null) {
                    CallSiteCache2.TestSite4 = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // The member named by lookup 212564 is invoked with the code string as receiver (a
                // compile-time constant argument) and the item's status value as its single
                // argument.
                if (CallSiteCache2.NamedGetSite2 == null) {
                    CallSiteCache2.NamedGetSite2 = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // First code checked; a match gives kind lookup 125652.
                string firstCode = StringTable.StringLookup.Lookup(125178);
                if (CallSiteCache2.ValueSite4 == null) {
                    CallSiteCache2.ValueSite4 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(361968), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // Reads the member named by lookup 361968 from item; each test branch reads it
                // again through its own site rather than reusing this value.
                object firstStatus = CallSiteCache2.ValueSite4.Target(CallSiteCache2.ValueSite4, item);
                // The invoke result is converted to bool through the dynamic IsTrue operation, so
                // the member must return something that can be treated as true or false.
                if (CallSiteCache2.TestSite4.Target(CallSiteCache2.TestSite4, CallSiteCache2.NamedGetSite2.Target(CallSiteCache2.NamedGetSite2, firstCode, firstStatus))) {
                    kind = StringTable.StringLookup.Lookup(125652);
                }
                else {
                    // Reached only when the first test fails, so the tests are tried in order and
                    // the first success wins.
                    if (CallSiteCache2.TestSite5 == null) {
                        CallSiteCache2.TestSite5 = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                    }
                    if (CallSiteCache2.NamedGetSite3 == null) {
                        CallSiteCache2.NamedGetSite3 = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), 
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                    }
                    // Second code checked; a match gives kind lookup 125668.
                    string secondCode = StringTable.StringLookup.Lookup(127738);
                    if (CallSiteCache2.ValueSite5 == null) {
                        CallSiteCache2.ValueSite5 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(361968), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                    }
                    // Second read of the same member of item, through a separate site.
                    object secondStatus = CallSiteCache2.ValueSite5.Target(CallSiteCache2.ValueSite5, item);
                    if (CallSiteCache2.TestSite5.Target(CallSiteCache2.TestSite5, CallSiteCache2.NamedGetSite3.Target(CallSiteCache2.NamedGetSite3, secondCode, secondStatus))) {
                        kind = StringTable.StringLookup.Lookup(125668);
                    }
                    else {
                        // Third and last test, reached only when both earlier ones fail.
                        if (CallSiteCache2.TestSite6 == null) {
                            CallSiteCache2.TestSite6 = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                        }
                        if (CallSiteCache2.NamedGetSite4 == null) {
                            CallSiteCache2.NamedGetSite4 = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), 
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                        }
                        // The third code and the kind it selects are the same lookup, 804.
                        string thirdCode = StringTable.StringLookup.Lookup(804);
                        if (CallSiteCache2.ValueSite6 == null) {
                            CallSiteCache2.ValueSite6 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(361968), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                        }
                        // Third read of the member named by lookup 361968.
                        object thirdStatus = CallSiteCache2.ValueSite6.Target(CallSiteCache2.ValueSite6, item);
                        if (CallSiteCache2.TestSite6.Target(CallSiteCache2.TestSite6, CallSiteCache2.NamedGetSite4.Target(CallSiteCache2.NamedGetSite4, thirdCode, thirdStatus))) {
                            // If this test also fails, kind keeps its default from lookup 125596.
                            kind = StringTable.StringLookup.Lookup(804);
                        }
                    }
                }
                // diseinfo is shared state of the nested class; each call appends exactly one
                // dictionary to it.
                List<Dictionary<string, object>> target = diseinfo;
                Dictionary<string, object> record = new Dictionary<string, object>();
                // Keys added with record.Add are fixed lookups; the later fields go through the
                // dynamic site whose member name comes from lookup 199400.
                record.Add(StringTable.StringLookup.Lookup(133148), StringTable.StringLookup.Lookup(125596));
                // This reads main before it can be set further down, so the record that sets main
                // itself gets marker 804. Example: the first item of kind 804 gets 804 and sets
                // main; a second item of kind 804 then gets 798, and so do all other kinds.
                record.Add(StringTable.StringLookup.Lookup(134170), (StringTable.StringLookup.Lookup(804).Equals(kind) && !main) ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798));
                // Holds Index before it is incremented at the end of the method. Successive calls
                // starting at 0 store "0", "1", "2".
                record.Add(StringTable.StringLookup.Lookup(405696), Index.ToString());
                // Member 199400 is invoked on the record with the compile-time-typed dictionary, a
                // constant string key and the dynamic value as its arguments.
                if (CallSiteCache2.DictSetSite2 == null) {
                    CallSiteCache2.DictSetSite2 = CallSite<Action<CallSite, Dictionary<string, object>, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.StringLookup.Lookup(199400), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // The value for this key is read from the item's member named by lookup 405716
                // whatever the kind.
                string nameKey = StringTable.StringLookup.Lookup(196634);
                if (CallSiteCache2.ValueSite7 == null) {
                    CallSiteCache2.ValueSite7 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(405716), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                object nameValue = CallSiteCache2.ValueSite7.Target(CallSiteCache2.ValueSite7, item);
                // Stores the name value through the dynamic site, so its runtime type is whatever
                // item returns.
                CallSiteCache2.DictSetSite2.Target(CallSiteCache2.DictSetSite2, record, nameKey, nameValue);
                if (CallSiteCache2.DictSetSite3 == null) {
                    CallSiteCache2.DictSetSite3 = CallSite<Action<CallSite, Dictionary<string, object>, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.StringLookup.Lookup(199400), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // This field and the quantity field below are filled only for kinds 804 and
                // 125596, the third-test kind and the default kind.
                string priceKey = StringTable.StringLookup.Lookup(405738);
                object priceValue;
                // For kinds 125652 and 125668 this value is an empty string, and the item's value
                // goes to the unit-price field instead.
                if (!object.Equals(StringTable.StringLookup.Lookup(804), kind) && !object.Equals(StringTable.StringLookup.Lookup(125596), kind)) {
                    priceValue = "";
                }
                else {
                    // Member 405766 is read here for this field and again at 147 for the
                    // unit-price field, so one of the two fields gets it and the other is left
                    // empty.
                    if (CallSiteCache2.ValueSite8 == null) {
                        CallSiteCache2.ValueSite8 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(405766), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                    }
                    priceValue = CallSiteCache2.ValueSite8.Target(CallSiteCache2.ValueSite8, item);
                }
                // Stores the chosen value, either item data or "", under the price key.
                CallSiteCache2.DictSetSite3.Target(CallSiteCache2.DictSetSite3, record, priceKey, priceValue);
                if (CallSiteCache2.DictSetSite4 == null) {
                    CallSiteCache2.DictSetSite4 = CallSite<Action<CallSite, Dictionary<string, object>, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.StringLookup.Lookup(199400), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // Pairs with the price field: filled only for the same two kinds.
                string quantityKey = StringTable.StringLookup.Lookup(405778);
                object quantityValue;
                // Same kind condition as at 104, so price and quantity are either both filled or
                // both empty.
                if (!object.Equals(StringTable.StringLookup.Lookup(804), kind) && !object.Equals(StringTable.StringLookup.Lookup(125596), kind)) {
                    quantityValue = "";
                }
                else {
                    if (CallSiteCache2.ValueSite9 == null) {
                        CallSiteCache2.ValueSite9 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206488), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                    }
                    // Member 206488 is also read at 166 for the amount field; the kind decides
                    // which of the two fields it ends up in.
                    quantityValue = CallSiteCache2.ValueSite9.Target(CallSiteCache2.ValueSite9, item);
                }
                // Stores the quantity value or "".
                CallSiteCache2.DictSetSite4.Target(CallSiteCache2.DictSetSite4, record, quantityKey, quantityValue);
                if (CallSiteCache2.DictSetSite5 == null) {
                    CallSiteCache2.DictSetSite5 = CallSite<Action<CallSite, Dictionary<string, object>, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.StringLookup.Lookup(199400), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // This field and the amount field below are the reverse of the price and quantity
                // pair: filled only for kinds 125652 and 125668.
                string unitPriceKey = StringTable.StringLookup.Lookup(203714);
                object unitPriceValue;
                // For the default kind or kind 804 this gives "", since the two sets of kinds
                // never overlap.
                if (!object.Equals(StringTable.StringLookup.Lookup(125652), kind) && !object.Equals(StringTable.StringLookup.Lookup(125668), kind)) {
                    unitPriceValue = "";
                }
                else {
                    if (CallSiteCache2.ValueSite10 == null) {
                        CallSiteCache2.ValueSite10 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(405766), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                    }
                    // Same item member as the price field at 112.
                    unitPriceValue = CallSiteCache2.ValueSite10.Target(CallSiteCache2.ValueSite10, item);
                }
                // Stores the unit-price value or "".
                CallSiteCache2.DictSetSite5.Target(CallSiteCache2.DictSetSite5, record, unitPriceKey, unitPriceValue);
                if (CallSiteCache2.DictSetSite6 == null) {
                    CallSiteCache2.DictSetSite6 = CallSite<Action<CallSite, Dictionary<string, object>, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.StringLookup.Lookup(199400), null, typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null), 
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                }
                // Last field that depends on kind, paired with the unit-price field.
                string amountKey = StringTable.StringLookup.Lookup(405806);
                object amountValue;
                // Same condition as at 142, so unit price and amount are either both filled or
                // both empty.
                if (!object.Equals(StringTable.StringLookup.Lookup(125652), kind) && !object.Equals(StringTable.StringLookup.Lookup(125668), kind)) {
                    amountValue = "";
                }
                else {
                    if (CallSiteCache2.ValueSite11 == null) {
                        CallSiteCache2.ValueSite11 = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206488), typeof(InsuranceUploadViewModel), new CSharpArgumentInfo[] {
                                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)}));
                    }
                    // Same item member as the quantity field at 131.
                    amountValue = CallSiteCache2.ValueSite11.Target(CallSiteCache2.ValueSite11, item);
                }
                // Stores the amount value or "".
                CallSiteCache2.DictSetSite6.Target(CallSiteCache2.DictSetSite6, record, amountKey, amountValue);
                // These two keys always get empty strings whatever the item holds.
                record.Add(StringTable.StringLookup.Lookup(405836), "");
                record.Add(StringTable.StringLookup.Lookup(405864), "");
                // This field always gets lookup 804, whatever the kind.
                record.Add(StringTable.StringLookup.Lookup(131424), StringTable.StringLookup.Lookup(804));
                // The record joins diseinfo only after all its fields are set.
                target.Add(record);
                // Same condition as at 81; once main is true it stays true for the rest of this
                // object's use.
                if (StringTable.StringLookup.Lookup(804).Equals(kind) && !main) {
                    main = true;
                }
                // Advances the counter so the next record gets the next number.
                Index++;
            }
        }
    }
}
