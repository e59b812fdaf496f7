/*
 * Records in the context whether the patient is an outpatient, then builds the cost upload detail
 * with one of four builders, chosen by that flag and by whether the patient is local.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 广州统筹医药费用上传
    /// </summary>
    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface
    {
        public async Task<YBUploadCostDetail> UploadYbCostDetail(YBContext context, dynamic patient)
        {
            YBUploadCostDetail detail = null;

            // The flag is stored as a yes/no string in the context.
            context[YBContext.YB_Key_Patient_IsOut] = UploadCostDetailToYBMgrFgmVM.IsOutPatient(patient.patientkind) ? Constant.NUMBER_STR_YES : Constant.NUMBER_STR_NO;

            bool isOut = Constant.NUMBER_STR_YES.Equals(context[YBContext.YB_Key_Patient_IsOut]?.ToString());

            if (Constant.NUMBER_STR_YES.Equals(patient.islocal))
            {
                detail = isOut ? await BuildMzInfo(patient) : await BuildInfo(patient);
            }
            else
            {
                // Patients whose islocal is not the yes constant use the Yd builders.
                detail = isOut ? await BuildMzInfoYd(patient) : await BuildInfoYd(patient);
            }

            return detail;
        }
    }
}
