/*
 * Turns one dynamically typed diagnosis record into a YBDiagnosis, adds it to the diagnoses list,
 * and appends to zdError when the record has no zxyzbm code. The record's type field is read by
 * name through a runtime binder and passed to a method called on lookup strings to choose the
 * diagnosis type. "M1304" is kept when neither check is true. Name and ICD code take zxyzfl and
 * zxyzbm, and fall back to Jzmcs and Jzbgs when those are blank.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        private sealed partial class DiagnosisMapper
        {
            internal void MapDiagnosis(object zd)
            {
                dynamic item = zd;
                string typeKey = StringTable.StringLookup.Lookup(361968);
                string compareMethod = StringTable.StringLookup.Lookup(212564);

                string type = "M1304";
                // Both the member name and the method name come from the string table, so the
                // field read and the check made are settled at run time. The first check that is
                // true decides the type.
                if (InvokeOnText(StringTable.StringLookup.Lookup(125178), compareMethod, GetMember(zd, typeKey)))
                {
                    type = StringTable.StringLookup.Lookup(125596);
                }
                else if (InvokeOnText(StringTable.StringLookup.Lookup(127738), compareMethod, GetMember(zd, typeKey)))
                {
                    type = StringTable.StringLookup.Lookup(125652);
                }

                YBDiagnosis diagnosis = new YBDiagnosis();
                diagnosis.Type = type;

                // Blank means null, empty or whitespace only. For example, a zxyzfl of "  " falls
                // back to Jzmcs.
                if (string.IsNullOrWhiteSpace(item.zxyzfl))
                {
                    diagnosis.Name = item.Jzmcs;
                }
                else
                {
                    diagnosis.Name = item.zxyzfl;
                }

                if (string.IsNullOrWhiteSpace(item.zxyzbm))
                {
                    diagnosis.ICDCode = item.Jzbgs;
                }
                else
                {
                    diagnosis.ICDCode = item.zxyzbm;
                }
                diagnosis.InStatus = item.Jzbz;
                diagnosis.DischargedStatus = item.Jzbz;
                diagnosis.Date = item.Ghsj;

                diagnoses.Add(diagnosis);
                // The diagnosis is added even when its code is missing. This message only records
                // which record fell back to Jzbgs.
                if (string.IsNullOrWhiteSpace(item.zxyzbm))
                {
                    zdError += string.Format("{0}的{1}没有规定的病种编码", item.Jzmcs, item.Jzbgs);
                }
            }

            /// <summary>
            /// Builds a C# runtime binder call site on every call and reads the named member from
            /// target, as a dynamic member access would.
            /// </summary>
            private static object GetMember(object target, string name)
            {
                CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, name, typeof(UploadCaseHomeToYBMgrFgmVM),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            /// <summary>
            /// Calls methodName on text with argument as its only parameter. Text is bound by its
            /// compile-time type, string, and the caller uses the dynamic result as a condition.
            /// </summary>
            private static dynamic InvokeOnText(string text, string methodName, object argument)
            {
                CallSite<Func<CallSite, string, object, object>> site = CallSite<Func<CallSite, string, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, methodName, null, typeof(UploadCaseHomeToYBMgrFgmVM),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, text, argument);
            }
        }
    }
}
