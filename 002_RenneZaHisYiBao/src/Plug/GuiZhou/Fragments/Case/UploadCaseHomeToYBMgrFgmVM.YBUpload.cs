/*
 * Lets the user review a selected, settled inpatient's insurance case record in an edit dialog and
 * save it. YBUpload fetches the record by hospital code and inpatient code and hands it to an
 * EditUploadCaseFgm. After the user confirms, it maps the dialog's edited fields onto a
 * PatientCaseInfo, updates it and reloads the current list page. Any exception is shown as a
 * warning.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// 【上传】患者病历之首页列表
    /// </summary>
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
		public async Task YBUpload(object param)
		{
			if(Patient == null)
			{
				ShowErrorMsg("请先选择病人!", IconType.Warning);
				return;
			}

            // Case-sensitive match that ignores surrounding whitespace; any other value of
            // Type stops the upload.
            if(!"已结算".Equals(Type?.Trim()))
            {
                ShowErrorMsg("住院号为空该病人已结算才能上传!", IconType.Warning);
				return;
			}

			try
			{
				var model = await ZyRegisterInfoApi.GetPatientYbCaseInfo(RenneZa.His.Common.His.his.HospitalCode, Patient.zycode);
				// The card number is copied into ybType, which the save step later writes to
				// SpPsnType.
				model.ybType = model.cardNo;
				EditUploadCaseFgm fgm = new EditUploadCaseFgm();
				fgm.Model.Patient = model;
				fgm.Model.ChuYuanDate = (DateTime)model.endDate;
				fgm.Model.PatientCode = Patient.zycode;
				await fgm.Model.Init();
				FragmentDialogWindow window = new FragmentDialogWindow(fgm, null);
				if (window.ShowDialog() == true)
				{
					dynamic param1 = fgm.Model.Patient;
					// Numeric fields are parsed from text: value + "" turns null into an empty
					// string, so a null or a non-integer such as 12.5 becomes null instead of
					// throwing.
					PatientCaseInfo patientCaseInfo = new PatientCaseInfo
					{
						PatientId = param1.patientId,
						HiPaymtd = param1.ipModeCode,
						IptMedType = param1.cardType,
						NwbAdmType = param1.admitCondition,
						BldCat = param1.inMainDiseaseCode,
						BldAmt = long.TryParse(param1.totOverPay + "", out long param6) ? param6 : null,
						BldUnt = param1.othOverPay,
						AcpOptinsCode = param1.inMainOperateCode, 
						VentUsedDura = param1.imgSubCount,
						HuliLv0 = int.TryParse(param1.imgOpinCount + "",out int param2)? param2 : null,
						HuliLv1 = int.TryParse(param1.imgPlanCount + "",out int param3)? param3 : null,
						HuliLv2 = int.TryParse(param1.imgExamCount + "",out int param4)? param4 : null,
						HuliLv3 = int.TryParse(param1.imgCuringCount + "",out int param5)? param5 : null,
						SpPsnType = param1.ybType,
						YbCostDetailNo = param1.gzh
					};
					await PatientCaseInfoAutoApi.Update(patientCaseInfo);
					// The list reloads only after a confirmed save; cancelling the dialog leaves
					// it untouched.
					LoadData(PageIndex);
				}
				fgm = null;
			}
			catch (Exception e)
			{
				ShowErrorMsg($"医保上传失败：{e.Message}", IconType.Warning);
			}
		}
    }
}
