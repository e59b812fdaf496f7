/*
 * Uploads one patient's cost details to the medical insurance service, then writes the upload
 * result back to a hospital record. A context flags the patient as outpatient or not. An uploader
 * chosen by the patient's YbType builds the detail, which a YBService then submits. A gzdd value
 * of "1" updates the inpatient registration, "3" updates the outpatient settlement, and any other
 * value updates neither. If DIP is enabled, a DIP upload follows.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>,IYbProcessMessage
    {
        
        private async Task execute(dynamic patient)
        {
            var his = (int)patient.YbType;
            var context = YBPanelVM.NewContext(null);
            context[YBContext.IsOutPatient] = IsMzPatientType(patient.PatientType) ? "1" : "0";
            // Reads the flag back from the context, so it matches the IsMzPatientType result
            // stored just above.
            var isOutPatient = "1".Equals(context[YBContext.IsOutPatient]?.ToString());
            YBUploadCostDetail yBUploadCostDetail = await GetUploadInstance(his).Upload(context,patient);
            var YbService = YBService.New((int)patient.YbType, context, true);
            // int.Parse throws if PatientType is not numeric text.
            YbService.SetPatient(int.Parse(patient.PatientType), patient);
            YbService.Interface.UploadCaseCostDetail(yBUploadCostDetail);
            // string.Equals(object) is false for a non-string gzdd, such as the number 1.
            if ("1".Equals(patient.gzdd))
            {
                // 上传成功后改zyregisterinfo，加上uploadid\uploaddate\uploaduserid\uploadstatus
                var zy = new ZyRegisterInfo
                {
                    HospitalCode = patient.HospitalCode,
                    RegisterId = patient.RegisterId,
                    UploadId = yBUploadCostDetail.UploadId,
                    UploadDate = yBUploadCostDetail.UploadTime,
                    UploadUserId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId.ToString(),
                    UploadStatus = yBUploadCostDetail.CaseInfo.Status
                };
                await ZyRegisterInfoAutoApi.Update(zy);
            }
            else if("3".Equals(patient.gzdd))
            {
                MzSettlement mzSettlement = new MzSettlement();
                mzSettlement.HospitalCode = patient.HospitalCode;
                mzSettlement.Id = patient.RegisterId;
                mzSettlement.UploadId = yBUploadCostDetail.UploadId;
                mzSettlement.UploadDate = yBUploadCostDetail.UploadTime;
                mzSettlement.UploadUserId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId.ToString();
                // Outpatients always get "1" here; other patients take the case status.
                mzSettlement.UploadSign = isOutPatient ? "1" : yBUploadCostDetail.CaseInfo.Status;
                await MzSettlementApi.YbUploadUpdate(mzSettlement);
            }
            if (YxDipApi.IsEnable)
            {//DIP上传
                try
                {
                    // The patient is stored before the command runs.
                    YxDipPatient = patient;
                    Loading?.Show("银信DIP数据上传中...");
                    // The catch only sees exceptions thrown synchronously by Execute.
                    YxDipApi.UploadComannd?.Execute("自动上传");
                }
                catch(Exception ex)
                {
                    WdWinUtils.Alert("银信DIP数据上传出错"+ex.Message,"错误");
                }
            }
        }
    }
}
