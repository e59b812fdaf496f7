/*
 * Builds a patient's insurance upload data from surgery records and cost properties. AddSurgery
 * turns each surgery record into a YBSurgery and finds the surgeon and anaesthetist IDs by name
 * through DoctorMatcher. AddFundEntry adds a three-field dynamic entry to FUND_SBIT for each cost
 * property that has a value. DiagnosisMapper filters YbZyJsxx02 items by calling a member on the
 * patient object at run time through cached dynamic call sites, and records each item's ValueCode
 * under its Code. Only the first surgery added after isMainSurgery is set gets the first type, so
 * the order in which records are added matters.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<Object>
    {
        private sealed partial class CaseUploadState
        {
            /// <summary>
            /// Copies one surgery record into a new YBSurgery and adds it to surgeries. The
            /// record's insurance code and name replace the local ones whenever they are non-empty.
            /// </summary>
            internal void AddSurgery(PatientSurgeryRecModel s)
            {
                DoctorMatcher matcher = new DoctorMatcher();
                matcher.Record = s;
                YBSurgery surgery = new YBSurgery();
                surgery.Code = !string.IsNullOrEmpty(matcher.Record.YbCode) ? matcher.Record.YbCode : matcher.Record.Code;
                surgery.Name = !string.IsNullOrEmpty(matcher.Record.YbName) ? matcher.Record.YbName : matcher.Record.Name;
                surgery.Date = matcher.Record.SurgeryDate;
                // Every call clears the flag at its end. So with three records the first gets the
                // text of lookup 804 and the second and third get the text of lookup 125596.
                surgery.Type = isMainSurgery ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(125596);
                surgery.DoctorName = matcher.Record.Doctor;
                // Takes the first cached doctor whose Name equals the record's Doctor exactly.
                // With no list or no match, DoctorId stays unset, and a null JobCode sets it to
                // null.
                CachedDoctor doctor = hospDoctorList?.Find(matcher.IsDoctorMatch);
                if (doctor != null)
                {
                    surgery.DoctorId = doctor.JobCode?.ToString();
                }
                surgery.AnesthesiaType = matcher.Record.AnesthesiaType;
                surgery.AnesthesiaDoctorName = matcher.Record.AnesthesiaDoctor;
                // Reuses the doctor variable to match the anaesthetist the same way, so a failed
                // match here leaves AnesthesiaDoctorId unset even if the surgeon matched.
                doctor = hospDoctorList?.Find(matcher.IsAnesthesiaDoctorMatch);
                if (doctor != null)
                {
                    surgery.AnesthesiaDoctorId = doctor.JobCode?.ToString();
                }
                surgery.Begin = matcher.Record.SgrBegin;
                surgery.End = matcher.Record.SgrEnd;
                surgery.AnesthesiaBegin = matcher.Record.AnesthesiaBegin;
                surgery.AnesthesiaEnd = matcher.Record.AnesthesiaEnd;
                surgeries.Add(surgery);
                isMainSurgery = false;
            }

            /// <summary>
            /// Adds an entry only when propCode is a stored cost property with a non-empty value;
            /// otherwise nothing happens. The entry's first field comes from looking up code in one
            /// GzOrgDict table, the second is code itself and the third is the stored value.
            /// </summary>
            internal void AddFundEntry(string propCode, string code)
            {
                if (ybCostProperties.ContainsKey(propCode) && !string.IsNullOrEmpty(ybCostProperties[propCode]))
                {
                    IDictionary<string, object> entry = new ExpandoObject();
                    entry[StringTable.StringLookup.Lookup(426316)] = GzOrgDict.DICT[StringTable.StringLookup.Lookup(132224)][code];
                    entry[StringTable.StringLookup.Lookup(426416)] = code;
                    entry[StringTable.StringLookup.Lookup(259202)] = ybCostProperties[propCode];
                    FUND_SBIT.Add(entry);
                }
            }
        }

        /// <summary>
        /// Holds the surgery record so its two predicates can be passed to Find as method groups.
        /// Record must be set before either predicate runs.
        /// </summary>
        private sealed class DoctorMatcher
        {
            public PatientSurgeryRecModel Record;

            internal bool IsDoctorMatch(CachedDoctor d)
            {
                return d.Name.Equals(Record.Doctor);
            }

            internal bool IsAnesthesiaDoctorMatch(CachedDoctor d)
            {
                return d.Name.Equals(Record.AnesthesiaDoctor);
            }
        }

        private sealed partial class DiagnosisMapper
        {
            private static CallSite<Func<CallSite, object, object>> patientMemberSite;
            private static CallSite<Func<CallSite, object, string, object>> groupTestSite;
            private static CallSite<Func<CallSite, object, bool>> groupResultSite;

            public object patient;
            public Dictionary<string, string> ybCostProperties;
            public List<YBDiagnosis> diagnoses;
            public string zdError;
            public bool isMainSurgery;
            public UploadCaseHomeToYBMgrFgmVM Owner;
            public List<YBSurgery> surgeries;

            /// <summary>
            /// Reads a member from the patient object, calls a method on it with GroupId, and
            /// converts the result to bool, all bound at run time. Each call site is built on first
            /// use and kept in a static field, so every instance reuses it afterwards.
            /// </summary>
            internal bool IsGroupMatch(YbZyJsxx02 p)
            {
                if (groupResultSite == null)
                {
                    groupResultSite = CallSite<Func<CallSite, object, bool>>.Create(
                        Binder.Convert(CSharpBinderFlags.None, typeof(bool), typeof(UploadCaseHomeToYBMgrFgmVM)));
                }
                if (groupTestSite == null)
                {
                    groupTestSite = CallSite<Func<CallSite, object, string, object>>.Create(
                        Binder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(212564), null, typeof(UploadCaseHomeToYBMgrFgmVM),
                            new[]
                            {
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                            }));
                }
                if (patientMemberSite == null)
                {
                    patientMemberSite = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(210812), typeof(UploadCaseHomeToYBMgrFgmVM),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                object member = patientMemberSite.Target(patientMemberSite, patient);
                object result = groupTestSite.Target(groupTestSite, member, p.GroupId);
                // If the invoked method returns a value that cannot be converted to bool, this
                // conversion throws a RuntimeBinderException.
                return groupResultSite.Target(groupResultSite, result);
            }

            internal void StoreCostProperty(YbZyJsxx02 p)
            {
                // Uses indexer assignment, so a repeated Code replaces the earlier ValueCode
                // instead of throwing.
                ybCostProperties[p.Code] = p.ValueCode;
            }
        }
    }
}
