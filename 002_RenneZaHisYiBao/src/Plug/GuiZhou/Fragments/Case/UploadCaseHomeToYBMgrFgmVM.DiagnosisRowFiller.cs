/*
 * Turns one diagnosis row into an insurance diagnosis entry, adds it to the filler's diagnoses
 * list, and notes in zdError any row with no insurance code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// 病案首页已上传管理
    /// </summary>
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        private sealed partial class DiagnosisRowFiller
        {
            internal void AddDiagnosisFromRow(dynamic zd)
            {
                // Any DiagnosisType other than exactly 西医 (code 1) or 中医 (code 2) keeps the
                // default 9, including null.
                string type = "9";
                if ("西医".Equals(zd.DiagnosisType))
                {
                    type = "1";
                }
                else if ("中医".Equals(zd.DiagnosisType))
                {
                    type = "2";
                }
                diagnoses.Add(new YBDiagnosis()
                {
                    Type = type,
                    Name = !string.IsNullOrEmpty(zd.YBName) ? zd.YBName : zd.Name,
                    ICDCode = !string.IsNullOrEmpty(zd.YBCode) ? zd.YBCode : zd.ICD10,
                    InStatus = zd.AdmittingDiagnosisConditionCode,
                    DischargedStatus = zd.DischargeDiagnosisConditionCode,
                    Date = zd.EndDate
                });
                // The entry is added even without YBCode, falling back to ICD10. Each such row
                // appends another semicolon-ended note, so two unmatched rows leave two notes in
                // zdError.
                if (string.IsNullOrEmpty(zd.YBCode))
                {
                    zdError = zdError + string.Format("诊断{0}[{1}]未对照医保编码；", zd.Name, zd.ICD10);
                }
            }
        }
    }
}
