using System.Data;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// The table rows and sort key of the cost print (HuaXinYbCostUpload.Upload), written from their callers; the rows are
    /// filled as the Guizhou builder's print fills them.
    /// </summary>
    public partial class HuaXinYbCostUpload
    {
        private sealed partial class CostRowBuilder
        {
            public DataTable mzDiagnosis;
            public DataTable surgeries;
            public int SurgeryIndex;

            /// <summary>
            /// One row of the outpatient special-disease table: the disease in the first column, the source "2"
            /// in the third, the code and status blank (as the Guizhou builder's print fills it).
            /// </summary>
            internal void AddOutpatientDiagnosisRow(object obj)
            {
                DataRow row = mzDiagnosis.NewRow();
                row[0] = obj;
                row[1] = "";
                row[2] = "2";
                row[3] = "";
                mzDiagnosis.Rows.Add(row);
            }

            /// <summary>
            /// One row of the surgery table, in its column order: name, code, type, level, surgeon, assistant,
            /// anaesthesia, anaesthetist; the last two columns carry the row's start/end tags (the first
            /// surgery the base names, later ones suffixed with their index), as the Guizhou builder's print.
            /// </summary>
            internal void AddSurgeryRow(YBSurgery s)
            {
                DataRow row = surgeries.NewRow();
                row[0] = s.Name;
                row[1] = s.Code;
                row[2] = s.Type;
                row[3] = s.OprtOprnLvCode;
                row[4] = s.DoctorName;
                row[5] = s.Assistant1;
                row[6] = s.AnesthesiaType;
                row[7] = s.AnesthesiaDoctorName;
                row[11] = SurgeryIndex == 0 ? "surgery_start" : "surgery_" + SurgeryIndex;
                row[12] = SurgeryIndex == 0 ? "surgery_end" : "surgery_end_" + SurgeryIndex;
                SurgeryIndex++;
                surgeries.Rows.Add(row);
            }
        }

        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();

            /// <summary>The sort key of the print's diagnoses: their type.</summary>
            internal string GetDiagnosisType(YBDiagnosis d)
            {
                return d.Type;
            }
        }
    }
}
