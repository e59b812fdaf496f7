/*
 * Turns one dynamic diagnosis row into a YBDiagnosis with a collapsed type code, adds it to the
 * context's diagnoses list, and adds a message to zdError when the row has no ICD code.
 */
using System;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
        private sealed partial class CostUploadContext2
        {
            //申报诊断信息
            internal void MapDiagnosis(dynamic zd)
            {
                string type = "TYPE_DEFAULT";
                // For example, "TYPE_CODE_B1" maps to "TYPE_CODE_B"; any code not listed, null
                // included, stays "TYPE_DEFAULT".
                if ("TYPE_CODE_A1".Equals(zd.TYPECODE) || "TYPE_CODE_B".Equals(zd.TYPECODE))
                {
                    type = "TYPE_CODE_A";
                }
                else if ("TYPE_CODE_B1".Equals(zd.TYPECODE) || "TYPE_CODE_B2".Equals(zd.TYPECODE))
                {
                    type = "TYPE_CODE_B";
                }

                // Name and ICDCode fall back to DIAGNOSISNAME and DIAGNOSISCODE when the primary
                // field is null, empty or whitespace.
                YBDiagnosis tmp = new YBDiagnosis
                {
                    Id = zd.ICD + "",
                    Type = type,
                    Name = !string.IsNullOrWhiteSpace(zd.NAME) ? zd.NAME : zd.DIAGNOSISNAME,
                    ICDCode = !string.IsNullOrWhiteSpace(zd.ICDCODE) ? zd.ICDCODE : zd.DIAGNOSISCODE,
                    InStatus = zd.INSTATUS,
                    DischargedStatus = zd.DISCHARGEDSTATUS,
                    Date = zd.DATETIME
                };
                diagnoses.Add(tmp);

                // The diagnosis is already added, so a missing ICDCODE records an error but keeps
                // the entry.
                if (string.IsNullOrWhiteSpace(zd.ICDCODE))
                {
                    zdError += string.Format("门特主要诊断病种名称 【{0}】 不正确，请核对。\r\n", zd.DIAGNOSISNAME, zd.DIAGNOSISCODE);
                }
            }
        }
    }
}
