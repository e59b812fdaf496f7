/*
 * Uploads one patient's case cost data to the insurance service and records the upload on that
 * patient's record. A YBUploadCostDetail is built according to CaseType ("-1" or "2") and whether
 * IsYd marks the patient's OupatientType. It is then passed with the from/to statuses to the
 * GzOrgYbPlug or GzWelriRenYbPlug interface, chosen by IsGzOrgYb. Upload id, time, user and status
 * are written back through ZyRegisterInfoAutoApi or MzSettlementApi, and the list is reloaded.
 */
using System;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
	public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
	{
		/// <summary>
		/// Being async void, callers cannot await it, so every failure is handled in the catch
		/// below.
		/// </summary>
		private async void UploadHospital(dynamic patient,string from,string to,string uploadStatus)
		{
			try
			{
				LoadingEx?.Show("数据上传中...");
				bool isInHos = IsYd((string)patient.OupatientType);
				var context = YBPanelVM.NewContext(null);
				// Hosid on the service context is "-1" when IsYd is true, otherwise "0".
				context["Hosid"] = (isInHos ? "-1" : "0");
				YBUploadCostDetail data = null;
				// Any CaseType other than "-1" or "2" leaves data null, and neither write-back
				// branch below runs.
				if ("-1".Equals(patient.CaseType))
				{
					data = isInHos ? (IsGzOrgYb ? await BuildZyNonlocalInfo(patient) : await BuildInfo3Yd(patient)) : await BuildInfo3(patient);
				}
				else if ("2".Equals(patient.CaseType))
				{
					data = isInHos ? (IsGzOrgYb ? await BuildMzNonlocalInfo(patient) : await BuildMzNonlocalInfo(patient)) : await BuildMzInfo3(patient);
				}
				LoadingEx?.Show("病历基础数据上传中...");
				if (IsGzOrgYb)
				{
					((GzOrgYbPlug)(object)YBService.New(GzOrgYbPlug.ID, context, true).Interface).UpdateCaseCostDetailStatus(new YBUploadCostDetailStatus
					{
						CostDetail = data,
						OldStatus = from,
						NewStatus = to
					});
				}
				else
				{
					((GzWelriRenYbPlug)(object)YBService.New(GzWelriRenYbPlug.ID, context, true).Interface).UpdateCaseCostDetailStatus(new YBUploadCostDetailStatus
					{
						CostDetail = data,
						OldStatus = from,
						NewStatus = to
					});
				}
				if ("-1".Equals(patient.CaseType))
				{
					// UploadTime and UploadId are read from data after the status update call.
					ZyRegisterInfo log = new ZyRegisterInfo();
					log.HospitalCode = patient.HospitalCode;
					log.RegisterId = patient.RegisterId;
					log.UploadDate = data.UploadTime;
					log.UploadUserId = Common.His.his.UserId.ToString();
					log.UploadId = data.UploadId;
					log.UploadStatus = uploadStatus;
					await ZyRegisterInfoAutoApi.Update(log);
				}
				else if ("2".Equals(patient.CaseType))
				{
					LoadingEx?.Show("病历详情上传中...");
					MzSettlement row = new MzSettlement();
					row.HospitalCode = patient.HospitalCode;
					row.Id = data.CaseInfo.Id;
					row.UploadDate = data.UploadTime;
					row.UploadUserId = Common.His.his.UserId.ToString();
					row.UploadId = data.UploadId;
					row.UploadSign = uploadStatus;
					await MzSettlementApi.YbUploadUpdate(row);
				}
				LoadingEx?.Show("数据上传完毕");
				// The list reloads only when every step succeeds.
				LoadData(0);
			}
			catch (Exception ex)
			{
				// The alert shows both the message and the stack trace, and the finally block
				// still hides the loading indicator.
				WdWinUtils.Alert("病历首页上传错误->" + ex.Message + ". STACK:" + ex.StackTrace, "门诊病历上传");
			}
			finally
			{
				LoadingEx?.Hide();
			}
		}
	}
}
