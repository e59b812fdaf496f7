/*
 * Uploads a patient's medical charge details to the insurer and chooses how a batch cost detail is
 * built from the patient type. GetBatchCostDetail branches on one looked-up type value, while
 * UploadMedicalChargeDetails sends details through Uploader and shows any failure in an alert.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2;
using RenneZa.Controls;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
        private async Task<YBUploadCostDetail> GetBatchCostDetail(dynamic patient)
        {
            YBUploadCostDetail ret = null;

            // Patients whose type equals lookup entry 804 go to GetUploadCostDetail; every other
            // type, null included, goes to BuildMzInfo.
            if (StringTable.StringLookup.Lookup(804).Equals(patient.PatientType))
            {
                ret = await this.GetUploadCostDetail(patient);
            }
            else
            {
                ret = await this.BuildMzInfo(patient);
            }

            return ret;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, so failures reach the user only
        /// through the alert in the catch block.
        /// </summary>
        public async void UploadMedicalChargeDetails(YBContext context, dynamic patient, bool isPreview = false)
        {
            YBUploadCostDetail ret;

            try
            {
                // The upload runs only when this flag is true; otherwise the method returns
                // without doing anything.
                if (context.patientKind.Value)
                {
                    // Only the date part of the registration time is sent, and JsOrder is cast to
                    // int.
                    dynamic task = Uploader.UploadOutpatientExpensesDetailsAsync(
                        patient.Id,
                        patient.RegistDate.Date,
                        (int)patient.JsOrder.Value,
                        isPreview,
                        YBCostDetailFilters.FilterCostImpItemList);

                    ret = await task ?? null;
                }
            }
            catch (Exception ex)
            {
                RenneZa.His.Common.WdWinUtils.Alert("上传医保患者费用明细发生异常:" + ex.Message, "");
            }
        }
    }
}
