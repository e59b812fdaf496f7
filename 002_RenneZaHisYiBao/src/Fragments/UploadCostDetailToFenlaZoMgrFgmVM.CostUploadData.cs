/*
 * Turns insurance-related records into string-keyed dictionaries and looks up object members by
 * name at runtime. CostUploadData copies diagnosis, surgery and cost fields into one dictionary
 * per record and appends each dictionary to its matching list. Cost records are read with
 * GetDynamicMember, so any object that has the named members can be passed in.
 * CostPropertyCollector and DiagnosisFiller each record code-to-value pairs in a ybCostProperties
 * dictionary. DiagnosisFiller also asks the patient object, through a late-bound member and method
 * call, whether a record's group id matches.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// Behaves like a dynamic member read, with the view-model type as the access context. A
        /// new call site is built on each call, so no binding is reused between calls, and a
        /// missing member throws RuntimeBinderException.
        /// </summary>
        private static object GetDynamicMember(object target, string name)
        {
            var site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, name, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// The argument is bound by its compile-time type, string, so a null argument still chooses
        /// a string overload. The result comes back untyped for the caller to cast.
        /// </summary>
        private static object InvokeDynamicMember(object target, string name, string argument)
        {
            var site = CallSite<Func<CallSite, object, string, object>>.Create(
                Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(UploadCostDetailToFenlaZoMgrFgmVM),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                    }));
            return site.Target(site, target, argument);
        }

        private sealed partial class CostUploadData
        {
            internal void AddDiagnosis(YBDiagnosis diag)
            {
                var info = new Dictionary<string, object>();
                info[StringTable.StringLookup.Lookup(133206)] = diag.Type;
                info[StringTable.StringLookup.Lookup(196512)] = diag.ICDCode;
                info[StringTable.StringLookup.Lookup(196534)] = diag.Name;
                // A null InStatus is stored as an empty string rather than null.
                info[StringTable.StringLookup.Lookup(170282)] = diag.InStatus ?? "";
                // Only one Type value is passed through unchanged. Every other Type, null
                // included, maps to the single alternative value.
                info[StringTable.StringLookup.Lookup(134170)] = StringTable.StringLookup.Lookup(804).Equals(diag.Type)
                    ? StringTable.StringLookup.Lookup(804)
                    : StringTable.StringLookup.Lookup(798);
                diseinfo.Add(info);
            }

            internal void AddItem(object cost)
            {
                // Appending "" turns a null member into an empty string and calls ToString on any
                // other value. The same applies to each field below.
                string chargeType = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399286)) + "";
                var item = new Dictionary<string, object>();
                // One charge-type value is swapped for a replacement. Any other charge type is
                // stored as read.
                item[StringTable.StringLookup.Lookup(422994)] = StringTable.StringLookup.Lookup(128124).Equals(chargeType)
                    ? StringTable.StringLookup.Lookup(127012)
                    : chargeType;
                item[StringTable.StringLookup.Lookup(423020)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399336)) + "";
                item[StringTable.StringLookup.Lookup(423030)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399372)) + "";
                item[StringTable.StringLookup.Lookup(423056)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399424)) + "";
                item[StringTable.StringLookup.Lookup(196806)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(243580)) + "";
                item[StringTable.StringLookup.Lookup(423076)] = GetDynamicMember(cost, StringTable.StringLookup.Lookup(399500)) + "";
                iteminfo.Add(item);
            }

            internal void AddSurgery(YBSurgery surgery)
            {
                var info = new Dictionary<string, object>();
                info[StringTable.StringLookup.Lookup(171368)] = surgery.Type;
                info[StringTable.StringLookup.Lookup(194356)] = surgery.Name;
                info[StringTable.StringLookup.Lookup(194324)] = surgery.Code;
                // Surgery dates are written as text in the shared DateFormat of the outer class.
                info[StringTable.StringLookup.Lookup(423094)] = surgery.Date.ToString(UploadCostDetailToFenlaZoMgrFgmVM.DateFormat);
                info[StringTable.StringLookup.Lookup(403008)] = surgery.AnesthesiaType;
                info[StringTable.StringLookup.Lookup(423126)] = surgery.DoctorName;
                info[StringTable.StringLookup.Lookup(403028)] = surgery.DoctorId;
                info[StringTable.StringLookup.Lookup(230376)] = surgery.AnesthesiaDoctorName;
                info[StringTable.StringLookup.Lookup(403056)] = surgery.AnesthesiaDoctorId;
                oprninfo.Add(info);
            }
        }

        private sealed class CostPropertyCollector
        {
            /// <summary>
            /// This must be assigned before AddCostProperty runs, or the indexer throws
            /// NullReferenceException.
            /// </summary>
            public Dictionary<string, string> ybCostProperties;

            internal void AddCostProperty(YbMzJsxx02 p)
            {
                // Assigning through the indexer means a repeated Code overwrites the earlier value
                // instead of throwing.
                ybCostProperties[p.Code] = p.ValueCode;
            }
        }

        private sealed partial class DiagnosisFiller
        {
            public dynamic patient;
            public Dictionary<string, string> ybCostProperties;
            public List<YBDiagnosis> diagnoses;
            public string zdError;
            public bool isMainSurgery;
            public List<CachedDoctor> hospDoctorList;
            public List<YBSurgery> surgeries;

            internal bool MatchesGroup(YbZyJsxx02 p)
            {
                object target = patient;
                var member = GetDynamicMember(target, StringTable.StringLookup.Lookup(248230));
                // The result is cast to bool, so a method returning null or a non-bool makes this
                // line throw.
                return (bool)InvokeDynamicMember(member, StringTable.StringLookup.Lookup(212564), p.GroupId);
            }

            internal void AddCostProperty(YbZyJsxx02 p)
            {
                // As in the collector, the last ValueCode for a repeated Code wins, and the
                // dictionary must already be set.
                ybCostProperties[p.Code] = p.ValueCode;
            }
        }
    }
}
