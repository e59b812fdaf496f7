/*
 * Uploads a patient's case home page to medical insurance, then records the upload locally. The
 * context flag 险种类别 and the patient type pick one case-home upload method. Its YBUploadCostDetail
 * result goes to the active plug's cost upload. Its UploadTime and UploadId are then written back
 * to the register or settlement record.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    #region 病案首页上传

    /// <summary>
    /// UploadCaseHomeToYBMgrFgmVM
    /// </summary>
    public partial class UploadCaseHomeToYBMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {

        /// <summary>
        /// 上传病案首页
        /// </summary>
        public async Task UploadCaseHome(dynamic patient)
        {
            var ctx = YBPanelVM.NewContext();
            ctx["险种类别"] = IsRecordPatient(patient.PersonId) ? "是" : "否";


            // Reads the flag back from the context instead of calling IsRecordPatient again; any
            // value other than "是", including null, counts as false.
            bool isRecordPatient = "是".Equals(ctx["险种类别"]?.ToString());
            YBUploadCostDetail rec = null;
            // PatientType "是" leads to the ZyRegisterInfo write-back and "门特人员" to the
            // MzSettlement one; any other value runs no case-home upload, leaves rec null and
            // skips both write-backs.
            if ("是".Equals(patient.PatientType))
            {
                if (isRecordPatient)
                {
                    if (IsGzOrgYb)
                    {
                        rec = await UploadCaseHomeFollowGzOrg(patient);
                    }
                    else
                    {
                        rec = await UploadCaseHomeFollowWelriRen(patient);
                    }
                }
                else
                {
                    rec = await UploadCaseHomeInfo(patient);
                }
            }
            else if ("门特人员".Equals(patient.PatientType))
            {
                if (isRecordPatient)
                {
                    if (IsGzOrgYb)
                    {
                        rec = await UploadMzCaseHomeFollow(patient);
                    }
                    else
                    {
                        rec = await UploadMzCaseHomeFollow(patient);
                    }
                }
                else
                {
                    rec = await UploadMzCaseHome(patient);
                }
            }
            // Builds a new YBService on the plug chosen by IsGzOrgYb; only the GzOrgYbPlug path
            // sets 医疗操作 to "是" in the shared context before the service is created.
            if (IsGzOrgYb)
            {
                ctx["医疗操作"] = "是";
                YBService service = YBService.New(GzOrgYbPlug.ID, ctx, true);
                // int.Parse throws FormatException when PersonId is not a decimal integer, so
                // neither the cost upload nor the write-back runs.
                service.GetValue(int.Parse(patient.PersonId), patient);
                ((GzOrgYbPlug)service.Interface).UploadCaseCostDetail(rec);
            }
            else
            {
                YBService service = YBService.New(GzWelriRenYbPlug.ID, ctx, true);
                service.GetValue(int.Parse(patient.PersonId), patient);
                ((GzWelriRenYbPlug)service.Interface).UploadCaseCost3(rec);

            }

            // The write-back copies rec.UploadTime and rec.UploadId, so it has to follow the
            // case-home upload that set rec; the uploading user is the current His user.
            if ("是".Equals(patient.PatientType))
            {
                ZyRegisterInfo rec2 = new ZyRegisterInfo();
                rec2.HospitalCode = patient.HospitalCode;
                rec2.RegisterId = patient.Id;
                rec2
                    .UploadDate = rec.UploadTime;
                rec2
                    .UploadUserId = RenneZa.His.Common.His.his.UserId.ToString();
                rec2
                    .UploadId = rec.UploadId;
                rec2
                    .UploadStatus = "是";

                await RenneZa.Api.V2.His.Api.Auto.ZyRegisterInfoAutoApi.Update(rec2);
            }
            else if ("门特人员".Equals(patient.PatientType))
            {
                MzSettlement rec2 = new MzSettlement();
                rec2.HospitalCode = patient.HospitalCode;
                // The settlement to mark comes from rec.CaseInfo.SettlementId, not from a field on
                // the patient.
                rec2.Id = rec.CaseInfo.SettlementId;
                rec2
                    .UploadDate = rec.UploadTime;
                rec2
                    .UploadUserId = RenneZa.His.Common.His.his.UserId.ToString();
                rec2
                    .UploadId = rec.UploadId;
                rec2
                    .UploadSign = "是";

                await RenneZa.Api.V2.His.Api.MzSettlementApi.YbUploadUpdate(rec2);

            }
        }

    }
    #endregion
}
