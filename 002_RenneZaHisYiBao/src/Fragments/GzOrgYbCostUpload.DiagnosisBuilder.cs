/*
 * Converts one dynamic diagnosis record into a YBDiagnosis added to the builder's list, and
 * records a message in zdError when the record's code is missing.
 */
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class GzOrgYbCostUpload
    {
        private sealed partial class DiagnosisBuilder
        {
            internal void AddDiagnosis(dynamic d)
            {
                // Only "3" and "8" pass through; any other diaType, including null or a non-string
                // such as the number 3, becomes "2".
                var type = "2";
                if ("3".Equals(d.diaType))
                {
                    type = "3";
                }
                else if ("8".Equals(d.diaType))
                {
                    type = "8";
                }
                diagnoses.Add(new YBDiagnosis()
                {
                    Type = type,
                    Name = !string.IsNullOrEmpty(d.diaName) ? d.diaName : d.visitId,
                    ICDCode = !string.IsNullOrEmpty(d.diaCode) ? d.diaCode : d.icdCode,
                    InStatus = d.diaDegree,
                    DischargedStatus = d.diaOutCome,
                    Date = d.diaDate,
                });

                // Tests diaCode itself, so the entry is still added using icdCode, and a message
                // carrying visitId is also appended.
                if (string.IsNullOrEmpty(d.diaCode))
                {
                    zdError += string.Format("唯一号{0}诊断的名称为空。", (object)d.visitId, (object)d.icdCode);
                }
            }
        }
    }
}
