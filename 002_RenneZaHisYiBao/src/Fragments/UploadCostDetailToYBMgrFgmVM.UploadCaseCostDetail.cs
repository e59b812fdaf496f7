/*
 * Uploads the selected patient's case cost detail through the YB upload instance, queries the
 * upload result, and writes the returned setl_id back to the inpatient register or outpatient
 * settlement record before reloading the current page. LoadingEx shows progress and is hidden in
 * the finally block, and any exception becomes an alert.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Fragments
{
	public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
	{
		private async Task UploadCaseCostDetail()
		{
			// With no patient, or a type for which YBCommUtil.IsZiFei is true, this returns before
			// the try, so no loading indicator is shown.
			if (Patient == null || YBCommUtil.IsZiFei((int)Patient.MedicareType))
			{
				ShowErrorMsg("请选择需要上传费用明细的患者！", RenneZa.Common.Constant.IconType.错误);
				return;
			}
			try
			{
				LoadingEx?.Show("正在上传费用明细...");
				YBUploadCostDetail costDetail = await GetUploadInstance((int)Patient.MedicareType).PrintPreCaseCostDetail(YBPanelVM.NewContext(null), Patient);
				LoadingEx?.Show("获取上传结果...");
				// The query needs the costDetail from the awaited upload, so it runs only after
				// the upload completes.
				YBUploadCostDetailQueryResult queryResult = YBService.New((int)Patient.MedicareType, YBPanelVM.NewContext(null), true).Interface.QueryUpdateCaseCostDetail(costDetail);
				if (queryResult?.Result == null)
				{
					WdWinUtils.Alert("返回结果为空，无法获取返回结果...", "错误");
					return;
				}
				string text = ((JToken)queryResult.setlinfo).Value<string>("setl_id");
				if (string.IsNullOrEmpty(text))
				{
					ShowErrorMsg("费用明细生成失败，未返回结果数据", RenneZa.Common.Constant.IconType.错误);
					return;
				}
				// When setl_id equals the patient's current UploadStatus as text, nothing is
				// written back and the list is not reloaded.
				if (Equals(text, Patient.UploadStatus + ""))
				{
					ShowSuccessMsg("费用明细生成成功，结果为：");
					return;
				}
				// Only "ZY" and "MZ" are written back; any other patient type goes straight to the
				// reload.
				if ("ZY".Equals(Patient.PatientType))
				{
					ZyRegisterInfo registerInfo = new ZyRegisterInfo();
					registerInfo.HospitalCode = Patient.HospitalCode;
					registerInfo.RegisterId = Patient.Id;
					registerInfo.UploadDate = DateTime.Now;
					registerInfo.UploadUserId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId.ToString();
					registerInfo.UploadStatus = text;
					await ZyRegisterInfoAutoApi.Update(registerInfo);
				}
				else if ("MZ".Equals(Patient.PatientType))
				{
					LoadingEx?.Show("正在回写门诊结算表...");
					MzSettlement settlement = new MzSettlement();
					settlement.HospitalCode = Patient.HospitalCode;
					settlement.Id = Patient.Id;
					settlement.UploadDate = DateTime.Now;
					settlement.UploadUserId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId.ToString();
					settlement.UploadSign = text;
					await MzSettlementApi.YbUploadUpdate(settlement);
				}
				LoadingEx?.Show("正在刷新界面...");
				LoadData(PageIndex);
			}
			catch (Exception ex)
			{
				WdWinUtils.Alert("上传费用明细异常。\n" + ex.Message, "错误");
			}
			finally
			{
				// This also runs on the early returns inside the try.
				LoadingEx?.Hide();
			}
		}
	}
};
