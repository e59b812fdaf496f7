using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using System.Data;
using RenneZa.Common.Command;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.Lis.Api;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface.ZhuanZhen;
using RenneZa.ThirdParty.Interface.ZhuanZhen.Model;
using RenneZa.His.YiJi;
using RenneZa.Common.Extension;
using RenneZa.Lis.Agreement;
using RenneZa.Emr.Main;
using System.Windows.Controls;
using RenneZa.His.ZhuYuan.Fragments.Fare;
using RenneZa.His.ZhuYuan;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;

public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
{
	/// <summary>
	/// Doubles single quotes so the value can sit inside an N'...' literal in the procedure text.
	/// Null stays null, and concatenation turns it into an empty value.
	/// </summary>
	private static string EscapeSqlLiteral(string value)
	{
		return value?.Replace("'", "''");
	}

	/// <summary>
	/// Runs only when the refresh command exists and accepts the parameter. loadFare goes through
	/// as the command parameter: "1" by default, while the editor callbacks below pass "0".
	/// </summary>
	private void ReloadPatientYzInfo(bool needReload = true, string loadFare = "1")
	{
		if (needReload && CommandRefreshYz != null && CommandRefreshYz.CanExecute(loadFare))
		{
			CommandRefreshYz.Execute(loadFare);
		}
	}

	private void ApplyYiJi(object obj)
	{
	}

	private void PatientFare(object obj)
	{
		try
		{
			if (obj == null)
			{
				return;
			}
			// A non-numeric value throws here and is swallowed by the catch below, so the menu
			// item does nothing.
			int menuCode = int.Parse(obj.ToString());
			switch (menuCode)
			{
			// Only codes 3 and 6 skip the patient check; every other code needs IsOutHospital to
			// pass.
			default:
				if (!IsOutHospital())
				{
					return;
				}
				break;
			case 3:
			case 6:
				break;
			}
			if (menuCode == 1)
			{
				YiZhuAddFareFragment yiZhuAddFareFragment = new YiZhuAddFareFragment(PatientInfo, StationType);
				yiZhuAddFareFragment.Model.Title = "费用明细服务";
				// Charge entry and refund are pushed on the parent fragment's stack, while the
				// cost views below are pushed on this fragment and share its messager.
				Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(yiZhuAddFareFragment, false));
			}
			else if (menuCode == 2)
			{
				YiZhuFareBackFragment yiZhuFareBackFragment = new YiZhuFareBackFragment(PatientInfo);
				yiZhuFareBackFragment.Model.Title = "费用退款服务";
				Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(yiZhuFareBackFragment, false));
			}
			else if (menuCode == 3)
			{
				PatientCostQueryFgm costQueryFragment = new PatientCostQueryFgm();
				costQueryFragment.Model.ZhuYuanNo = PatientInfo.RegisterId;
				costQueryFragment.Model.Init();
				Fragment.FragmentStackPush(new FragmentHolder(costQueryFragment, true)
				{
					Messager = Fragment.Messager
				});
			}
			else if (menuCode == 4)
			{
				PatientFareFragment patientFareFragment = new PatientFareFragment(PatientInfo, StationType);
				Fragment.FragmentStackPush(new FragmentHolder(patientFareFragment, true)
				{
					Messager = Fragment.Messager
				});
			}
		}
		catch (System.Exception)
		{
		}
	}

	private void ToSuperHospital(object obj)
	{
		if (IsOutHospital())
		{
			new FragmentDialogWindow(new ZhuanZhenShenQingFgm(2, PatientInfo.RegisterId)).ShowDialog();
		}
	}

	private async void DeptConsult(object obj)
	{
		if (!IsOutHospital())
		{
			return;
		}
		// Any result from the consult fragment closes the dialog.
		FragmentWindow patientFheWindow = new FragmentWindow(new DepartConsultFragment(PatientInfo.RegisterId), Window.GetWindow(Fragment));
		((DepartConsultFragment)patientFheWindow.contentFragment).FragmentChildResult = delegate
		{
			patientFheWindow.Close();
			return 1;
		};
		patientFheWindow.ShowDialog();
	}

	private void BackDrug(object obj)
	{
		if (IsOutHospital())
		{
			ZyTuiYaoFragment child = new ZyTuiYaoFragment(PatientInfo.RegisterId);
			Fragment.FragmentStackPush(new FragmentHolder(child, true)
			{
				Messager = Fragment.Messager
			});
		}
	}

	/// <summary>
	/// Returns true when the action may go on. Each failed check shows its own alert, so a
	/// discharged patient in the drug-return view can get two alerts.
	/// </summary>
	private bool IsOutHospital()
	{
		bool result = true;
		if (PatientInfo == null)
		{
			WdWinUtils.Alert("请选择患者", "提示");
			result = false;
		}
		else
		{
			if (PatientInfo.IsOutHospital)
			{
				result = false;
				WdWinUtils.Alert("已出院患者,无法完成操作", "提示");
			}
			// The drug-return view is filter 4, or filter 5 when StationType is 2. It blocks the
			// action only when SYS_PA_100067 is exactly "0".
			if ((FilterIndex == 4 || (StationType == 2 && FilterIndex == 5)) && string.Equals("0", HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100067)))
			{
				result = false;
				WdWinUtils.Alert("已退药！！", "提示");
			}
		}
		return result;
	}

#if false // repeat: CheckSelectedYzStatus of another version; the copy built is StationMenuViewModel.MenuClickEventHandler.cs
	/// <summary>
	/// Every row goes through CheckState first, so one disallowed row throws before any prompt.
	/// Returns false only when combined orders are present and the user declines.
	/// </summary>
	private async Task<bool> CheckSelectedYzStatus(List<PatientYiZhuRec> selectedDatas, YiZhuOptType optType)
	{
		string opName = "";
		foreach (PatientYiZhuRec rowData in selectedDatas)
		{
			CheckState(optType, rowData);
		}
		List<string> delCompAryclInfoIds = new List<string>();
		foreach (PatientYiZhuRec selectedData in selectedDatas)
		{
			if (selectedData.YiZhuTypeCode == RenneZa.His.Models.Api.ApiEnum.YiZhuType.启阔系统医嘱 || RenneZa.His.Common.Util.ZhuYuanUtils.YiZhuIsCompary(selectedData))
			{
				if (optType == YiZhuOptType.DoctorAuth && selectedData.Status != 0)
				{
					delCompAryclInfoIds.Add(selectedData.CompAdvId);
				}
				else if (optType == YiZhuOptType.DoctorCancle && selectedData.Status != 0)
				{
					delCompAryclInfoIds.Add(selectedData.CompAdvId);
				}
				else if (optType == YiZhuOptType.DoctorSuspend && selectedData.Status != 0)
				{
					delCompAryclInfoIds.Add(selectedData.CompAdvId);
				}
				else if (optType == YiZhuOptType.DoctorAbolish && selectedData.Status >= 1)
				{
					delCompAryclInfoIds.Add(selectedData.CompAdvId);
				}
			}
		}
		// The prompt names the first selected row and its status even when the combined order is
		// another row.
		if (delCompAryclInfoIds.Count > 0 && WdMessageBox.Show(string.Format("【{0}】为组合医嘱,【{1}】操作需要全部操作,是否继续", selectedDatas[0].YzThing + "等", RenneZa.His.Common.Util.ZhuYuanUtils.YiZhuStateExtDatas[selectedDatas[0].Status.ToString()], opName), "操作提示", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes) != MessageBoxResult.Yes)
		{
			return false;
		}
		return true;
	}
#endif

	/// <summary>
	/// Returns true or throws with a message naming the order and its current status; it never
	/// returns false, so callers rely on the exception to stop.
	/// </summary>
	private bool CheckState(YiZhuOptType optType, PatientYiZhuRec rowData)
	{
		string allowedStatuses = "";
		string operationName = "";
		int status = rowData.Status;
		string yzThing = rowData.YzThing;
		switch (optType)
		{
		case YiZhuOptType.DoctorDelete:
			allowedStatuses = "0";
			operationName = "删除";
			break;
		case YiZhuOptType.DoctorAbolish:
			allowedStatuses = "0,1,2,3,9";
			operationName = "废除";
			break;
		case YiZhuOptType.NurseAbolish:
			allowedStatuses = "2,9";
			operationName = "废除";
			break;
		case YiZhuOptType.DoctorStop:
			allowedStatuses = "2";
			operationName = "停止";
			break;
		case YiZhuOptType.NurseStop:
			allowedStatuses = "5";
			operationName = "停止";
			break;
		case YiZhuOptType.DoctorSuspend:
			allowedStatuses = "2";
			operationName = "暂停";
			break;
		case YiZhuOptType.DoctorAuth:
			allowedStatuses = "0";
			operationName = "审核";
			break;
		case YiZhuOptType.DoctorCancle:
			allowedStatuses = "1";
			operationName = "撤消";
			break;
		case YiZhuOptType.NurseCancle:
		{
			allowedStatuses = "3";
			DateTime? nextPerformTime = rowData.NextPerformTime;
			// Nurse cancel always allows status 3. Status 4 is also allowed when the order's
			// Virtue isn't 1 or it has no next perform time.
			if (rowData.Virtue != 1 || string.IsNullOrWhiteSpace((!nextPerformTime.HasValue) ? null : new DateTime?(nextPerformTime.GetValueOrDefault()).ToString()))
			{
				allowedStatuses += ",4";
			}
			operationName = "撤消";
			break;
		}
		case YiZhuOptType.DoctorAbolishBack:
			allowedStatuses = "2,9";
			operationName = "恢复";
			break;
		case YiZhuOptType.DoctorStopBack:
			allowedStatuses = "5";
			operationName = "恢复";
			break;
		case YiZhuOptType.NurseStopBack:
			allowedStatuses = "6";
			operationName = "恢复";
			break;
		case YiZhuOptType.DoctorSuspendBack:
			allowedStatuses = "4";
			operationName = "恢复";
			break;
		case YiZhuOptType.NurseCheck:
			allowedStatuses = "1";
			operationName = "审核";
			break;
		case YiZhuOptType.NurseSend:
			allowedStatuses = "7";
			operationName = "发送";
			break;
		case YiZhuOptType.NurseCheckSend:
			allowedStatuses = "1";
			operationName = "发送";
			break;
		}
		// The allowed statuses are a comma list searched as text, so this works as a membership
		// test only while statuses are single digits. An operation type with no case above leaves
		// the list empty, so it always throws here.
		if (!allowedStatuses.Contains($"{status}"))
		{
			throw new System.Exception(string.Format("【{0}】的状态为【{1}】,不能 {2}", yzThing, RenneZa.His.Common.Util.ZhuYuanUtils.YiZhuStateExtDatas[status.ToString()], operationName));
		}
		if (optType == YiZhuOptType.DoctorAuth || optType == YiZhuOptType.NurseSend)
		{
			// A missing SendDate reads as DateTime.MinValue and passes; only a first execution
			// time later than the local clock is refused.
			if (rowData.SendDate > DateTime.Now)
			{
				throw new System.Exception("第一次执行时间大于当前时间:" + yzThing + "  不允许审核发送，应在修改为当前时间前");
			}
		}
		if (optType == YiZhuOptType.DoctorAbolishBack)
		{
			DateTime? nextPerformTime = rowData.NextPerformTime;
			// Restoring an abolished order needs a next perform time when Virtue is 1, and
			// IsPerformStatus otherwise.
			if ((rowData.Virtue == 1 && !nextPerformTime.HasValue) || (rowData.Virtue != 1 && !rowData.IsPerformStatus))
			{
				throw new System.Exception("第一次执行时间大于当前时间:" + yzThing + "  无法恢复");
			}
		}
		// Stop and suspend accept only orders with Virtue 1. Stop is checked first so its message
		// points to cancel instead of suspend.
		if (optType == YiZhuOptType.DoctorStop || optType == YiZhuOptType.NurseStop || optType == YiZhuOptType.DoctorSuspend)
		{
			if (rowData.Virtue != 1 && (optType == YiZhuOptType.DoctorStop || optType == YiZhuOptType.NurseStop))
			{
				throw new System.Exception("非长期医嘱:" + yzThing + "  不允许" + operationName + "，请使用撤销功能");
			}
			if (rowData.Virtue != 1)
			{
				throw new System.Exception("非长期医嘱:" + yzThing + "  不允许" + operationName + "，请使用暂停功能");
			}
		}
		return true;
	}

	private async Task<bool> PrestopLongYz()
	{
		if (await Board<int>.Waiting(Fragment, Task.Run(delegate
		{
			PARM_ExcuteSql pARM_ExcuteSql = new PARM_ExcuteSql();
			pARM_ExcuteSql.LoginDeptId = RenneZa.His.Common.His.his.DepartmentId;
			pARM_ExcuteSql.LoginDeptName = RenneZa.His.Common.His.his.DepartmentName;
			pARM_ExcuteSql.LoginDoctorId = RenneZa.His.Common.His.his.UserId;
			pARM_ExcuteSql.LoginTime = HisUtils.GetDate();
			pARM_ExcuteSql.MostLongSqlOperationSeconds = 30;
			pARM_ExcuteSql.NeedResultSetTableName = new string[1] { "PreYiZhu" };
			// The order ids come from the rows currently in FilterData, joined by GetPromptList.
			// Rows without a YzId add an empty entry.
			pARM_ExcuteSql.MoreRowsSql = string.Format("exec dbo.zy_yz_upd_prestop_long @RegisterId=N'{0}',@OptPersonId=N'{1}'", EscapeSqlLiteral(PatientInfo.RegisterId), EscapeSqlLiteral(WdTreeUtils.GetPromptList(Items, (ExpandoObject o) => (!((IDictionary<string, object>)o)["YzId"].IsNullOrEmpty()) ? ((IDictionary<string, object>)o)["YzId"].ToString() : "")));
			pARM_ExcuteSql.LogTitle = "预停长期医嘱";
			DataSet getData = Post<ApiWrapperBase<DataSet>, PARM_ExcuteSql>(pARM_ExcuteSql, "/app/sql/query").Result.GetData<DataSet>();
			// The procedure must return a table named PreYiZhu; its rows are the orders shown to
			// the user as pre-stopped.
			if (getData.Tables["PreYiZhu"].Rows.Count > 0)
			{
				DoctorsAdviceUtil.ShowPreStopYzMsg(getData);
			}
			// The delegate always yields 1, so the method returns true whenever the query
			// completes without throwing.
			return 1;
		}), Window.GetWindow(Fragment)) > 0)
		{
			return true;
		}
		return false;
	}

	private async Task<bool> PatientYzStatusLoad()
	{
		await Board<int>.Waiting(Fragment, Task.Run(delegate
		{
			PARM_ExcuteSql pARM_ExcuteSql = new PARM_ExcuteSql();
			pARM_ExcuteSql.LoginDeptId = RenneZa.His.Common.His.his.DepartmentId;
			pARM_ExcuteSql.LoginDeptName = RenneZa.His.Common.His.his.DepartmentName;
			pARM_ExcuteSql.LoginDoctorId = RenneZa.His.Common.His.his.UserId;
			pARM_ExcuteSql.LoginTime = HisUtils.GetDate();
			pARM_ExcuteSql.MostLongSqlOperationSeconds = 30;
			pARM_ExcuteSql.NeedResultSetTableName = new string[1] { "State" };
			// @IsFilterFree follows the free-order flag read from SYS_PA_100282 in InitDatas.
			pARM_ExcuteSql.MoreRowsSql = string.Concat(string.Concat(string.Concat("exec dbo.zy_yz_sel_patient_state @RegisterId=N'" + EscapeSqlLiteral(PatientInfo.RegisterId) + "',@IsFilterFree=N'" + (IsMzToZyOpenFreeYz ? "1" : "0") + "'", ",@YzTypes=N'" + EscapeSqlLiteral(WdTreeUtils.GetPromptList(Items, (ExpandoObject o) => (!((IDictionary<string, object>)o)["YzType"].IsNullOrEmpty()) ? ((string)((IDictionary<string, object>)o)["YzType"]) : "")) + "'"), ",@YzIds=N'" + EscapeSqlLiteral(WdTreeUtils.GetPromptList(Items, (ExpandoObject o) => (!((IDictionary<string, object>)o)["YzId"].IsNullOrEmpty()) ? ((string)((IDictionary<string, object>)o)["YzId"]) : "")) + "'"), ",@SubYzIds=N'" + EscapeSqlLiteral(WdTreeUtils.GetPromptList(Items, (ExpandoObject o) => (!((IDictionary<string, object>)o)["SubYzId"].IsNullOrEmpty()) ? ((string)((IDictionary<string, object>)o)["SubYzId"]) : "")) + "'");
			pARM_ExcuteSql.LogTitle = "医护状态更新";
			DataSet getData = Post<ApiWrapperBase<DataSet>, PARM_ExcuteSql>(pARM_ExcuteSql, "yz_upd_patient_yz_state").Result.GetData<DataSet>();
			// -1 stands for no state row; only statuses 0 and 1 trigger a reload.
			long state = -1L;
			if (getData.Tables["State"].Rows.Count > 0)
			{
				state = long.Parse(WdStringUtils.StringDefault(getData.Tables["State"].Rows[0]["Status"], "-1"));
			}
			if (state == 1)
			{
				ReloadPatientYzInfo();
			}
			else if (state == 0)
			{
				ReloadPatientYzInfo();
			}
			return 1;
		}), Window.GetWindow(Fragment));
		return true;
	}

	internal void InitDatas()
	{
		// A parameter missing for the current module turns its flag off. The key is built as
		// module id, "_", parameter id.
		if (!(RenneZa.His.Common.His.his.SysParam?.ContainsKey(HisSysParam.SYS_PA_100191.ToString()) ?? false))
		{
			IsBatchExecute = false;
		}
		else
		{
			IsBatchExecute = RenneZa.His.Common.HisModule.HaveHisParam(base.ModuleId, HisSysParam.SYS_PA_100191, "0");
		}
		if (!(RenneZa.His.Common.His.his.SysParam?.ContainsKey(HisSysParam.SYS_PA_100192.ToString()) ?? false))
		{
			IsBatchAddFare = false;
		}
		else
		{
			IsBatchAddFare = RenneZa.His.Common.HisModule.HaveHisParam(base.ModuleId, HisSysParam.SYS_PA_100192, "0");
		}
		if (!(RenneZa.His.Common.His.his.SysParam?.ContainsKey(HisSysParam.SYS_PA_100296.ToString()) ?? false))
		{
			IsZyBackDrug = false;
		}
		else
		{
			IsZyBackDrug = RenneZa.His.Common.HisModule.HaveHisParam(base.ModuleId, HisSysParam.SYS_PA_100296, "0");
		}
		string signParam = RenneZa.His.Common.HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100010);
		SignContractHeader = "患者签约";
		if (!string.IsNullOrWhiteSpace(signParam))
		{
			// When the first ';' part is 签阔 the value needs at least three parts, and the third
			// becomes the column header. For example "签阔;a;b" sets the header to "b".
			string[] signParts = signParam.Split(';');
			PA100010Value = signParam;
			if ("签阔".Equals(signParts[0]))
			{
				if (signParts.Length < 3)
				{
					throw new System.Exception($"{HisSysParam.SYS_PA_100010}参数配置错误,【签阔,对应表头列值】");
				}
				SignContractHeader = signParts[2];
			}
		}
		string mzToZyParam = RenneZa.His.Common.HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100282);
		if (string.IsNullOrEmpty(mzToZyParam))
		{
			return;
		}
		// Expects three '|' flags, each 0 or 1. For example "1|1|0" sets IsMzToZy and
		// IsMzToZyOpenYz and leaves free orders off. Any other shape leaves the flags unchanged,
		// and a non-numeric part throws.
		string[] mzToZyFlags = mzToZyParam.Split('|');
		if (mzToZyFlags.Length != 3)
		{
			return;
		}
		int mzToZyFlag = int.Parse(mzToZyFlags[0]);
		int openYzFlag = int.Parse(mzToZyFlags[1]);
		int openFreeYzFlag = int.Parse(mzToZyFlags[2]);
		if (mzToZyFlag != 0 && mzToZyFlag != 1)
		{
			return;
		}
		if (openYzFlag != 0 && openYzFlag != 1)
		{
			return;
		}
		if (openFreeYzFlag != 0 && openFreeYzFlag != 1)
		{
			return;
		}
		IsMzToZy = mzToZyFlag == 1;
		// The free-order flag is set only when the second flag is 1; otherwise it keeps its
		// earlier value.
		if (openYzFlag == 1)
		{
			IsMzToZyOpenYz = true;
			IsMzToZyOpenFreeYz = openFreeYzFlag == 1;
		}
	}

	private async void OnSelectedPatient(ZhuYuanRegisterInfo patient)
	{
		App.runningProc.bingliHasOpen = -1;
		// Runs only when a patient is already loaded and the new one has a different RegSerialNo.
		// It resets the filter to its first entry before reloading.
		if (((WorkStationFragment)Fragment).Model.PatientRow != null && patient != null && ((WorkStationFragment)Fragment).Model.PatientRow.RegisterId != patient.RegisterId)
		{
			((WorkStationFragment)Fragment).Model.PatientRow = patient;
			FilterIndex = 0;
			IsQuery = true;
			ReloadPatientYzInfo();
		}
	}

	private async void RefreshAllPatientYz(object param)
	{
		if (WdWinUtils.AskYesNo("是否确认查询当前区域所有患者，并且默认人员权限", "提示") != MessageBoxResult.Yes)
		{
			return;
		}
		Board<int>.Waiting(Fragment, WdSqlClient.Query("exec zy_yz_refresh_patient_yz_rec_all @RegisterId=N'" + EscapeSqlLiteral(PatientInfo.RegisterId) + "'").ContinueWith(delegate(Task<ApiDataResult> arg)
		{
			if (arg.Result.ResultCode.Equals(1))
			{
				WdWinUtils.Alert("刷新成功!");
				ReloadPatientYzInfo();
			}
			else
			{
				WdWinUtils.Alert(arg.Result.ResultMsg, "提示");
			}
			return 1;
		}), Window.GetWindow(Fragment));
	}

	private async void ClearEnterYz(object param)
	{
		ZhuYuanRegisterInfo patientInfo = PatientInfo;
		// With no patient selected the procedure still runs, with an empty RegisterId.
		await Board<int>.Waiting(Fragment, WdSqlClient.Query("exec zy_yz_clear_enter_yz @RegisterId='" + EscapeSqlLiteral((patientInfo != null) ? patientInfo.RegisterId : null) + "'").ContinueWith(delegate(Task<ApiDataResult> arg)
		{
			if (arg.Result.ResultCode.Equals(1))
			{
				WdWinUtils.Alert("操作成功，请重新入科", "提示");
				ReloadPatientYzInfo();
			}
			else
			{
				WdWinUtils.Alert(arg.Result.ResultMsg, "提示");
			}
			return 1;
		}), Window.GetWindow(Fragment));
	}

	private void OpenRemoteConsultation(object param)
	{
		ZhuYuanRegisterInfo patientInfo = PatientInfo;
		if (patientInfo != null)
		{
			RemoteConsultationFragment child = new RemoteConsultationFragment(new RcPatientInfo
			{
				RegisterCode = patientInfo.RegisterId,
				Name = patientInfo.Name,
				Age = patientInfo.AgeInfo,
				IdNo = patientInfo.IdNo,
				Sex = patientInfo.SexName,
				InOrgDate = DateTimeUtil.GetDateTime(patientInfo.EnterTime),
				OutOrgDate = DateTimeUtil.GetDateTime(patientInfo.LeaveDate),
				BedCode = patientInfo.BedNo,
				PatientMedical = patientInfo.MedicalTypeName,
				ZyDoctor = patientInfo.ZyDoctorName,
				PatientDiag = patientInfo.EnterDiagName
			});
			Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(child, true));
		}
	}

	private async void OpenStandardConsultation(object param)
	{
		if (!IsOutHospital())
		{
			return;
		}
		// The consult result is forwarded as a Callback message through the content fragment's
		// messager before the window closes.
		FragmentWindow consultWindow = new FragmentWindow(new StanderdConsultationFragment(2, PatientInfo.RegisterId), Window.GetWindow(Fragment));
		((StanderdConsultationFragment)consultWindow.contentFragment).FragmentChildResult = delegate (int code, dynamic data)
		{
			RenneZa.Common.Interfaces.IMessager messager = consultWindow.contentFragment.Messager;
			FragmentMessage callbackMessage = new FragmentMessage();
			callbackMessage.FromFragment = consultWindow.contentFragment;
			callbackMessage.ToFragment = null;
			callbackMessage.MsgType = FragmentMessageType.Callback;
			callbackMessage.MsgData = data;
			messager.Notify((IFragmentMessage)(object)callbackMessage);
			consultWindow.Close();
			return 1;
		};
		consultWindow.ShowDialog();
	}

	private void PrintSelectedPatientsYz(object obj)
	{
		var ary = SelectedPatients();
		if (ary == null)
		{
			return;
		}
		// _i and p are captured by NextCommand, so each Next press moves to the following selected
		// patient. After the last one it only prompts and keeps the last sheet shown.
		int _i = 0;
		var p = ary[_i];
		Dictionary<string, dynamic> patient = new Dictionary<string, dynamic>();
		patient["Name"] = p.Name;
		patient["Sex"] = p.Sex;
		patient["Age"] = p.AgeYear;
		patient["RegisterId"] = p.RegisterId;
		patient["BedNo"] = p.BedNo;
		patient["TypeId"] = RenneZa.His.Common.HisModule.HisParam(BingLiMgrFragment.MODULE_ID, HisSysParam.SYS_PA_100049, "");
		patient["WardName"] = p.EnterDeptName;
		// An empty EnterDeptId sends a null DeptId; otherwise it must parse as a long.
		patient["DeptId"] = string.IsNullOrEmpty(p.EnterDeptId) ? null : new long?(long.Parse(p.EnterDeptId));
		YiZhuPrintFragment yiZhuPrintFragment = new YiZhuPrintFragment();
		yiZhuPrintFragment.Model.IsShowNext = true;
		yiZhuPrintFragment.Model.PatientInfo = patient;
		yiZhuPrintFragment.Model.Init();
		yiZhuPrintFragment.Width = 1024.0;
		yiZhuPrintFragment.Height = 768.0;
		yiZhuPrintFragment.Model.NextCommand = new ActionCommand(delegate
		{
			if (++_i >= ary.Count)
			{
				WdWinUtils.Alert("打印完成！");
			}
			else
			{
				p = ary[_i];
				patient = new Dictionary<string, dynamic>();
				patient["Name"] = p.Name;
				patient["Sex"] = p.Sex;
				patient["Age"] = p.AgeYear;
				patient["RegisterId"] = p.RegisterId;
				patient["BedNo"] = p.BedNo;
				patient["TypeId"] = RenneZa.His.Common.HisModule.HisParam(BingLiMgrFragment.MODULE_ID, HisSysParam.SYS_PA_100049, "");
				patient["WardName"] = p.EnterDeptName;
				patient["DeptId"] = string.IsNullOrEmpty(p.EnterDeptId) ? null : new long?(long.Parse(p.EnterDeptId));
				yiZhuPrintFragment.Model.PatientInfo = patient;
			}
		}, 500L);
		FragmentDialogWindow window = new FragmentDialogWindow(yiZhuPrintFragment)
		{
			ResizeMode = ResizeMode.CanResize
		};
		window.ShowDialog();
	}

	private void otherStopCallBack(bool haveSave)
	{
		// Reloads only when the child reports a save.
		ReloadPatientYzInfo(haveSave, "0");
	}

	private void ReloadWhenChildSaved(bool haveSave)
	{
		ReloadPatientYzInfo(haveSave, "0");
	}

	private void ReadjustAction(int res)
	{
		// Reloads only on result 1.
		if (res == 1)
		{
			ReloadPatientYzInfo(true, "0");
		}
	}

	private void ReloadAfterChild(bool a)
	{
		ReloadPatientYzInfo(true, "0");
	}

	private async void OpenPatientFhe(object item)
	{
		FragmentWindow patientFheWindow = new FragmentWindow(new PatientFheFragment(), Window.GetWindow(Fragment));
		((PatientFheFragment)patientFheWindow.contentFragment).FragmentChildResult = delegate (int code, dynamic data)
		{
			// Only result code 0 notifies with the current patient's RegSerialNo; any code closes
			// the window.
			if (code == 0)
			{
				RenneZa.Common.Interfaces.IMessager messager = patientFheWindow.contentFragment.Messager;
				FragmentMessage callbackMessage = new FragmentMessage();
				callbackMessage.FromFragment = patientFheWindow.contentFragment;
				callbackMessage.ToFragment = null;
				callbackMessage.MsgType = FragmentMessageType.Callback;
				callbackMessage.MsgData = ((WorkStationFragment)Fragment).Model.PatientRow.RegisterId;
				messager.Notify((IFragmentMessage)(object)callbackMessage);
			}
			patientFheWindow.Close();
			return 1;
		};
		patientFheWindow.Owner = Window.GetWindow(Fragment);
		patientFheWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
		patientFheWindow.ShowDialog();
	}

	private void ReloadNow()
	{
		ReloadPatientYzInfo(true, "0");
	}
}
