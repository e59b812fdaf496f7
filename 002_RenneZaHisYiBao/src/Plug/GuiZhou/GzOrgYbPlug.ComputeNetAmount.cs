/*
 * Computes amounts and text from objects whose members are read by late binding, using the C#
 * dynamic runtime binder instead of compile-time types. Each operation goes through a call site
 * stored in a static field; the site is built on first use and reused on every later call, so all
 * instances share one cache. Member and method names come from StringTable lookups by numeric key.
 * ComputeNetAmount and ToDecimalAmount pass member values through a NumberUtil method before
 * subtracting or converting, BuildStringValue concatenates two members, and IsNotPresent negates
 * the result of a method call on a looked-up string.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Renneza.Service.Client;
using RenneZa.His.YiBao.Interface;
using log4net;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace RenneZa.His.YiBao.Plug.GuiZhou {
    public partial class GzOrgYbPlug : YBBase {

        private sealed partial class DelegateCache {
            /// <summary>
            /// Cached get-member site, shared by ComputeNetAmount and ToDecimalAmount through the
            /// same field, so both always read the same member.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> totalAmountSite;
            private static CallSite<Func<CallSite, object, object>> firstDeductionSite;
            private static CallSite<Func<CallSite, object, object>> secondDeductionSite;
            private static CallSite<Func<CallSite, object, object>> firstTextSite;
            private static CallSite<Func<CallSite, object, object>> secondTextSite;
            private static CallSite<Func<CallSite, object, object>> presenceFieldSite;
            private static CallSite<Func<CallSite, Type, object, object>> numberUtilSite;
            private static CallSite<Func<CallSite, object, object, object>> subtractSite;
            private static CallSite<Func<CallSite, object, decimal>> decimalSite;
            private static CallSite<Func<CallSite, object, string, object>> appendConstantSite;
            private static CallSite<Func<CallSite, object, object, object>> appendValueSite;
            private static CallSite<Func<CallSite, object, string>> stringSite;
            private static CallSite<Func<CallSite, string, object, object>> textMethodSite;
            private static CallSite<Func<CallSite, object, object>> notSite;
            private static CallSite<Func<CallSite, object, bool>> boolSite;

            internal decimal ComputeNetAmount(object d) {
                // Subtracts left to right: with converted values 100, 30 and 20 the result is (100
                // - 30) - 20 = 50.
                object net = Subtract(
                    Subtract(
                        CallNumberUtil(GetMember(ref totalAmountSite, 206700, d)),
                        CallNumberUtil(GetMember(ref firstDeductionSite, 206806, d))),
                    CallNumberUtil(GetMember(ref secondDeductionSite, 206838, d)));
                // The explicit decimal conversion throws a RuntimeBinderException if the
                // subtraction result has no conversion to decimal.
                return ToDecimal(net);
            }

            /// <summary>
            /// Returns its argument unchanged; no cached site is touched.
            /// </summary>
            internal decimal ReturnAmountAsIs(decimal d) {
                return d;
            }

            /// <summary>
            /// Uses the same member and NumberUtil step as the second term of ComputeNetAmount,
            /// without any subtraction.
            /// </summary>
            internal decimal ToDecimalAmount(object d) {
                return ToDecimal(CallNumberUtil(GetMember(ref firstDeductionSite, 206806, d)));
            }

            /// <summary>
            /// Identity, like ReturnAmountAsIs.
            /// </summary>
            internal decimal ReturnAmountUnchanged(decimal d) {
                return d;
            }

            internal string BuildStringValue(object p) {
                if (appendConstantSite == null) {
                    appendConstantSite = CallSite<Func<CallSite, object, string, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(GzOrgYbPlug), new[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null) }));
                }
                // Adding the empty string constant makes this a string concatenation whatever the
                // member's runtime type, so the next + joins text instead of adding numbers.
                object text = appendConstantSite.Target(appendConstantSite, GetMember(ref firstTextSite, 206450, p), "");

                if (appendValueSite == null) {
                    appendValueSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Add, typeof(GzOrgYbPlug), new[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // Concatenates the second member onto the text: for example "A" and 12 give "A12".
                object combined = appendValueSite.Target(appendValueSite, text, GetMember(ref secondTextSite, 206560, p));

                if (stringSite == null) {
                    stringSite = CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(GzOrgYbPlug)));
                }
                // Explicit conversion of the concatenated value to string.
                return stringSite.Target(stringSite, combined);
            }

            internal bool IsNotPresent(object p) {
                // The string that the looked-up method is invoked on; the member value is passed
                // to it as the argument.
                string source = StringTable.StringLookup.Lookup(244526);
                object value = GetMember(ref presenceFieldSite, 243666, p);

                if (textMethodSite == null) {
                    textMethodSite = CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzOrgYbPlug), new[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // The first argument is marked as a compile-time constant string, so the method
                // binds against string's own members.
                object found = textMethodSite.Target(textMethodSite, source, value);

                if (notSite == null) {
                    notSite = CallSite<Func<CallSite, object, object>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.Not, typeof(GzOrgYbPlug), new[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // Dynamic logical not, so the method must return something that supports !,
                // otherwise binding throws at runtime.
                object negated = notSite.Target(notSite, found);

                if (boolSite == null) {
                    boolSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzOrgYbPlug)));
                }
                // Implicit conversion to bool of the negated result.
                return boolSite.Target(boolSite, negated);
            }

            /// <summary>
            /// The site is stored back through the ref field, and the key is only read when that
            /// field is still null; a later call with the same field but a different key reuses the
            /// first binding.
            /// </summary>
            private static object GetMember(ref CallSite<Func<CallSite, object, object>> site, int nameKey, object target) {
                if (site == null) {
                    site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameKey), typeof(GzOrgYbPlug), new[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                return site.Target(site, target);
            }

            /// <summary>
            /// The IsStaticType flag makes the first argument the NumberUtil type itself, so the
            /// looked-up name binds as a static method call with the value as its only argument.
            /// </summary>
            private static object CallNumberUtil(object value) {
                if (numberUtilSite == null) {
                    numberUtilSite = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(195506), null, typeof(GzOrgYbPlug), new[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                return numberUtilSite.Target(numberUtilSite, typeof(NumberUtil), value);
            }

            /// <summary>
            /// Both operands are bound by their runtime types; operands with no subtraction
            /// operator between them raise a RuntimeBinderException.
            /// </summary>
            private static object Subtract(object left, object right) {
                if (subtractSite == null) {
                    subtractSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.Subtract, typeof(GzOrgYbPlug), new[] {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                return subtractSite.Target(subtractSite, left, right);
            }

            /// <summary>
            /// One decimal conversion site serves both ComputeNetAmount and ToDecimalAmount.
            /// </summary>
            private static decimal ToDecimal(object value) {
                if (decimalSite == null) {
                    decimalSite = CallSite<Func<CallSite, object, decimal>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(decimal), typeof(GzOrgYbPlug)));
                }
                return decimalSite.Target(decimalSite, value);
            }
        }

        private sealed partial class CurrentDateQuery {
            /// <summary>
            /// Public mutable field, so any code holding an instance can read or replace it.
            /// </summary>
            public string strCurrDate;
        }
    }

}
