/*
 * Filters inpatient query results by a search key, and tests a row's date against a stored
 * current-date string. Every member access on patient and row data is bound at run time through
 * cached C# runtime-binder call sites. The two patient filters copy the key into a criteria object
 * and pass that object's instance method to List.FindAll as the predicate. The strict criteria
 * checks one member of each patient's ResultData; the loose one checks up to three. Call sites
 * live in static fields created on first use, so all instances share them, and member names come
 * from numbered StringTable lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Interface;
using RenneZa.Common;
using System.Text.RegularExpressions;
using RenneZa.Controls;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class PatientListFilter
        {
            /// <summary>
            /// Returns the patients whose ResultData matches the key, using
            /// KeyMatchCriteria.MatchesKey as the FindAll predicate.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal List<RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient> FilterPatientsByKey(string key) {
                // The key is stored on a criteria instance so the predicate delegate can read it
                // for each patient.
                KeyMatchCriteria criteria = new KeyMatchCriteria();
                criteria.key = key;
                // A null or empty key applies no filter and returns the same list reference, not a
                // copy.
                if (string.IsNullOrEmpty(criteria.key))
                {
                    return patients;
                }
                // When patients is null the result is null; otherwise FindAll builds a new list in
                // the original order.
                return patients?.FindAll(new System.Predicate<RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient>(criteria.MatchesKey));
            }
        }

        /// <summary>
        /// Holds one key and tests a single patient against it through late-bound calls.
        /// </summary>
        private sealed class KeyMatchCriteria
        {
            /// <summary>
            /// The call-site fields are static, so every instance reuses the sites once they have
            /// been created.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> listSite;
            private static CallSite<Func<CallSite, object, string, object>> matchSite;
            private static CallSite<Func<CallSite, object, bool>> toBoolSite;

            /// <summary>
            /// Set before MatchesKey runs; it is passed unchanged as the argument to the matching
            /// method.
            /// </summary>
            public string key;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesKey(RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient p)
            {
                // Each site is created only while its field is still null, so the binder work
                // happens on the first call only.
                if (toBoolSite == null)
                {
                    toBoolSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzWelriRenYbPlug)));
                }
                if (matchSite == null)
                {
                    // The receiver is bound by its runtime type, while the key is bound by its
                    // compile-time type, string.
                    matchSite = CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(234472), null, typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                    }));
                }
                if (listSite == null)
                {
                    listSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(294080), typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                // Reads ResultData, takes the member named by lookup 294080, invokes the method
                // named by lookup 234472 on that value with the key, and converts the outcome to
                // bool.
                object resultData = p.ResultData;
                object list = listSite.Target(listSite, resultData);
                object matched = matchSite.Target(matchSite, list, key);
                // A result that cannot be converted to bool raises RuntimeBinderException, and
                // nothing here catches it.
                return toBoolSite.Target(toBoolSite, matched);
            }
        }

        /// <summary>
        /// Mirrors PatientListFilter but uses the looser three-member match.
        /// </summary>
        private sealed class PatientQueryState
        {
            /// <summary>
            /// The source list; it is returned unchanged when the key is empty.
            /// </summary>
            public List<RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient> patients;

            /// <summary>
            /// Same flow as FilterPatientsByKey, with KeyContainsCriteria.MatchesKeyLoose as the
            /// predicate.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal List<RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient> FilterPatientsByKeyLoose(string key) {
                KeyContainsCriteria criteria = new KeyContainsCriteria();
                criteria.key = key;
                // An empty or null key skips filtering and returns the original list reference.
                if (string.IsNullOrEmpty(criteria.key))
                {
                    return patients;
                }
                return patients?.FindAll(new System.Predicate<RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient>(criteria.MatchesKeyLoose));
            }
        }

        /// <summary>
        /// Tests a patient against the key on up to three ResultData members, stopping at the first
        /// one that reports a match.
        /// </summary>
        private sealed class KeyContainsCriteria
        {
            private static CallSite<Func<CallSite, object, object>> firstListSite;
            private static CallSite<Func<CallSite, object, object>> secondListSite;
            private static CallSite<Func<CallSite, object, object>> thirdListSite;
            private static CallSite<Func<CallSite, object, string, object>> matchSite;
            private static CallSite<Func<CallSite, object, bool>> isTrueSite;
            /// <summary>
            /// Logical-or site, so the combined value follows the truth semantics of the dynamic
            /// operands.
            /// </summary>
            private static CallSite<Func<CallSite, object, object, object>> orSite;
            private static CallSite<Func<CallSite, object, bool>> toBoolSite;

            public string key;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesKeyLoose(RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient p)
            {
                // All sites must exist before any Target call below.
                EnsureSites();
                object matched = Match(firstListSite, p);
                // Short-circuit: the second member is only read when the first result is not true.
                if (!isTrueSite.Target(isTrueSite, matched))
                {
                    // Since matched is false here, the or yields the second result; for example,
                    // false then true gives true, and the third member is skipped.
                    matched = orSite.Target(orSite, matched, Match(secondListSite, p));
                }
                // The third member is consulted only when both earlier checks failed.
                if (!isTrueSite.Target(isTrueSite, matched))
                {
                    matched = orSite.Target(orSite, matched, Match(thirdListSite, p));
                }
                // The final value is converted to bool; a value that cannot be converted throws
                // RuntimeBinderException.
                return toBoolSite.Target(toBoolSite, matched);
            }

            /// <summary>
            /// Applies one list site to the patient's ResultData and calls the shared match method
            /// with the key, returning the result untyped.
            /// </summary>
            private object Match(CallSite<Func<CallSite, object, object>> listSite, RenneZa.His.YiBao.Model.YBZhuYuanPatientQueryPatient p)
            {
                object resultData = p.ResultData;
                object list = listSite.Target(listSite, resultData);
                return matchSite.Target(matchSite, list, key);
            }

            /// <summary>
            /// Builds a get-member site for the member whose name is looked up by the given number.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> CreateListSite(int nameId)
            {
                return CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(nameId), typeof(GzWelriRenYbPlug), new[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            }

            /// <summary>
            /// Creates any missing site. Order does not matter because each site is independent and
            /// assigned once.
            /// </summary>
            private static void EnsureSites()
            {
                if (toBoolSite == null)
                {
                    toBoolSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzWelriRenYbPlug)));
                }
                if (matchSite == null)
                {
                    matchSite = CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(234472), null, typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                    }));
                }
                if (firstListSite == null)
                {
                    firstListSite = CreateListSite(297706);
                }
                if (secondListSite == null)
                {
                    // Same member number as KeyMatchCriteria uses, so the strict check is this
                    // method's second step.
                    secondListSite = CreateListSite(294080);
                }
                if (thirdListSite == null)
                {
                    thirdListSite = CreateListSite(308024);
                }
                if (isTrueSite == null)
                {
                    // The IsTrue operation drives the short-circuit tests in MatchesKeyLoose
                    // without forcing a full bool conversion.
                    isTrueSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                if (orSite == null)
                {
                    orSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.BinaryOperationLogical, ExpressionType.Or, typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
            }
        }

        private sealed partial class DailyCostFilter
        {
            /// <summary>
            /// Static sites shared by every instance and filled by EnsureSites.
            /// </summary>
            private static CallSite<Func<CallSite, object, object>> valueSite;
            private static CallSite<Func<CallSite, object, object>> plainCallSite;
            private static CallSite<Func<CallSite, Type, object, object>> dateCallSite;
            private static CallSite<Func<CallSite, object, string, object>> formatCallSite;
            private static CallSite<Func<CallSite, Type, object, string, object>> stringCallSite;
            private static CallSite<Func<CallSite, object, bool>> toBoolSite;

            /// <summary>
            /// The text that each row's reformatted date is compared against, through the static
            /// string method bound at stringCallSite.
            /// </summary>
            public string strCurrDate;

            /// <summary>
            /// Reads a member of d, turns it into text, passes it to a static DateTime method,
            /// formats the result with a fixed string, and compares that with strCurrDate. Any
            /// exception from these calls propagates.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsDateText(object d)
            {
                EnsureSites();
                // Member named by lookup 297758, read from d's runtime type.
                object value = valueSite.Target(valueSite, d);
                object text = plainCallSite.Target(plainCallSite, value);
                // The DateTime type is passed as a static-type argument, so the named method is
                // resolved as a static member of DateTime.
                object date = dateCallSite.Target(dateCallSite, typeof(DateTime), text);
                object formatted = formatCallSite.Target(formatCallSite, date, StringTable.StringLookup.Lookup(216580));
                // Static method on string, called with the formatted value and strCurrDate; its
                // result decides the return value.
                object result = stringCallSite.Target(stringCallSite, typeof(string), formatted, strCurrDate);
                return toBoolSite.Target(toBoolSite, result);
            }

            /// <summary>
            /// Lazily creates the six sites, each once.
            /// </summary>
            private static void EnsureSites()
            {
                if (toBoolSite == null)
                {
                    toBoolSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(GzWelriRenYbPlug)));
                }
                if (stringCallSite == null)
                {
                    stringCallSite = CallSite<Func<CallSite, Type, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                    }));
                }
                if (formatCallSite == null)
                {
                    // The format argument is flagged as a compile-time string constant.
                    formatCallSite = CallSite<Func<CallSite, object, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212942), null, typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                    }));
                }
                if (dateCallSite == null)
                {
                    // The first argument is the Type object, marked IsStaticType, so the named
                    // member is called statically.
                    dateCallSite = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199298), null, typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                if (plainCallSite == null)
                {
                    // Uses the same member name as formatCallSite (lookup 212942), but with no
                    // arguments.
                    plainCallSite = CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212942), null, typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
                if (valueSite == null)
                {
                    valueSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(297758), typeof(GzWelriRenYbPlug), new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                }
            }
        }
    }
}
