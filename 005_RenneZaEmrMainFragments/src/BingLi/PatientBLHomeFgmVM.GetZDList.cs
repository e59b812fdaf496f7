/*
 * Builds a table that lists a patient's diagnoses in two parallel column groups, one row per
 * position. It loads the diagnoses through a PatientZhenDuanMgrFgmVM. When UseChinaTemplate is
 * set, items of type "XMDiag" or "Phenotype" fill the XM columns and all other items fill the
 * plain columns. Each group keeps its own counter, so row i pairs the i-th item of one group with
 * the i-th item of the other.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeFgmVM : ModalViewModel
    {
        /// <summary>
        /// Rows are created on demand. A group adds a new row only when its counter has reached the
        /// current row count; otherwise it writes into the row at its counter.
        /// </summary>
        private async Task<DataTable> GetZDList(long patientId, bool isRuYuan)
        {
            DataTable result = new DataTable();
            result.Columns.Add("Code");
            result.Columns.Add("RuYuanStatus");
            result.Columns.Add("ZhuenDuanName");
            result.Columns.Add("XMCode");
            result.Columns.Add("XMZhuenDuan");
            result.Columns.Add("XMZhuenDuanName");
            result.Columns.Add("XMZhenDuanResult");
            result.Columns.Add("XMZhenDuanResultName");
            result.Columns.Add("SortNum");
            result.Columns.Add("DiagCategory");
            result.Columns.Add("ZhenDuanDirection");
            result.Columns.Add("ZhenDuanResult");
            result.Columns.Add("Name");
            result.Columns.Add("ZhenDuanResultName");
            result.Columns.Add("ZYName");
            result.Columns.Add("DiagDate");
            result.Columns.Add("Remark");
            int xiMeiCount = 0;
            int zyCount = 0;
            PatientZhenDuanMgrFgmVM ZhenDuanVM = new PatientZhenDuanMgrFgmVM();
            // The diagnosis list must be loaded before the loop reads ZhenDuanList.
            await ZhenDuanVM.Init(patientId, "", "", isRuYuan);
            for (int i = 0; i < ZhenDuanVM.ZhenDuanList.Count; i++)
            {
                PatientDiagnosisRec item = ZhenDuanVM.ZhenDuanList[i];
                bool isXMEOrZhenDuan = this.UseChinaTemplate && ("XMDiag".Equals(item.Type) || "Phenotype".Equals(item.Type));
                bool isAddNewRow = false;
                if (isXMEOrZhenDuan)
                {
                    // For example, with two XM items followed by three others: the XM items create
                    // rows 0 and 1. The others then fill rows 0 and 1 and create row 2.
                    isAddNewRow = (result.Rows.Count == xiMeiCount);
                }
                else
                {
                    isAddNewRow = (result.Rows.Count == zyCount);
                }
                int thisCount = (isXMEOrZhenDuan ? xiMeiCount : zyCount);
                DataRow newRow = (isAddNewRow ? result.NewRow() : result.Rows[thisCount]);
                if (isAddNewRow)
                {
                    result.Rows.Add(newRow);
                    // SortNum is set to the new row's zero-based index.
                    newRow["SortNum"] = (result.Rows.Count - 1);
                    newRow["DiagCategory"] = "0";
                }
                // The discharge status maps to a result code. A missing status or an unmapped
                // status gives an empty string.
                string resultValue = (!string.IsNullOrEmpty(item.ChuYuanStatus) && ZhenDuanResultMap.ContainsKey(item.ChuYuanStatus)) ? ZhenDuanResultMap[item.ChuYuanStatus] : "";
                if (isXMEOrZhenDuan)
                {
                    newRow["XMCode"] = item.Code;
                    newRow["XMZhuenDuan"] = item.RuYuanStatus;
                    newRow["XMZhuenDuanName"] = $"[{ZhenDuanVM.ZhuenDuanTypeMap[item.Type]}]{item.Name}";
                    newRow["XMZhenDuanResult"] = resultValue;
                    // The result name is looked up only when a result code exists.
                    if (!string.IsNullOrEmpty(resultValue))
                    {
                        newRow["XMZhenDuanResultName"] = ZhenDuanResultNameMap[resultValue];
                    }
                    xiMeiCount++;
                }
                else
                {
                    newRow["Code"] = item.Code;
                    newRow["RuYuanStatus"] = item.RuYuanStatus;
                    newRow["ZhuenDuanName"] = $"[{ZhenDuanVM.ZhuenDuanTypeMap[item.Type]}]{item.Name}";
                    newRow["Name"] = item.Name;
                    if (zyCount == 0)
                    {
                        newRow["ZhenDuanDirection"] = "";
                    }
                    else if (zyCount == 1)
                    {
                        newRow["ZhenDuanDirection"] = "";
                    }
                    newRow["ZhenDuanResult"] = resultValue;
                    if (!string.IsNullOrEmpty(resultValue))
                    {
                        newRow["ZhenDuanResultName"] = ZhenDuanResultNameMap[resultValue];
                    }
                    zyCount++;
                }
                // The admission-condition name comes from this.ZhenDuanVM's map and is written
                // only when the status key is present there.
                if (!string.IsNullOrEmpty(item.RuYuanStatus) && this.ZhenDuanVM?.RuYuanBingQingMap.ContainsKey(item.RuYuanStatus) == true)
                {
                    newRow["ZYName"] = this.ZhenDuanVM.RuYuanBingQingMap[item.RuYuanStatus];
                }
                // A row can be shared by both groups. The item written to it last supplies its
                // DiagDate and Remark.
                newRow["DiagDate"] = item.DiagDate;
                newRow["Remark"] = item.Remark;
            }
            return result;
        }
    }
}
