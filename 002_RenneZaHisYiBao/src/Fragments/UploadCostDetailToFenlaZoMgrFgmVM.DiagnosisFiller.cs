/*
 * Converts one dynamically typed diagnosis record into a YBDiagnosis, adds it to the diagnoses
 * collection, and appends a message to zdError when the record's primary code fails a string
 * check. Every member read, method call, truth test and conversion on the record goes through a C#
 * runtime binder call site. Each site is built on first use, cached in a PrimaryCallSites field,
 * and reused on later calls. Member names, comparison strings and the message format come from
 * StringTable.StringLookup by numeric key rather than from literals. AddDiagnosis reads and writes
 * diagnoses and zdError on every call, so repeated calls accumulate items and messages.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        private sealed partial class DiagnosisFiller
        {
            /// <summary>
            /// Resolves the type first, then the name, ICD code, in-status, discharged status and
            /// date, in that order. Only then does it add the item and perhaps record an error.
            /// NoInlining keeps the JIT from inlining this method into its callers.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddDiagnosis(object zd)
            {
                // This is the default type, kept when none of the three comparisons below
                // succeeds.
                string text = StringTable.StringLookup.Lookup(125596);

                // The ??= builds the site only while the cached field is still null, and every
                // later call reuses it. Passing typeof(UploadCostDetailToFenlaZoMgrFgmVM) as
                // context makes the binder judge member accessibility from that class.
                CallSite<Func<CallSite, object, bool>> isTrue1 = PrimaryCallSites.Site138 ??= CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                // Calls the method named by lookup 212564 on a string receiver. That receiver is
                // passed as a compile-time-typed constant, and the record's member value is the
                // one argument. The result is dynamic and goes to the IsTrue site.
                CallSite<Func<CallSite, string, object, object>> match1 = PrimaryCallSites.Site137 ??= CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                // This is the first comparison string. It is tested against the record member
                // named by lookup 361968.
                string codes1 = StringTable.StringLookup.Lookup(125178);
                // Reads the member named by lookup 361968 from zd. If the runtime type of zd has
                // no such member, the binder throws.
                CallSite<Func<CallSite, object, object>> getKind1 = PrimaryCallSites.Site136 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(361968), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                // Evaluation runs inner to outer: read the member, call the method on codes1 with
                // it, then convert the result to bool. The binder throws if the result is neither
                // bool nor a type with operator true.
                if (isTrue1.Target(isTrue1, match1.Target(match1, codes1, getKind1.Target(getKind1, zd))))
                {
                    // The first match wins. When this test succeeds, the second and third tests
                    // are skipped, and their sites are not even created on this call.
                    text = StringTable.StringLookup.Lookup(125652);
                }
                else
                {
                    // The second test has the same shape as the first but uses its own cached
                    // sites 139–141. Each site keeps its own bindings.
                    CallSite<Func<CallSite, object, bool>> isTrue2 = PrimaryCallSites.Site141 ??= CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                    CallSite<Func<CallSite, string, object, object>> match2 = PrimaryCallSites.Site140 ??= CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                    // This second comparison string is only tried when the first test fails.
                    string codes2 = StringTable.StringLookup.Lookup(127738);
                    CallSite<Func<CallSite, object, object>> getKind2 = PrimaryCallSites.Site139 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(361968), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                    // The same member is read from zd again rather than reusing the earlier read,
                    // so a dynamic getter runs once per test.
                    if (isTrue2.Target(isTrue2, match2.Target(match2, codes2, getKind2.Target(getKind2, zd))))
                    {
                        text = StringTable.StringLookup.Lookup(125668);
                    }
                    else
                    {
                        // The third test runs only when both earlier tests fail.
                        CallSite<Func<CallSite, object, bool>> isTrue3 = PrimaryCallSites.Site144 ??= CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                        CallSite<Func<CallSite, string, object, object>> match3 = PrimaryCallSites.Site143 ??= CallSite<Func<CallSite, string, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                        // Lookup 804 is used both as the comparison string here and as the type
                        // assigned below.
                        string codes3 = StringTable.StringLookup.Lookup(804);
                        CallSite<Func<CallSite, object, object>> getKind3 = PrimaryCallSites.Site142 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(361968), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                        if (isTrue3.Target(isTrue3, match3.Target(match3, codes3, getKind3.Target(getKind3, zd))))
                        {
                            // On a third-test match, the type becomes the same string the
                            // comparison ran on. Otherwise text keeps the default from the start
                            // of the method.
                            text = StringTable.StringLookup.Lookup(804);
                        }
                    }
                }

                // The item is built only after its type is settled, and nothing outside the method
                // can see it until the Add below.
                YBDiagnosis item = new YBDiagnosis();
                item.Type = text;

                // This is an implicit conversion, since ConvertExplicit is not set. A null value
                // passes through as a null string. A value with no implicit conversion to string
                // makes the binder throw.
                CallSite<Func<CallSite, object, string>> toName = PrimaryCallSites.Site151 ??= CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(string), typeof(UploadCostDetailToFenlaZoMgrFgmVM)));
                CallSite<Func<CallSite, object, bool>> nameIsTrue = PrimaryCallSites.Site148 ??= CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                CallSite<Func<CallSite, object, object>> nameNot = PrimaryCallSites.Site147 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.Not, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                // Calls a static method of string, named by lookup 199342, with the record's
                // primary name member as its argument. IsStaticType marks typeof(string) as the
                // type to call on, not as a value.
                CallSite<Func<CallSite, Type, object, object>> nameCheck = PrimaryCallSites.Site146 ??= CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199342), null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                CallSite<Func<CallSite, object, object>> getName = PrimaryCallSites.Site145 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(270662), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                object name;
                // Trace: nameCheck returns X, nameNot yields !X, nameIsTrue turns that into a
                // bool, and the outer ! undoes the negation. So the branch below runs exactly when
                // the static method returns true for the primary name value.
                if (!nameIsTrue.Target(nameIsTrue, nameNot.Target(nameNot, nameCheck.Target(nameCheck, typeof(string), getName.Target(getName, zd)))))
                {
                    // When the check succeeds, the name is taken from the alternate member, lookup
                    // 206488.
                    CallSite<Func<CallSite, object, object>> getAltName = PrimaryCallSites.Site150 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206488), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                    name = getAltName.Target(getAltName, zd);
                }
                else
                {
                    // Otherwise the primary member, lookup 270662, is read a second time instead
                    // of reusing the value passed to the check. Its getter therefore runs twice.
                    CallSite<Func<CallSite, object, object>> getNameAgain = PrimaryCallSites.Site149 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(270662), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                    name = getNameAgain.Target(getNameAgain, zd);
                }
                // The name chosen above, primary or alternate, is converted to string here.
                item.Name = toName.Target(toName, name);

                // The code uses the same pattern as the name. The primary member is lookup 270644,
                // the alternate is 405766, and the same static check decides between them.
                CallSite<Func<CallSite, object, string>> toCode = PrimaryCallSites.Site158 ??= CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(string), typeof(UploadCostDetailToFenlaZoMgrFgmVM)));
                CallSite<Func<CallSite, object, bool>> codeIsTrue = PrimaryCallSites.Site155 ??= CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                CallSite<Func<CallSite, object, object>> codeNot = PrimaryCallSites.Site154 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.Not, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                CallSite<Func<CallSite, Type, object, object>> codeCheck = PrimaryCallSites.Site153 ??= CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199342), null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                CallSite<Func<CallSite, object, object>> getCode = PrimaryCallSites.Site152 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(270644), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                object code;
                // As with the name, this branch runs when the static string method returns true
                // for the primary code.
                if (!codeIsTrue.Target(codeIsTrue, codeNot.Target(codeNot, codeCheck.Target(codeCheck, typeof(string), getCode.Target(getCode, zd)))))
                {
                    CallSite<Func<CallSite, object, object>> getAltCode = PrimaryCallSites.Site157 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(405766), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                    // The alternate code member is read once, and its value goes straight into
                    // code.
                    code = getAltCode.Target(getAltCode, zd);
                }
                else
                {
                    CallSite<Func<CallSite, object, object>> getCodeAgain = PrimaryCallSites.Site156 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(270644), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                    // The primary code member is read again here, so its getter runs a second
                    // time.
                    code = getCodeAgain.Target(getCodeAgain, zd);
                }
                // ICDCode always receives whichever member the check picked, converted to string.
                item.ICDCode = toCode.Target(toCode, code);

                CallSite<Func<CallSite, object, string>> toInStatus = PrimaryCallSites.Site160 ??= CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(string), typeof(UploadCostDetailToFenlaZoMgrFgmVM)));
                // The in-status member, lookup 434270, is copied with no alternate member and no
                // check.
                CallSite<Func<CallSite, object, object>> getInStatus = PrimaryCallSites.Site159 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(434270), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                item.InStatus = toInStatus.Target(toInStatus, getInStatus.Target(getInStatus, zd));

                CallSite<Func<CallSite, object, string>> toOutStatus = PrimaryCallSites.Site162 ??= CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(string), typeof(UploadCostDetailToFenlaZoMgrFgmVM)));
                // The discharged status is read from lookup 434302 in the same way as the
                // in-status.
                CallSite<Func<CallSite, object, object>> getOutStatus = PrimaryCallSites.Site161 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(434302), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                item.DischargedStatus = toOutStatus.Target(toOutStatus, getOutStatus.Target(getOutStatus, zd));

                // ConvertExplicit allows explicit conversions to DateTime. A null or unconvertible
                // value throws a RuntimeBinderException, and the item is then never added.
                CallSite<Func<CallSite, object, DateTime>> toDate = PrimaryCallSites.Site164 ??= CallSite<Func<CallSite, object, DateTime>>.Create(Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(DateTime), typeof(UploadCostDetailToFenlaZoMgrFgmVM)));
                CallSite<Func<CallSite, object, object>> getDate = PrimaryCallSites.Site163 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(405716), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                // The date is the last field filled. All field reads finish before the item goes
                // into diagnoses.
                item.Date = toDate.Target(toDate, getDate.Target(getDate, zd));

                // The Add runs only after every read and conversion above has succeeded. A binder
                // failure earlier leaves diagnoses unchanged and zdError untouched.
                diagnoses.Add(item);

                // The result of the static check is tested directly here, with no Not site. This
                // is the same condition that chose the alternate code above.
                CallSite<Func<CallSite, object, bool>> missingIsTrue = PrimaryCallSites.Site167 ??= CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                CallSite<Func<CallSite, Type, object, object>> missingCheck = PrimaryCallSites.Site166 ??= CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(199342), null, typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                // The primary code member, lookup 270644, is read a third time for this check. It
                // is not the resolved code stored in ICDCode.
                CallSite<Func<CallSite, object, object>> getMissingCode = PrimaryCallSites.Site165 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(270644), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
                // Every record whose code came from the alternate member also produces a message,
                // yet the item itself was already added above.
                if (missingIsTrue.Target(missingIsTrue, missingCheck.Target(missingCheck, typeof(string), getMissingCode.Target(getMissingCode, zd))))
                {
                    // The current text is captured before the format arguments are read, and the
                    // new message goes at its end. A null zdError acts as empty in the
                    // concatenation.
                    string previous = zdError;
                    // The format gets two arguments, the alternate name and the alternate code.
                    // string.Format throws FormatException if the format refers to an index above
                    // 1.
                    string format = StringTable.StringLookup.Lookup(434336);
                    CallSite<Func<CallSite, object, object>> getErrorName = PrimaryCallSites.Site168 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(206488), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                    // The message uses the alternate name member, lookup 206488, even when the
                    // name stored in the item came from that same member.
                    object errorName = getErrorName.Target(getErrorName, zd);
                    // The alternate code member, lookup 405766, is read again here for the
                    // message. Its getter runs once more after the read that filled ICDCode.
                    CallSite<Func<CallSite, object, object>> getErrorCode = PrimaryCallSites.Site169 ??= CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(405766), typeof(UploadCostDetailToFenlaZoMgrFgmVM), new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                    }));
                    // zdError grows with each failing record and is never cleared here. Any
                    // separator between messages has to come from the format string.
                    zdError = previous + string.Format(format, errorName, getErrorCode.Target(getErrorCode, zd));
                }
            }
        }
    }
}
