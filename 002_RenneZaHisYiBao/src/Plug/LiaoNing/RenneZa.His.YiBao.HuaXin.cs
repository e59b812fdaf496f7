/*
 * Holds small delegate bodies for HuaXinYbPlug, most of which work on dynamic objects through C#
 * runtime-binder call sites. Each dynamic method checks a static call-site field kept in one of
 * HuaXinYbPlug's nested cache classes, creates the site on its first call, and reuses it on later
 * calls, so all instances share those fields. Sites are chained by feeding one site's result into
 * the next: a member read, then an invoke or an equality test, then a conversion to bool. The
 * typed methods compare a record's Name with a fixed label, return their input, or quote a string.
 * TranslateMappedFieldValues adds looked-up values beside mapped fields of a dynamic record.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.Models.Db;

#endregion

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Reads the dynamic member Any from t and then invokes a method named Where, with no
            /// arguments, on the value that read returned. Both steps are bound at run time, so a
            /// missing member raises a RuntimeBinderException rather than failing at build time.
            /// </summary>
            internal object InvokeDynamicMember(object t)
            {
                // The site is built only while its field is still null; later calls find it set
                // and go straight to its cached Target.
                if (HuaXinYbPlug.CostCallSites.ReadItem == null)
                {
                    // The single argument info describes the receiver only, so the bound Where
                    // call carries no arguments of its own.
                    HuaXinYbPlug.CostCallSites.ReadItem =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None,
                                "Where",
                                null,
                                typeof(HuaXinYbPlug), new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                // The outer Where target and site are captured before the inner site is prepared;
                // the inner result is then passed to them as the receiver.
                Func<CallSite, object, object> invokeTarget = HuaXinYbPlug.CostCallSites.ReadItem.Target;
                CallSite<Func<CallSite, object, object>> invokeSite = HuaXinYbPlug.CostCallSites.ReadItem;
                // Second site in the chain; like the first, it is created only when its field is
                // still null.
                if (HuaXinYbPlug.CostCallSites.ReadValue == null)
                {
                    // GetMember with "Any" binds a property or field read, not a method call.
                    HuaXinYbPlug.CostCallSites.ReadValue =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None,
                                "Any",
                                typeof(HuaXinYbPlug), new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                // Example: for an object whose Any member returns x, the result is x.Where() as
                // resolved at run time.
                return invokeTarget(invokeSite, HuaXinYbPlug.CostCallSites.ReadValue.Target(HuaXinYbPlug.CostCallSites.ReadValue, t));
            }

            /// <summary>
            /// Identity selector: returns the same reference it received, including null.
            /// </summary>
            internal object PassThroughObject(object t)
            {
                return t;
            }

            /// <summary>
            /// Reads the dynamic member val from c and passes it as the single argument of an
            /// Equals call bound on the string type. The result of that call is then converted to
            /// bool.
            /// </summary>
            internal bool ParseFlagValue(object c)
            {
                // Conversion site that turns the dynamic result of Equals into a bool; a result
                // that cannot be converted makes it throw a RuntimeBinderException.
                if (HuaXinYbPlug.CallSiteCache5.BindingSite153 == null)
                {
                    HuaXinYbPlug.CallSiteCache5.BindingSite153 = CallSite<Func<CallSite, object, bool>>.Create(
                            Binder.Convert(CSharpBinderFlags.None,
                                typeof(bool), typeof(HuaXinYbPlug)));
                }

                // The bool conversion target and site are captured first but applied last, to the
                // value that the other two sites produce.
                Func<CallSite, object, bool> convertTarget = HuaXinYbPlug.CallSiteCache5.BindingSite153.Target;
                CallSite<Func<CallSite, object, bool>> convertSite = HuaXinYbPlug.CallSiteCache5.BindingSite153;
                if (HuaXinYbPlug.CallSiteCache5.BindingSite152 == null)
                {
                    // The first argument is flagged as a static type using its compile-time type,
                    // so Equals is looked up on string itself rather than on an instance. The
                    // second argument is the dynamic val value.
                    HuaXinYbPlug.CallSiteCache5.BindingSite152 =
                        CallSite<Func<CallSite, Type, object, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None,
                                "Equals",
                                null,
                                typeof(HuaXinYbPlug), new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.UseCompileTimeType |
                                        CSharpArgumentInfoFlags.IsStaticType,null),
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                // This site takes the call site, the type to bind on, and the single argument.
                Func<CallSite, Type, object, object> equalsTarget = HuaXinYbPlug.CallSiteCache5.BindingSite152.Target;
                CallSite<Func<CallSite, Type, object, object>> equalsSite = HuaXinYbPlug.CallSiteCache5.BindingSite152;
                // Passed as the receiver argument of the static Equals site.
                Type stringType = typeof(string);
                if (HuaXinYbPlug.CallSiteCache5.BindingSite151 == null)
                {
                    // Member read of val on c; it is the innermost value of the chain.
                    HuaXinYbPlug.CallSiteCache5.BindingSite151 =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None,
                                "val", typeof(HuaXinYbPlug), new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                // Evaluation order: val is read, Equals is bound and called with it, and only then
                // is the outcome converted to bool.
                return convertTarget(convertSite,
                    equalsTarget(equalsSite, stringType, HuaXinYbPlug.CallSiteCache5.BindingSite151.Target(HuaXinYbPlug.CallSiteCache5.BindingSite151, c)));
            }

            /// <summary>
            /// Quotes a string: abc becomes "abc" with a double quote on each side. A null t yields
            /// just the two quotes, because concatenation treats null as empty.
            /// </summary>
            internal string WrapWithDelimiters(string t)
            {
                return "\"" + t + "\"";
            }

            /// <summary>
            /// Same Any-then-Where chain as InvokeDynamicMember, but it uses its own pair of cached
            /// sites in DynamicCallSites, so each call point keeps a separate binding cache.
            /// </summary>
            internal object InvokeDynamicMemberAlt(object t)
            {
                if (HuaXinYbPlug.DynamicCallSites.BindingSite206 == null)
                {
                    HuaXinYbPlug.DynamicCallSites.BindingSite206 =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None,
                                "Where",
                                null,
                                typeof(HuaXinYbPlug), new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                Func<CallSite, object, object> invokeTarget = HuaXinYbPlug.DynamicCallSites.BindingSite206.Target;
                CallSite<Func<CallSite, object, object>> invokeSite = HuaXinYbPlug.DynamicCallSites.BindingSite206;
                if (HuaXinYbPlug.DynamicCallSites.BindingSite205 == null)
                {
                    HuaXinYbPlug.DynamicCallSites.BindingSite205 =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None,
                                "Any",
                                typeof(HuaXinYbPlug), new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                // Any is read first, then Where is invoked on the value it returned.
                return invokeTarget(invokeSite, HuaXinYbPlug.DynamicCallSites.BindingSite205.Target(HuaXinYbPlug.DynamicCallSites.BindingSite205, t));
            }

            /// <summary>
            /// Identity selector that returns t unchanged.
            /// </summary>
            internal object PassThroughObjectAlt(object t)
            {
                return t;
            }

            /// <summary>
            /// Same quoting as WrapWithDelimiters: x becomes "x".
            /// </summary>
            internal string WrapWithDelimitersAlt(string t)
            {
                return "\"" + t + "\"";
            }

            /// <summary>
            /// A third copy of the Any-then-Where chain, bound through BindingSite210 and
            /// BindingSite211, so it shares no cache state with the other two copies.
            /// </summary>
            internal object InvokeDynamicMemberSecond(object t)
            {
                if (HuaXinYbPlug.DynamicCallSites.BindingSite211 == null)
                {
                    HuaXinYbPlug.DynamicCallSites.BindingSite211 =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.InvokeMember(CSharpBinderFlags.None,
                                "Where",
                                null,
                                typeof(HuaXinYbPlug), new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                Func<CallSite, object, object> invokeTarget = HuaXinYbPlug.DynamicCallSites.BindingSite211.Target;
                CallSite<Func<CallSite, object, object>> invokeSite = HuaXinYbPlug.DynamicCallSites.BindingSite211;
                if (HuaXinYbPlug.DynamicCallSites.BindingSite210 == null)
                {
                    HuaXinYbPlug.DynamicCallSites.BindingSite210 =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None,
                                "Any",
                                typeof(HuaXinYbPlug), new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                return invokeTarget(invokeSite, HuaXinYbPlug.DynamicCallSites.BindingSite210.Target(HuaXinYbPlug.DynamicCallSites.BindingSite210, t));
            }

            /// <summary>
            /// Returns t unchanged.
            /// </summary>
            internal object PassThroughObjectSecond(object t)
            {
                return t;
            }

            /// <summary>
            /// Tests whether the dynamic member dictoryvalue of t equals the string "isupdate" and
            /// returns the outcome as bool.
            /// </summary>
            internal bool IsValueEqualToConstant(object t)
            {
                if (HuaXinYbPlug.CallSiteCache7.ReadFlag == null)
                {
                    // Converts the dynamic result of == to bool. When dictoryvalue holds a string,
                    // == is ordinal string equality: "isupdate" matches, "IsUpdate" does not, and
                    // a null value gives false.
                    HuaXinYbPlug.CallSiteCache7.ReadFlag =
                        CallSite<Func<CallSite, object, bool>>.Create(
                            Binder.Convert(CSharpBinderFlags.None,
                                typeof(bool), typeof(HuaXinYbPlug)));
                }

                Func<CallSite, object, bool> convertTarget = HuaXinYbPlug.CallSiteCache7.ReadFlag.Target;
                CallSite<Func<CallSite, object, bool>> convertSite = HuaXinYbPlug.CallSiteCache7.ReadFlag;
                if (HuaXinYbPlug.CallSiteCache7.ReadValueByName == null)
                {
                    // The right operand is marked as a constant with its compile-time type, so the
                    // binder treats it as a string literal when choosing the == overload.
                    HuaXinYbPlug.CallSiteCache7.ReadValueByName =
                        CallSite<Func<CallSite, object, string, object>>.Create(
                            Binder.BinaryOperation(
                                CSharpBinderFlags.None,
                                ExpressionType.Equal, typeof(HuaXinYbPlug),
                                new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null),
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.UseCompileTimeType |
                                        CSharpArgumentInfoFlags.Constant,null)
                                }));
                }

                // Binary equality site whose left operand is the dynamic member value and whose
                // right operand is the string constant.
                Func<CallSite, object, string, object> equalTarget = HuaXinYbPlug.CallSiteCache7.ReadValueByName.Target;
                CallSite<Func<CallSite, object, string, object>> equalSite =
                    HuaXinYbPlug.CallSiteCache7.ReadValueByName;
                // Member read of dictoryvalue; it runs first when the return expression is
                // evaluated.
                if (HuaXinYbPlug.CallSiteCache7.ReadValue == null)
                {
                    // GetMember binds a property or field read, so a t without a dictoryvalue
                    // member throws a RuntimeBinderException.
                    HuaXinYbPlug.CallSiteCache7.ReadValue =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None,
                                "dictoryvalue", typeof(HuaXinYbPlug),
                                new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                // Example: a t whose dictoryvalue is "isupdate" gives true, and one whose
                // dictoryvalue is "dictory" gives false.
                return
                    convertTarget(convertSite,
                        equalTarget(equalSite, HuaXinYbPlug.CallSiteCache7.ReadValue.Target(HuaXinYbPlug.CallSiteCache7.ReadValue, t),
                            "isupdate"));
            }

            /// <summary>
            /// Same test as IsValueEqualToConstant but against "dictory", with its own cached
            /// sites.
            /// </summary>
            internal bool IsValueEqualToConstantAlt(object t)
            {
                if (HuaXinYbPlug.CallSiteCache7.ReadCondition == null)
                {
                    HuaXinYbPlug.CallSiteCache7.ReadCondition =
                        CallSite<Func<CallSite, object, bool>>.Create(
                            Binder.Convert(CSharpBinderFlags.None,
                                typeof(bool), typeof(HuaXinYbPlug)));
                }

                Func<CallSite, object, bool> convertTarget = HuaXinYbPlug.CallSiteCache7.ReadCondition.Target;
                CallSite<Func<CallSite, object, bool>> convertSite = HuaXinYbPlug.CallSiteCache7.ReadCondition;
                if (HuaXinYbPlug.CallSiteCache7.ReadFieldByName == null)
                {
                    HuaXinYbPlug.CallSiteCache7.ReadFieldByName =
                        CallSite<Func<CallSite, object, string, object>>.Create(
                            Binder.BinaryOperation(
                                CSharpBinderFlags.None,
                                ExpressionType.Equal, typeof(HuaXinYbPlug),
                                new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null),
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.UseCompileTimeType |
                                        CSharpArgumentInfoFlags.Constant,null)
                                }));
                }

                Func<CallSite, object, string, object> equalTarget = HuaXinYbPlug.CallSiteCache7.ReadFieldByName.Target;
                CallSite<Func<CallSite, object, string, object>> equalSite =
                    HuaXinYbPlug.CallSiteCache7.ReadFieldByName;
                if (HuaXinYbPlug.CallSiteCache7.ReadField == null)
                {
                    HuaXinYbPlug.CallSiteCache7.ReadField =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None,
                                "dictoryvalue", typeof(HuaXinYbPlug),
                                new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                // Example: a dictoryvalue of "dictory" gives true, and "isupdate" gives false.
                return
                    convertTarget(convertSite,
                        equalTarget(equalSite, HuaXinYbPlug.CallSiteCache7.ReadField.Target(HuaXinYbPlug.CallSiteCache7.ReadField, t),
                            "dictory"));
            }

            /// <summary>
            /// Another "dictory" test with separate call sites (ReadEnabled, ReadPropertyByName,
            /// ReadProperty), so its binding cache is kept apart from the Alt copy.
            /// </summary>
            internal bool IsValueEqualToConstantSecond(object t)
            {
                if (HuaXinYbPlug.CallSiteCache7.ReadEnabled == null)
                {
                    HuaXinYbPlug.CallSiteCache7.ReadEnabled =
                        CallSite<Func<CallSite, object, bool>>.Create(
                            Binder.Convert(CSharpBinderFlags.None,
                                typeof(bool), typeof(HuaXinYbPlug)));
                }

                Func<CallSite, object, bool> convertTarget = HuaXinYbPlug.CallSiteCache7.ReadEnabled.Target;
                CallSite<Func<CallSite, object, bool>> convertSite = HuaXinYbPlug.CallSiteCache7.ReadEnabled;
                if (HuaXinYbPlug.CallSiteCache7.ReadPropertyByName == null)
                {
                    HuaXinYbPlug.CallSiteCache7.ReadPropertyByName =
                        CallSite<Func<CallSite, object, string, object>>.Create(
                            Binder.BinaryOperation(
                                CSharpBinderFlags.None,
                                ExpressionType.Equal, typeof(HuaXinYbPlug),
                                new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null),
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.UseCompileTimeType |
                                        CSharpArgumentInfoFlags.Constant,null)
                                }));
                }

                Func<CallSite, object, string, object> equalTarget = HuaXinYbPlug.CallSiteCache7.ReadPropertyByName.Target;
                CallSite<Func<CallSite, object, string, object>> equalSite =
                    HuaXinYbPlug.CallSiteCache7.ReadPropertyByName;
                if (HuaXinYbPlug.CallSiteCache7.ReadProperty == null)
                {
                    HuaXinYbPlug.CallSiteCache7.ReadProperty =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None,
                                "dictoryvalue", typeof(HuaXinYbPlug),
                                new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                return
                    convertTarget(convertSite,
                        equalTarget(equalSite, HuaXinYbPlug.CallSiteCache7.ReadProperty.Target(HuaXinYbPlug.CallSiteCache7.ReadProperty, t),
                            "dictory"));
            }

            /// <summary>
            /// Fourth copy of the dictoryvalue test, also against "dictory", using the ReadNode
            /// sites.
            /// </summary>
            internal bool IsValueEqualToConstantThird(object t)
            {
                if (HuaXinYbPlug.CallSiteCache7.ReadNodeFlag == null)
                {
                    HuaXinYbPlug.CallSiteCache7.ReadNodeFlag =
                        CallSite<Func<CallSite, object, bool>>.Create(
                            Binder.Convert(CSharpBinderFlags.None,
                                typeof(bool), typeof(HuaXinYbPlug)));
                }

                Func<CallSite, object, bool> convertTarget = HuaXinYbPlug.CallSiteCache7.ReadNodeFlag.Target;
                CallSite<Func<CallSite, object, bool>> convertSite = HuaXinYbPlug.CallSiteCache7.ReadNodeFlag;
                if (HuaXinYbPlug.CallSiteCache7.ReadNodeByName == null)
                {
                    HuaXinYbPlug.CallSiteCache7.ReadNodeByName =
                        CallSite<Func<CallSite, object, string, object>>.Create(
                            Binder.BinaryOperation(
                                CSharpBinderFlags.None,
                                ExpressionType.Equal, typeof(HuaXinYbPlug),
                                new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null),
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.UseCompileTimeType |
                                        CSharpArgumentInfoFlags.Constant,null)
                                }));
                }

                Func<CallSite, object, string, object> equalTarget = HuaXinYbPlug.CallSiteCache7.ReadNodeByName.Target;
                CallSite<Func<CallSite, object, string, object>> equalSite =
                    HuaXinYbPlug.CallSiteCache7.ReadNodeByName;
                if (HuaXinYbPlug.CallSiteCache7.ReadNode == null)
                {
                    HuaXinYbPlug.CallSiteCache7.ReadNode =
                        CallSite<Func<CallSite, object, object>>.Create(
                            Binder.GetMember(CSharpBinderFlags.None,
                                "dictoryvalue", typeof(HuaXinYbPlug),
                                new CSharpArgumentInfo[]
                                {
                                    CSharpArgumentInfo.Create(
                                        CSharpArgumentInfoFlags.None,
                                        null)
                                }));
                }

                return
                    convertTarget(convertSite,
                        equalTarget(equalSite, HuaXinYbPlug.CallSiteCache7.ReadNode.Target(HuaXinYbPlug.CallSiteCache7.ReadNode, t),
                            "dictory"));
            }

            /// <summary>
            /// True only when the inpatient record's Name is exactly 出院登记. Because Equals is called
            /// on the literal, a null Name returns false instead of throwing, although a null p
            /// still throws.
            /// </summary>
            internal bool MatchesInpatientName(YbZyJsxx02 p)
            {
                return "出院登记".Equals(p.Name);
            }

            /// <summary>
            /// Same 出院登记 test for an outpatient record.
            /// </summary>
            internal bool MatchesOutpatientName(YbMzJsxx02 p)
            {
                return "出院登记".Equals(p.Name);
            }

            /// <summary>
            /// True only when the inpatient record's Name is exactly 退费登记; the comparison is
            /// ordinal and case-sensitive, and a null Name gives false.
            /// </summary>
            internal bool MatchesInpatientNameAlt(YbZyJsxx02 p)
            {
                return "退费登记".Equals(p.Name);
            }

            /// <summary>
            /// Outpatient counterpart of the 退费登记 test.
            /// </summary>
            internal bool MatchesOutpatientNameAlt(YbMzJsxx02 p)
            {
                return "退费登记".Equals(p.Name);
            }

            /// <summary>
            /// For each field of the dynamic record f whose lower-cased name is a key of
            /// FieldValueMap, stores the looked-up value under the field name plus "name".
            /// </summary>
            internal void TranslateMappedFieldValues(object f)
            {
                if (HuaXinYbPlug.CallSiteCache2.ToDictionarySite == null)
                {
                    // Converting to IDictionary<string, object> lets keys be listed and new
                    // members added by name. An object that does not implement the interface makes
                    // this site throw a RuntimeBinderException.
                    HuaXinYbPlug.CallSiteCache2.ToDictionarySite =
                        CallSite<Func<CallSite, object, IDictionary<string, object>>>
                            .Create(Binder.Convert(CSharpBinderFlags.None,
                                typeof(IDictionary<string, object>),
                                typeof(HuaXinYbPlug)));
                }

                // A null f converts to null, so the Keys access below then throws.
                IDictionary<string, object> fields =
                    HuaXinYbPlug.CallSiteCache2.ToDictionarySite.Target(HuaXinYbPlug.CallSiteCache2.ToDictionarySite, f);
                // The keys are copied first because the loop adds entries to fields, and
                // enumerating fields.Keys directly while writing would invalidate the enumerator.
                // Because of this snapshot, the added "...name" keys are not themselves checked in
                // this pass.
                List<string> source = fields.Keys.ToList<string>();
                // Each key is lower-cased before the lookup, so "Sex" and "SEX" both match a map
                // key "sex"; the match is case-insensitive only on the record's side.
                foreach (string current in from s in source
                    where FieldValueMap.ContainsKey(s.ToLower())
                    select s)
                {
                    // The new key keeps the original case. For a field "Sex" holding 1,
                    // fields["Sexname"] is set from GetFieldValueByKey("sex", "1"). A null value
                    // is passed as null, and any existing "Sexname" entry is overwritten.
                    fields[current + "name"] =
                        GetFieldValueByKey(current.ToLower(), fields[current]?.ToString());
                }
            }
        }
    }
}
