/*
 * Sends the current patient's hospital code, id and operation type to a remote status update,
 * stores the returned status on the patient, and reports success or failure in a message.
 */
using System;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Controls;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Being async void, this method must catch its own exceptions, so the null-patient check
        /// and any API failure both end in the error message.
        /// </summary>
        private async void btnCX_Click()
        {
            try
            {
                if (Patient == null)
                    throw new Exception("患者信息为空，请重试！");

                var paras = new Dictionary<string, object>
                {
                    {"hospitalCode", Common.His.his.HospitalCode },
                    {"patientId", Patient.PatientId},
                    {"operationType", Patient.OperationType}
                };

                var n = await RaldaVioYbApi.UpdatePatientXiaoShouStatus(paras);
                // The status is only replaced after the call succeeds, so on failure the old value
                // stays.
                Patient.XiaoShouStatus = n;
                this.ShowInfoMsg("患者失效解除成功!");

            }
            catch (Exception ex)
            {
                ShowErrorMsg("患者失效解除失败！原因："+ex.Message, IconType.Error);
            }
        }
    }
}
