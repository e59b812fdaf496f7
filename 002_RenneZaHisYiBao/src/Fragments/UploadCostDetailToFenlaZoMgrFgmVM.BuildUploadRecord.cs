/*
 * Turns one dynamically typed source object into a keyed record and appends it to oprninfo,
 * numbering records with Index. BuildUploadRecord reads the source's members through runtime-bound
 * call sites that the helper methods build, and takes every key and fixed text from the string
 * table through Text. All records share the payload's Index counter and oprninfo list, so records
 * are numbered in the order the calls are made.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<Object>, IYbProcessMessage
    {
        private sealed partial class CostDetailPayload
        {
            /// <summary>
            /// Each call adds exactly one record; values read from s are stored as returned,
            /// without conversion.
            /// </summary>
            internal void BuildUploadRecord(object s)
            {
                Dictionary<string, object> record = new Dictionary<string, object>();

                object begin = GetMember(s, Text(439106));
                // A null member gives null, which skips the truncation below; otherwise a method
                // with no arguments is invoked on it and its result is converted to string.
                string beginDate = ConvertToString(begin == null ? null : InvokeMember(begin, Text(212942)));
                if (beginDate != null)
                {
                    // Keeps the first 10 characters, so a 19-character result becomes its
                    // 10-character prefix; a result shorter than 10 characters makes Substring
                    // throw.
                    beginDate = beginDate.Substring(0, 10);
                }
                record[Text(423094)] = beginDate;
                record[Text(194356)] = GetMember(s, Text(206488));
                record[Text(194324)] = GetMember(s, Text(405766));
                // Index is read before the increment at the end of the method, so this record
                // carries the counter's value at entry.
                record[Text(439134)] = Index.ToString();
                // When the string test on the member is true, the fixed text replaces it;
                // otherwise the member is read a second time for the stored value.
                record[Text(229846)] = !InvokeStringTest(Text(199342), GetMember(s, Text(439162)))
                    ? GetMember(s, Text(439162))
                    : Text(125682);
                record[Text(229874)] = !InvokeStringTest(Text(199342), GetMember(s, Text(439174)))
                    ? GetMember(s, Text(439174))
                    : Text(439214);
                record[Text(439226)] = GetMember(s, Text(439248));
                record[Text(439264)] = GetMember(s, Text(439290));
                record[Text(439308)] = GetMember(s, Text(439332));
                record[Text(229786)] = GetMember(s, Text(439350));
                record[Text(166078)] = GetMember(s, Text(439392));
                record[Text(229902)] = GetMember(s, Text(439404));
                record[Text(166438)] = GetMember(s, Text(439448));
                record[Text(230376)] = GetMember(s, Text(439460));
                record[Text(230908)] = "";
                record[Text(166814)] = "";
                record[Text(439472)] = "";
                record[Text(229932)] = "";
                record[Text(167650)] = "";
                record[Text(439502)] = "";
                record[Text(167828)] = "";
                // Only the record built while Index is 1 gets Text(804); any other Index value
                // gives Text(798).
                record[Text(439534)] = Index == 1 ? Text(804) : Text(798);
                record[Text(230404)] = "";
                record[Text(230440)] = "";
                record[Text(230476)] = "";
                record[Text(230508)] = "";
                record[Text(230540)] = "";
                record[Text(439566)] = "";
                record[Text(230596)] = "";
                record[Text(230626)] = "";
                record[Text(439576)] = "";
                record[Text(439608)] = "";
                record[Text(439640)] = "";
                record[Text(230770)] = "";
                record[Text(230800)] = "";
                record[Text(439672)] = "";
                record[Text(131424)] = Text(804);
                record[Text(439066)] = id;
                record[Text(227088)] = mdtrt_sn;
                // After n calls, oprninfo has n more records and Index has grown by n.
                oprninfo.Add(record);
                Index++;
            }

            private static string Text(int key)
            {
                return StringTable.StringLookup.Lookup(key);
            }

            private static object GetMember(object target, string name)
            {
                // A new call site is built on every call and never cached; binding uses target's
                // runtime type with the outer view model's access context, and a member that is
                // not found raises RuntimeBinderException.
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, name, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                        new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            private static object InvokeMember(object target, string name)
            {
                // The single argument info stands for the receiver, so the method is bound with no
                // arguments.
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                        new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            private static bool InvokeStringTest(string name, object argument)
            {
                // The first argument is flagged as a static type, so typeof(string) selects a
                // static method on string, with argument as its only parameter.
                CallSite<Func<CallSite, Type, object, object>> invokeSite = CallSite<Func<CallSite, Type, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                        new CSharpArgumentInfo[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                CallSite<Func<CallSite, object, bool>> isTrueSite = CallSite<Func<CallSite, object, bool>>.Create(
                    Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                        new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                // The IsTrue operation means the dynamic result must be a bool, or must define
                // true and false operators, to give a value.
                return isTrueSite.Target(isTrueSite, invokeSite.Target(invokeSite, typeof(string), argument));
            }

            private static string ConvertToString(object value)
            {
                // The None flags ask for an implicit conversion, so a string or null passes
                // through; any other runtime type needs an implicit conversion to string, or the
                // binder throws.
                CallSite<Func<CallSite, object, string>> site = CallSite<Func<CallSite, object, string>>.Create(
                    Binder.Convert(CSharpBinderFlags.None, typeof(string), typeof(UploadCostDetailToFenlaZoMgrFgmVM)));
                return site.Target(site, value);
            }
        }
    }
}
