/*
 * Builds cost details through one of two builders chosen by the patient's MzFlag, and uploads cost
 * details for a patient through HuaXinYBApi. It then records the outcome as a status record,
 * passed to SaveCostUploadResult, whose UPLOAD_FLAG is "1" or "-1".
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.BribeFen;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        private async Task<YBUploadCostDetail> GetUploadCostDetail(dynamic patient)
        {
            YBUploadCostDetail cost = null;
            // Only the exact string "1" selects BuildMzInfo; any other value, null included, goes
            // to BuildInfo.
            if ("1".Equals(patient.MzFlag))
            {
                cost = await this.BuildMzInfo(patient);
            }
            else
            {
                cost = await this.BuildInfo(patient);
            }
            return cost;
        }

        private async void SaveSelfDetailSync(YBContext context, dynamic patient, bool isPreview)
        {
            // Without a truthy Tag, nothing is uploaded and no result is saved.
            if (!patient.Tag)
            {
                return;
            }
            YBUploadCostDetail cost;
            dynamic result;
            try
            {
                result = await HuaXinYBApi.上传费用明细(context, patient);
            }
            catch (Exception)
            {
                // An exception counts as a failed upload, so it is recorded with flag "-1" rather
                // than thrown.
                result = false;
            }
            if (result)
            {
                cost = new YBUploadCostDetail()
                {
                    UPLOAD_FLAG = "1"//0正在上传，1已上传成功，-1上传失败
                };
            }
            else
            {
                cost = new YBUploadCostDetail()
                {
                    UPLOAD_FLAG = "-1"//0正在上传，1已上传成功，-1上传失败
                };
            }

            // Only UPLOAD_FLAG is filled in on the saved record; isPreview is passed through
            // unchanged.
            this.SaveCostUploadResult(context, patient, cost, isPreview);
        }
    }
}
