/*
 * Converts one dynamic diagnosis record into a YBDiagnosis added to this upload state's diagnoses
 * list. It also appends a note to zdError when the record has no discharge ICD code.
 */
using System;
using System.Linq;
using System.Windows;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 费用上传接口 广州医保
    /// </summary>
    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface
    {
        private sealed partial class UploadState
        {
            internal void FillDiagnosis(dynamic zd)
            {
                // Default type, kept when OutDiag_Type matches none of the four looked-up values
                // below.
                string type = StringTable.StringLookup.Lookup(804);
                // Each pair of looked-up values maps to a single type; the Lookup(125652) value is
                // both matched here and assigned in the second branch.
                if (StringTable.StringLookup.Lookup(125178).Equals(zd.OutDiag_Type) || StringTable.StringLookup.Lookup(125652).Equals(zd.OutDiag_Type))
                {
                    type = StringTable.StringLookup.Lookup(125596);
                }
                else if (StringTable.StringLookup.Lookup(127738).Equals(zd.OutDiag_Type) || StringTable.StringLookup.Lookup(125668).Equals(zd.OutDiag_Type))
                {
                    type = StringTable.StringLookup.Lookup(125652);
                }
                // Name and ICDCode fall back to the admission diagnosis when the discharge field
                // is null or whitespace.
                diagnoses.Add(new RenneZa.His.YiBao.Model.YBDiagnosis()
                {
                    Type = type, //出院诊断类型
                    Name = (string)(!string.IsNullOrWhiteSpace(zd.OutDiag_Name) ? zd.OutDiag_Name : zd.InHosDiag_Name),//出院诊断
                    ICDCode = (string)(!string.IsNullOrWhiteSpace(zd.OutDiag_ICD) ? zd.OutDiag_ICD : zd.InHosDiag_ICD),//疾病编码
                    InStatus = (string)zd.MedicalClinic_ID,//入院情况
                    DischargedStatus = (string)zd.Out_Dept_XB_Code,//离院方式
                    Date = (DateTime)zd.Out_Hosp_Date
                });

                // The entry is already added either way; messages build up in zdError across
                // calls.
                if (string.IsNullOrWhiteSpace(zd.OutDiag_ICD))
                {
                    zdError = zdError + string.Format(StringTable.StringLookup.Lookup(434336), zd.InHosDiag_Name, zd.InHosDiag_ICD);
                }
            }
        }
    }
}
