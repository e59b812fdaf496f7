/*
 * Converts one dynamic diagnosis record into a YBDiagnosis and appends it to the context's
 * diagnoses list. It maps the record's DiagnoseType through looked-up strings and prefers the
 * insurance-side name and code over the local ones. A record with no insurance code also appends a
 * formatted message to zdError, which accumulates across calls.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// 上传社保
    /// </summary>
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        private sealed partial class CaseUploadContext
        {
            internal void BuildDiagnosis(dynamic zd)
            {
                // This is the default type, kept when zd.DiagnoseType matches none of the three
                // checks below.
                string diagnoseType = StringTable.StringLookup.Lookup(125596);
                if (StringTable.StringLookup.Lookup(125178).Equals(zd.DiagnoseType))
                {
                    diagnoseType = StringTable.StringLookup.Lookup(125652);
                }
                else if (StringTable.StringLookup.Lookup(127738).Equals(zd.DiagnoseType))
                {
                    diagnoseType = StringTable.StringLookup.Lookup(125668);
                }
                else if (StringTable.StringLookup.Lookup(804).Equals(zd.DiagnoseType))
                {
                    // This branch keeps the matched value unchanged rather than mapping it.
                    diagnoseType = StringTable.StringLookup.Lookup(804);
                }
                // Null or empty YB name and code fall back to the local DiagnoseName and
                // DiagnoseCode.
                diagnoses.Add(new YBDiagnosis
                {
                    Type = diagnoseType,
                    Name = !string.IsNullOrEmpty(zd.YBDiagnoseName) ? zd.YBDiagnoseName : zd.DiagnoseName,
                    ICDCode = !string.IsNullOrEmpty(zd.YBDiagnoseCode) ? zd.YBDiagnoseCode : zd.DiagnoseCode,
                    InStatus = zd.InHosConditionCode1,
                    DischargedStatus = zd.DischargedStatus,
                    Date = zd.RecordDate
                });
                // The entry is already added above, so a record without a YB code is still
                // uploaded and also reported.
                if (string.IsNullOrEmpty(zd.YBDiagnoseCode))
                {
                    zdError += string.Format(StringTable.StringLookup.Lookup(434336), zd.DiagnoseName, zd.DiagnoseCode);
                }
            }
        }
    }
}
