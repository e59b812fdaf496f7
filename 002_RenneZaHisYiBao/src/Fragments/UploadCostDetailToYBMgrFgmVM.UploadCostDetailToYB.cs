/*
 * Uploads the current patient's cost details through a YB service, records the case's status
 * change, then saves the upload status to the patient's register or settlement record before
 * reloading the current page. The YB context is built without arguments, and each step awaits the
 * one before it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;

namespace  RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM: ListViewModel<object>,IYbProcessMessage
    {
        public async Task UploadCostDetailToYB(YBUploadCostDetail uploadDetail, string status)
        {
            LoadingEx?.Show("正在上传医保结算信息...");
            YBContext context = YBPanelVM.NewContext(null);
            var ybService = YBService.New((int)Patient.PsnKind, context, true);
            // int.Parse throws if VisitId is not numeric, which stops the method before any status
            // changes.
            ybService.UploadCostDetail(int.Parse(Patient.VisitId), Patient);
            // The old status comes from uploadDetail.CaseInfo, so CaseInfo must not be null.
            ybService.Interface.UpdateCaseCostDetailStatus(new YBUploadCostDetailStatus()
            {
                CostDetail = uploadDetail,
                OldStatus = uploadDetail.CaseInfo.Status,
                NewStatus = status,
            });
            // Patient types other than "Zy" and "Mz" skip the record update but the page still
            // reloads.
            if ("Zy".Equals(Patient.PatientType))
            {
                ZyRegisterInfo o = new ZyRegisterInfo()
                {
                    HospitalCode = Patient.HospitalCode,
                    RegisterId = Patient.Id,
                    UploadDate = DateTime.Now,
                    UploadUserId = Common.His.his.UserId.ToString(),
                    UploadStatus = status,
                };
                await RenneZa.Api.V2.His.Api.Auto.ZyRegisterInfoAutoApi.Update(o);
            }
            else if ("Mz".Equals(Patient.PatientType))
            {
                LoadingEx?.Show("正在同步收费结算信息...");
                MzSettlement o = new MzSettlement()
                {
                    HospitalCode = Patient.HospitalCode,
                    Id = Patient.Id,
                    UploadDate = DateTime.Now,
                    UploadUserId = Common.His.his.UserId.ToString(),
                    UploadSign = status,
                };
                await RenneZa.Api.V2.His.Api.MzSettlementApi.YbUploadUpdate(o);
            }
            LoadingEx?.Show("医保结算上传完成!");
            // Reloading the current page lets the list show the new status.
            LoadData(PageIndex);
        }
    }
}
