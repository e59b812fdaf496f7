/*
 * Evaluates a dynamically bound three-part condition over an item and the holder's Payload. Also
 * provides two four-character prefix checks on an insurance admin-division code, and sends a
 * resident-information sync request for the person loaded in a card-read fragment. The condition
 * is built from runtime-binder call sites kept in static fields, so each binding is created on
 * first use and reused by later calls. Each later part of the condition is evaluated only when the
 * result so far is not false, which mirrors a short-circuit AND. The submitter needs its fragment
 * and owner fields set before SubmitCardRead runs, and it reports success and failure through the
 * fragment's model instead of returning a value.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        private sealed partial class PayloadHolder
        {
            /// <summary>
            /// Cached call sites, one for each dynamic operation position. Each stays null until
            /// Evaluate or a helper first uses it and creates it, and it is then shared by all
            /// instances.
            /// </summary>
            private static CallSite<Func<CallSite, object, bool>> toBooleanSite;
            private static CallSite<Func<CallSite, string, object, object>> constantCallSite;
            private static CallSite<Func<CallSite, Type, object, object, object>> firstStringCallSite;
            private static CallSite<Func<CallSite, Type, object, object, object>> secondStringCallSite;
            private static CallSite<Func<CallSite, object, object>> itemFirstMemberSite;
            private static CallSite<Func<CallSite, object, object>> itemSecondMemberSite;
            private static CallSite<Func<CallSite, object, object>> payloadFirstMemberSite;
            private static CallSite<Func<CallSite, object, object>> itemThirdMemberSite;
            private static CallSite<Func<CallSite, object, object>> payloadThirdMemberSite;
            private static CallSite<Func<CallSite, object, bool>> firstIsFalseSite;
            private static CallSite<Func<CallSite, object, bool>> secondIsFalseSite;
            private static CallSite<Func<CallSite, object, object, object>> firstAndSite;
            private static CallSite<Func<CallSite, object, object, object>> secondAndSite;

            /// <summary>
            /// Returns true only when all three parts hold. The first part invokes a looked-up
            /// member with a constant string and a member of pp. The second and third parts each
            /// call a static string method on a pp member and the matching Payload member. The
            /// combined result is then converted to bool.
            /// </summary>
            internal bool Evaluate(object pp)
            {
                if (toBooleanSite == null)
                {
                    toBooleanSite = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzOrgYbPlug)));
                }
                if (constantCallSite == null)
                {
                    constantCallSite = CallSite<Func<CallSite, string, object, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgYbPlug),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }

                // First part: the looked-up constant string is passed first, followed by pp's
                // member named by lookup 243666.
                object result = constantCallSite.Target(constantCallSite, StringTable.StringLookup.Lookup(244526),
                    GetMember(ref itemFirstMemberSite, 243666, pp));

                // Skipping the next operand when result is already false gives short-circuit
                // behaviour, so that step's pp and Payload members are never read in that case.
                if (!IsFalse(ref firstIsFalseSite, result))
                {
                    // And is bound as a logical operation, so with bool operands it yields a bool
                    // that the next step tests again.
                    result = And(ref firstAndSite, result,
                        CallStringMethod(ref firstStringCallSite,
                            GetMember(ref itemSecondMemberSite, 198024, pp),
                            GetMember(ref payloadFirstMemberSite, 243666, Payload)));
                }

                // The third part runs only if the first two together were not false.
                if (!IsFalse(ref secondIsFalseSite, result))
                {
                    result = And(ref secondAndSite, result,
                        CallStringMethod(ref secondStringCallSite,
                            GetMember(ref itemThirdMemberSite, 198012, pp),
                            GetMember(ref payloadThirdMemberSite, 198012, Payload)));
                }

                // The combined dynamic result becomes the return value through the cached bool
                // conversion site.
                return toBooleanSite.Target(toBooleanSite, result);
            }

            /// <summary>
            /// Reads from target the member whose name is looked up by nameId. The site is bound on
            /// the first call and reused afterwards, and the ref parameter lets the caller's static
            /// field keep the created site.
            /// </summary>
            private static object GetMember(ref CallSite<Func<CallSite, object, object>> site, int nameId, object target)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameId), typeof(GzOrgYbPlug),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                return site.Target(site, target);
            }

            /// <summary>
            /// Invokes a static method on the string type with left and right as arguments. The
            /// method name comes from the same lookup as the first part of Evaluate, and the first
            /// argument info marks the receiver as a static type.
            /// </summary>
            private static object CallStringMethod(ref CallSite<Func<CallSite, Type, object, object, object>> site, object left, object right)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, Type, object, object, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgYbPlug),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                return site.Target(site, typeof(string), left, right);
            }

            /// <summary>
            /// Applies the dynamic IsFalse operator to value, which for a bool is just its
            /// negation.
            /// </summary>
            private static bool IsFalse(ref CallSite<Func<CallSite, object, bool>> site, object value)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsFalse, typeof(GzOrgYbPlug),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                return site.Target(site, value);
            }

            /// <summary>
            /// Combines left and right with a dynamically bound logical And, creating the site on
            /// first use.
            /// </summary>
            private static object And(ref CallSite<Func<CallSite, object, object, object>> site, object left, object right)
            {
                if (site == null)
                {
                    site = CallSite<Func<CallSite, object, object, object>>.Create(
                        Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.And, typeof(GzOrgYbPlug),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                            }));
                }
                return site.Target(site, left, right);
            }
        }

        private sealed class AdminDivisionFilter
        {
            public string insuplc_admdvs;

            internal bool MatchesPrefix(string ia)
            {
                // Only the first four characters of insuplc_admdvs are compared, so it must hold
                // at least four. For example, 520100 gives the prefix 5201, which 520102 matches.
                return ia.StartsWith(insuplc_admdvs.Substring(0, 4));
            }
        }

        private sealed class AdminDivisionMatcher
        {
            public string insuplc_admdvs;

            internal bool MatchesPrefix(string ia)
            {
                // Uses the same four-character prefix rule as AdminDivisionFilter.MatchesPrefix.
                return ia.StartsWith(insuplc_admdvs.Substring(0, 4));
            }
        }

        private sealed partial class CardReadSubmitter
        {
            /// <summary>
            /// Both fields must be set before SubmitCardRead: the fragment supplies the model, and
            /// the owner supplies the service context.
            /// </summary>
            public GzOrgReadCardFgm CardReadFragment;
            public GzOrgYbPlug Owner;

            /// <summary>
            /// The argument o is not used; the request is built entirely from the fragment's model.
            /// </summary>
            internal void SubmitCardRead(object o)
            {
                var m = CardReadFragment.Model;
                // Without base information from a card read there is nothing to sync, so an error
                // is shown and no service call is made.
                if (m.BASEINFO == null)
                {
                    m.ShowErrorMsg("请先读取人员信息", IconType.Error);
                    return;
                }
                try
                {
                    Dictionary<string, object> input = new Dictionary<string, object>
                    {
                         ["mdtrt_cert_type"] = m.MDTRT_CERT_TYPE,
                         ["certno"] = m.CERTNO,
                         ["card_sn"] = string.Equals(m.MDTRT_CERT_TYPE, "5") ? m.MDTRT_CERT_NO : "",
                         ["admdvs_value"] = AreaCode,
                    };
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param = input;
                    YBException exception = null;
                    string outputString = null;

                    string fun = "sync.jiuySqBasinfo";

                    // CallService reports failure by returning a YBException rather than throwing
                    // it. The response text comes back through outputString but is not inspected
                    // here, and the center code is taken from the model's selected patient.
                    exception = GzOrgYbPlug.CallService(Owner.context, fun, "0900", param, ref outputString, m.SelectedPatient.CenterCode, false, "", true);

                    if (exception != null)
                    {
                        // Rethrowing sends service failures into the same catch as any other
                        // exception, so every error reaches the user as one message.
                        throw exception;
                    }
                    m.ShowSuccessMsg("居民基本信息同步医保成功");
                }
                catch (Exception ex)
                {
                    // The prefixed message is shown and the exception is not passed on to the
                    // caller.
                    m.ShowErrorMsg("同步医保错误：" + ex.Message, IconType.Error);
                    return;
                }
            }
        }
    }
}
