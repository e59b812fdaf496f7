/*
 * Edits and saves a patient's medical-insurance case before the cost details are uploaded. It
 * stops with a warning if there is no patient or if Type is not "2". Otherwise it fetches the
 * case, opens it in an edit dialog, and saves the edited fields only when the dialog returns true.
 * Any failure is shown as a warning.
 */
using System;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 费用明细上传
    /// </summary>
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// Being async void, callers cannot await this method, so errors reach the user only
        /// through the catch block.
        /// </summary>
        public async void Upload()
        {
            if (Patient == null)
            {
                ShowErrorMsg("病人已出院,不能上传明细!", RenneZa.Common.Constant.IconType.Warning);
                return;
            }
            // Any Type other than "2", including null, stops here.
            if (!"2".Equals(Type)) {
                ShowErrorMsg("电子病历已经提交 ,不能重新费用明细!",RenneZa.Common.Constant.IconType.Warning);
                return;
            }
            try
            {
                var patient = await ZyRegisterInfoApi.GetPatientYbCaseInfo(RenneZa.His.Common.His.his.HospitalCode, Patient.PatientCode);
                //维护患者病案
                var  fgm = new EditUploadCaseFgm();
                fgm.Model.Patient = patient;
                fgm.Model.PatientCode = Patient.PatientCode;
                // If ChuYuanDate is null, this cast fails, and the catch reports it as an upload
                // failure.
                fgm.Model.ChuYuanDate =(DateTime) patient.ChuYuanDate;
                await fgm.Model.Init();
                var result = new FragmentDialogWindow(fgm).ShowDialog();
                if (result == true)
                {
                    // Fields are read dynamically. Appending "" turns null into "", so TryParse
                    // fails and the target field keeps its default; for example, HuliLv1 "2" gives
                    // 2.
                    dynamic caseDto = fgm.Model.Patient;
                    var dbcase = new PatientCaseInfo();
                    // A missing or non-numeric Id throws here, and nothing is saved.
                    dbcase.PatientId = long.Parse(caseDto.Id + "");
                    dbcase.HiPaymtd = caseDto.HiPaymtd;
                    dbcase.IptMedType = caseDto.IptMedType;
                    dbcase.NwbAdmType = caseDto.NwbAdmType;
                    dbcase.BldCat = caseDto.BldCat;
                    if (long.TryParse(caseDto.BldAmt + "", out long v0)) dbcase.BldAmt = v0;
                    dbcase.BldUnt = caseDto.BldUnt;
                    dbcase.AcpOptinsCode = caseDto.AcpOptinsCode;
                    dbcase.VentUsedDura = caseDto.VentUsedDura;
                    if (int.TryParse(caseDto.HuliLv0+"", out int v1)) dbcase.HuliLv0 = v1;
                    if (int.TryParse(caseDto.HuliLv1 + "", out int v2)) dbcase.HuliLv1 = v2;
                    if (int.TryParse(caseDto.HuliLv2 + "", out int v3)) dbcase.HuliLv2 = v3;
                    if (int.TryParse(caseDto.HuliLv3 + "", out int v4)) dbcase.HuliLv3 = v4;
                    dbcase.YbCostDetailNo = caseDto.YbCostDetailNo;
                    dbcase.SpPsnType = caseDto.SpPsnType;
                    await PatientCaseInfoAutoApi.Update(dbcase);
                    // Reloads the current page so the list shows the saved case.
                    LoadData(PageIndex);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("上传明细失败：" + ex.Message, RenneZa.Common.Constant.IconType.Warning);
            }
        }
    }
}
