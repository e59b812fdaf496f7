using System.Dynamic;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// The cost upload dialog's rows (UploadCostToYiBaoFgmVM and its grid read them by these names), built from the
    /// patients the cost manager hands on: picked ("IsTrue", as they were ticked there), not uploaded yet, the name, the
    /// register id the dialog reads the costs by, and "id", the patient's cost type, which the dialog gives
    /// YBService.New as the insurer. An ExpandoObject, so the grid sees the results the upload writes back.
    /// </summary>
    internal static class UploadCostToYiBaoRows
    {
        internal static object Row(YBZhuYuanPatient patient)
        {
            int.TryParse(patient.PatientCostType, out var costType);
            dynamic row = new ExpandoObject();
            row.IsTrue = true;
            row.upload_yp_result = "未上传";
            row.patient_name = patient.PatientName;
            row.zhuyuan_number = patient.ZhuYuanNo;
            row.id = costType;
            row.upload_count = "";
            row.upload_detail = "";
            row.upload_msg = "";
            return row;
        }
    }
}
