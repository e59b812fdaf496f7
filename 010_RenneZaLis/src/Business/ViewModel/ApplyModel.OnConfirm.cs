/*
 * Confirms an apply bill's results to a third-party interface, and marks patients' applications as
 * received. OnConfirm checks the bill's ids, each project's channel code and each project group's
 * interface mappings. It then fills one ApplyResultsModel, reuses it for each distinct apply code
 * with a fresh detail list, and posts it through LisApiUtils.AuthApplyInfo. CallJqJyHr runs only
 * if no post failed and IsYjHr is set. OnReceive moves each saved patient application to state 3
 * and then to state 5.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.Lis.Third;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
	internal partial class ApplyModel : ListViewModel<ExpandoObject>
	{
		/// <summary>
		/// 校验数据，获取适配第三方数据
		/// </summary>
		/// <returns></returns>
		private async void OnConfirm()
		{
                ApplyBill apply = this.ApplyBillModel.ApplyInfo;
				string source = apply.TestSource;
				// debug is true only when the bill's test source equals CRM_FLAG, and it is passed
				// to every AuthApplyInfo call.
				bool debug = LisConstant.CRM_FLAG.Equals(source);
				try
				{
                    Loading?.Show();
					// The fields are checked in this order, and only the first missing one is
					// reported.
					if (string.IsNullOrEmpty(apply.ApplyCode) || string.IsNullOrEmpty(apply.Id)
						|| string.IsNullOrEmpty(apply.AuditDocId) || string.IsNullOrEmpty(apply.ExamineDocId))
					{
						string msg = "";
						if (string.IsNullOrEmpty(apply.ApplyCode))
						{
							// An empty ApplyCode stops the confirm silently, with no warning.
							return;
						}
						else if (string.IsNullOrEmpty(apply.Id))
						{

							msg = "申请单id未生成，确定是否保存完成!";
						}
						else if (string.IsNullOrEmpty(apply.AuditDocId))
						{
							msg = "审核人信息有误，确定审核人信息已前置确定到资料管理中!";
						}
						else if (string.IsNullOrEmpty(apply.ExamineDocId))
						{
							msg = "检验者信息有误，确定检验者信息已确定!";
						}
						Messager?.Warning(msg);
						return;
					}
					ObservableCollection<ApplyProject> projects = ApplyProjectModel.ApplyTordaVioatas;
                    // Any project without a ChannelCode blocks the whole submission, and the alert
                    // lists each such project by channel and project name.
                    List<ApplyProject> noHasChannelProject = projects.ToList().FindAll(project => string.IsNullOrEmpty(project.ChannelCode));
                    if (noHasChannelProject?.Count > 0)
                    {
						StringBuilder result = new StringBuilder(100);
						result.AppendLine("下列检验项目通道不存在，请先确定此通道信息，并重新绑定项目:");
						foreach (ApplyProject project in noHasChannelProject)
						{
							result.Append(project.ChannelName).Append(":").AppendLine(project.ProjectName);
						}
						WdWinUtils.Alert(result.ToString(), "提示");
						return;
					}
					List<string> groupCodes = projects.ToList().Select(project => project.GroupCode).Distinct().ToList();
					foreach (string gpCode in groupCodes)
					{
						// GroupMatchs entries belong to a group when their CompareType equals the
						// group code. One unmapped group stops the confirm before anything is
						// posted.
						List<InterfaceCompare> compares = ApplyBillModel.GroupMatchs.FindAll(compare => compare.CompareType.Equals(gpCode));
						if (compares == null || compares.Count == 0)
						{
							var group = ApplyProjectModel.GroupDatas.FirstOrDefault(gp => gp.Key.Equals(gpCode));
							WdWinUtils.Alert(string.Format("组合{0}首先分配医院仪器,增加成功后，要等待接口同步完成方可操作！", group.Value), "提示");
							return;
						}
					}
					// Projects without an ApplyCode take the bill's code, so every project lands
					// in one of the apply-code batches built below.
					foreach (ApplyProject project in projects)
					{
						if (string.IsNullOrWhiteSpace(project.ApplyCode) || "".Equals(project.ApplyCode))
						{
							project.ApplyCode = apply.ApplyCode;
						}
					}

					List<string> applyCodes = projects.ToList().Select(project => project.ApplyCode).Distinct().ToList();
					// This single object is shared by all batches; only ApplyId and ResultDetails
					// are replaced for each apply code.
					ApplyResultsModel apply2 = new ApplyResultsModel();
					apply2.LisId = apply.Id;
					apply2.OrgCode = RenneZa.His.Common.His.his.HospitalYjCode;
					apply2.Code = apply.SourceCode;
					Dictionary<object, object> hospitalEquipDatas = ApplyBillModel.HospitalEquipDatas;
					// The equipment name must resolve from HospitalEquipId, otherwise nothing is
					// posted.
					if (hospitalEquipDatas.ContainsKey(apply.HospitalEquipId))
					{
						apply2.EquipName = hospitalEquipDatas[apply.HospitalEquipId].ToString();
					}
					else
					{
						WdWinUtils.Alert("医院仪器参照信息不存在!", "提示");
						return;
					}

					apply2.Type = apply.PatientSource;
					apply2.AuthorId = apply.AuditDocId;
					apply2.AuthorName = apply.AuditDocName;
					apply2.AuthorDate = DateTimeUtil.DateFormatString(apply.AuditDate, DateTimeUtil.DateFormatLong);
					apply2.DoctorId = apply.ExamineDocId;
					apply2.DoctorName = apply.ExamineDocName;
					apply2.ReceiveDate = DateTimeUtil.DateFormatString(apply.ExamineDate, DateTimeUtil.DateFormatLong);

					bool hasError = false;
					
					foreach (string code in applyCodes)
					{
						apply2.ApplyId = code;
						List<ResultDetailModel> items = new List<ResultDetailModel>();
						apply2.ResultDetails = items;
						List<ApplyProject> subProjects = projects.ToList().FindAll(project => project.ApplyCode.Equals(code));
						foreach (string gpCode in subProjects.ToList().Select(project => project.GroupCode).Distinct().ToList())
						{
							List<InterfaceCompare> compares = ApplyBillModel.GroupMatchs.FindAll(compare => compare.CompareType.Equals(gpCode));
							foreach (InterfaceCompare compare in compares)
							{
								// Numbering restarts for each mapping. For example, two matching
								// projects get "110000" and "110001", and the next mapping starts
								// again at "110000".
								int itemOrder = 110000;
								foreach (ApplyProject project in subProjects)
								{
									// Projects with ResultType 2 are never sent.
									if (project.ResultType != 2)
									{
										// A project is sent under a mapping only when its
										// combination id equals the mapping's CombinationId, and
										// its ItemCode comes from ThirdPartyCode.
										if (project.ApplyCombinationInfoId.Equals(compare.CombinationId))
										{
											items.Add(new ResultDetailModel
											{
												ItemOrder = itemOrder.ToString(),
												ItemCode = compare.ThirdPartyCode,
												ChannelCode = project.ChannelName,
												ItemName = project.ProjectName,
												ValueType = project.ResultType.ToString(),
												ValueRange = project.ValueRange,
												Value = project.ResultValue,
												Unit = project.Unit,
												RangeResult = project.ResultRemark,
												SampleNo = apply.MachineNumber
											});
											itemOrder++;
										}
									}
								}
							}
						}
						// A failed post alerts and moves on to the remaining apply codes, but it
						// sets hasError so the follow-up call is skipped.
						try
						{
							await LisApiUtils.AuthApplyInfo(apply2, debug);
						}
						catch (Exception ex)
						{
							hasError = true;
							WdWinUtils.Alert("出现异常，原因如下:" + ex.Message, "提示");
						}
					}
					if (!hasError && IsYjHr)
					{
						await CallJqJyHr();
					}
					projects = null;
					apply2 = null;
				}
				catch (Exception ex)
				{
					WdWinUtils.Alert("出现异常，原因如下:" + ex.Message, "提示");
				}
				finally
				{
					// This runs on every exit, including the validation returns, so the loading
					// indicator never stays shown.
					Loading?.Hide();
				}
		}

		/// <summary>
		/// 获取状态
		/// </summary>
		/// <returns></returns>
		private async Task OnReceive()
		{
			try
			{
				IEnumerable<ApplyPatientInfo> patients = PatientModel.PatientDatas;
				foreach (ApplyPatientInfo applyPatientInfo in patients)
				{
					// Entries without a patient or a saved application id are skipped.
					if (applyPatientInfo.Patient == null || string.IsNullOrEmpty(applyPatientInfo.ApplyInfo.Id))
					{
						continue;
					}
					try
					{
						// State 3 is set before state 5. If the first call throws, state 5 is not
						// attempted for that patient, a warning names the patient, and the loop
						// continues.
						await LisApiUtils.ChangeApplyState(applyPatientInfo.ApplyInfo.Id, 3);
						await LisApiUtils.ChangeApplyState(applyPatientInfo.ApplyInfo.Id, 5);
					}
					catch (Exception ex)
					{

						Messager?.Warning("姓名" + applyPatientInfo.Patient.PatientName + "的申请单出现异常，原因" + ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				// Covers failures outside the per-patient calls, such as reading PatientDatas.
				Messager?.Warning("开启接收异常，原因如下" + ex.Message);
			}
		}
	}
}
