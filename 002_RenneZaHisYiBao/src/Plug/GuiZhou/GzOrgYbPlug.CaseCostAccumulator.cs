/*
 * Builds the diagnosis and surgery entries of a case as string-keyed dictionaries and appends them
 * to the diseinfo and oprninfo lists. Each diagnosis is copied field by field and given a
 * main-diagnosis flag. mainFound carries across calls, so only one diagnosis is granted the
 * derived flag. Surgeries are copied the same way, with their four optional times formatted as
 * text. Both lists must be assigned before either add method runs.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou {
    public partial class GzOrgYbPlug : YBBase {
        private sealed partial class CaseCostAccumulator {
            /// <summary>
            /// Set once the first qualifying diagnosis receives the derived main flag, so later
            /// diagnoses without a flag fall back to the default value.
            /// </summary>
            public bool mainFound;
            public List<Dictionary<string, object>> diseinfo;
            public List<Dictionary<string, object>> oprninfo;

            internal void AddDiagnosis(YBDiagnosis diag) {
                var item = new Dictionary<string, object>();
                item[StringTable.StringLookup.Lookup(196512)] = diag.ICDCode;
                item[StringTable.StringLookup.Lookup(196534)] = diag.Name;
                item[StringTable.StringLookup.Lookup(170282)] = diag.InStatus;
                item[StringTable.StringLookup.Lookup(133206)] = diag.Type;
                string type = diag.Type;
                // A flag supplied on the diagnosis is kept as is and does not set mainFound, so a
                // later qualifying diagnosis can still get the derived flag.
                if (!string.IsNullOrEmpty(diag.MaindiagFlag)) {
                    item[StringTable.StringLookup.Lookup(134170)] = diag.MaindiagFlag;
                } else {
                    string flag = StringTable.StringLookup.Lookup(798);
                    // For example, with two unflagged diagnoses of a qualifying type in a row, the
                    // first gets the value looked up by 804 and the second the default looked up
                    // by 798.
                    if (!mainFound
                        && (StringTable.StringLookup.Lookup(804).Equals(type)
                            || StringTable.StringLookup.Lookup(125596).Equals(type))) {
                        flag = StringTable.StringLookup.Lookup(804);
                        mainFound = true;
                    }
                    item[StringTable.StringLookup.Lookup(134170)] = flag;
                }
                diseinfo.Add(item);
            }

            internal void AddSurgery(YBSurgery surgery) {
                var item = new Dictionary<string, object>();
                item[StringTable.StringLookup.Lookup(171368)] = surgery.Type;
                item[StringTable.StringLookup.Lookup(194356)] = surgery.Name;
                item[StringTable.StringLookup.Lookup(194324)] = surgery.Code;
                item[StringTable.StringLookup.Lookup(403008)] = surgery.AnesthesiaType;
                item[StringTable.StringLookup.Lookup(403028)] = surgery.DoctorId;
                item[StringTable.StringLookup.Lookup(403056)] = surgery.AnesthesiaDoctorId;
                item[StringTable.StringLookup.Lookup(403084)] = FormatTime(surgery.Begin);
                item[StringTable.StringLookup.Lookup(403124)] = FormatTime(surgery.End);
                item[StringTable.StringLookup.Lookup(230596)] = FormatTime(surgery.AnesthesiaBegin);
                item[StringTable.StringLookup.Lookup(230626)] = FormatTime(surgery.AnesthesiaEnd);
                oprninfo.Add(item);
            }

            /// <summary>
            /// A missing time gives null rather than a formatted string, so the entry still has the
            /// key but holds no value.
            /// </summary>
            private static string FormatTime(DateTime? time) {
                return time.HasValue ? time.Value.ToString(GzOrgYbPlug.DateTimeFormat) : null;
            }
        }
    }
}
