/*
 * Builds one dictionary record per call from a dynamically typed input and appends it to diseinfo,
 * drawing keys and many constant values from StringTable lookups. The Index counter and the
 * mainFound flag are kept on the instance and shared across calls, so the order of calls decides
 * each record's number and which record gets the alternate flag. Member reads, method calls and
 * indexing on the input and on RuYuanBingQingMap are resolved at run time through three helpers
 * that build C# runtime binder call sites.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments {
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage {

        private sealed partial class CostDetailPayload {

            //诊断信息
            internal void AddRecord(object d) {
                // A fresh dictionary is made on each call, and diseinfo keeps the reference once
                // it is added at the end.
                var record = new Dictionary<string, object>();
                // This is the default flag value, and at most one record ever has it replaced.
                string mainFlag = StringTable.StringLookup.Lookup(798);
                // Once mainFound is set, later records keep the default even if they match. Each
                // bool cast throws if the dynamic call returns something other than a bool.
                if(!mainFound
                    && ((bool)InvokeDynamicMember(StringTable.StringLookup.Lookup(804), StringTable.StringLookup.Lookup(212564), GetDynamicMember(d, StringTable.StringLookup.Lookup(361968)))
                        || (bool)InvokeDynamicMember(StringTable.StringLookup.Lookup(125652), StringTable.StringLookup.Lookup(212564), GetDynamicMember(d, StringTable.StringLookup.Lookup(361968))))) {
                    mainFlag = StringTable.StringLookup.Lookup(804);
                    mainFound = true;
                }
                // Index is read before the increment at the end, so if Index is 3 this record gets
                // "3" and the next call sees 4.
                record[StringTable.StringLookup.Lookup(438796)] = Index.ToString();
                record[StringTable.StringLookup.Lookup(438814)] = StringTable.StringLookup.Lookup(804);
                record[StringTable.StringLookup.Lookup(438872)] = "";
                record[StringTable.StringLookup.Lookup(134170)] = mainFlag;
                record[StringTable.StringLookup.Lookup(196512)] = GetDynamicMember(d, StringTable.StringLookup.Lookup(405766));
                record[StringTable.StringLookup.Lookup(196534)] = GetDynamicMember(d, StringTable.StringLookup.Lookup(206488));
                record[StringTable.StringLookup.Lookup(438902)] = "";
                record[StringTable.StringLookup.Lookup(438938)] = "";
                // The map is indexed only after an invoked check on the same key passes; otherwise
                // an empty string is stored. The input member is read again separately for the
                // check, the index and the next line.
                record[StringTable.StringLookup.Lookup(438974)] = (bool)InvokeDynamicMember(RuYuanBingQingMap, StringTable.StringLookup.Lookup(402618), GetDynamicMember(d, StringTable.StringLookup.Lookup(434270)))
                    ? GetDynamicIndex(RuYuanBingQingMap, GetDynamicMember(d, StringTable.StringLookup.Lookup(434270)))
                    : "";
                record[StringTable.StringLookup.Lookup(165682)] = GetDynamicMember(d, StringTable.StringLookup.Lookup(434270));
                record[StringTable.StringLookup.Lookup(212904)] = StringTable.StringLookup.Lookup(165784);
                record[StringTable.StringLookup.Lookup(165748)] = StringTable.StringLookup.Lookup(125652);
                record[StringTable.StringLookup.Lookup(439014)] = "";
                record[StringTable.StringLookup.Lookup(439046)] = "";
                record[StringTable.StringLookup.Lookup(165842)] = "";
                record[StringTable.StringLookup.Lookup(131424)] = StringTable.StringLookup.Lookup(804);
                // The same id and mdtrt_sn go into every record built by this instance.
                record[StringTable.StringLookup.Lookup(439066)] = id;
                record[StringTable.StringLookup.Lookup(227088)] = mdtrt_sn;
                diseinfo.Add(record);
                Index++;
            }

            /// <summary>
            /// A new call site is created on every call, and the outer class is the binding context
            /// that sets which members are accessible.
            /// </summary>
            private static object GetDynamicMember(object target, string name) {
                var site = CallSite<Func<CallSite, object, object>>.Create(
                    Binder.GetMember(CSharpBinderFlags.None, name, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                        new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                return site.Target(site, target);
            }

            /// <summary>
            /// Binds a call to a method with exactly one argument and returns the result as object,
            /// leaving any cast to the caller.
            /// </summary>
            private static object InvokeDynamicMember(object target, string name, object argument) {
                var site = CallSite<Func<CallSite, object, object, object>>.Create(
                    Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                        new[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, target, argument);
            }

            /// <summary>
            /// No key check is done here, so callers check first, as the map lookup above does.
            /// </summary>
            private static object GetDynamicIndex(object target, object key) {
                var site = CallSite<Func<CallSite, object, object, object>>.Create(
                    Binder.GetIndex(CSharpBinderFlags.None, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                        new[] {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
                return site.Target(site, target, key);
            }
        }
    }
}
