/*
 * Turns one patient surgery record into a YBSurgery entry and appends it to the filler's surgeries
 * list. Insurance codes and names are used when present, with the hospital's own as a fallback.
 * Surgeon and anesthesia doctor IDs are found by exact name match in a cached doctor list. Each
 * call clears isMainSurgery, so only a record built while it is set gets the main-surgery type.
 * CaseUploadState holds per-upload lists and a cost-property map keyed by code.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        private sealed partial class DiagnosisRowFiller
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void BuildSurgery(PatientSurgeryRecModel s)
            {
                // The context holds the record so that its match methods can be passed to
                // List.Find as predicates.
                SurgeryRecordContext context = new()
                {
                    Record = s
                };
                YBSurgery yBSurgery = new()
                {
                    Code = !string.IsNullOrEmpty(context.Record.YbCode) ? context.Record.YbCode : context.Record.Code,
                    Name = !string.IsNullOrEmpty(context.Record.YbName) ? context.Record.YbName : context.Record.Name,
                    Date = context.Record.SurgeryDate,
                    Type = isMainSurgery ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(125596),
                    DoctorName = context.Record.Doctor
                };
                // Find returns the first doctor whose name matches, or null. A null list also
                // gives null, which leaves DoctorId unset.
                CachedDoctor cachedDoctor = hospDoctorList?.Find(context.IsSurgeonMatch);
                if (cachedDoctor != null)
                {
                    // A doctor without a JobCode leaves DoctorId null.
                    yBSurgery.DoctorId = cachedDoctor.JobCode?.ToString();
                }
                yBSurgery.AnesthesiaType = context.Record.AnesthesiaType;
                yBSurgery.AnesthesiaDoctorName = context.Record.AnesthesiaDoctor;
                cachedDoctor = hospDoctorList?.Find(context.IsAnesthesiaDoctorMatch);
                if (cachedDoctor != null)
                {
                    yBSurgery.AnesthesiaDoctorId = cachedDoctor.JobCode?.ToString();
                }
                yBSurgery.Begin = context.Record.SgrBegin;
                yBSurgery.End = context.Record.SgrEnd;
                yBSurgery.AnesthesiaBegin = context.Record.AnesthesiaBegin;
                yBSurgery.AnesthesiaEnd = context.Record.AnesthesiaEnd;
                surgeries.Add(yBSurgery);
                // Clearing the flag makes every later record the non-main type.
                isMainSurgery = false;
            }
        }

        private sealed class SurgeryRecordContext
        {
            public PatientSurgeryRecModel Record;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsSurgeonMatch(CachedDoctor d)
            {
                // string.Equals is an ordinal, case-sensitive comparison, so names must match
                // exactly.
                return d.Name.Equals(Record.Doctor);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsAnesthesiaDoctorMatch(CachedDoctor d)
            {
                return d.Name.Equals(Record.AnesthesiaDoctor);
            }
        }

        private sealed partial class CaseUploadState
        {
            public Dictionary<string, string> ybCostProperties;

            public List<YBDiagnosis> diagnoses;

            public string zdError;

            public bool isMainSurgery;

            public List<CachedDoctor> hospDoctorList;

            public List<YBSurgery> surgeries;

            public List<object> FUND_SBIT;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddCostProperty(YbZyJsxx02 p)
            {
                // The indexer overwrites, so a repeated code keeps the last ValueCode.
                ybCostProperties[p.Code] = p.ValueCode;
            }
        }
    }
}
