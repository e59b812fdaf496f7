using log4net;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.ThirdParty.Interface.SmartAudit;

namespace RenneZa.His.ZhuYuan.Fragments {
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
	{
		// 住院结算
		private async void ZhuYuanJieSuanLoop(PatientCostModel cost, bool isOnlyYuJieSuan, bool isAudit)
		{
			// The smart audit can stop the settlement only by returning false; an exception there
			// is shown and settlement still goes on.
			if (SmartAuditService.IsUse())
			{
				try
				{
					dynamic form = new ExpandoObject();
					form.RegisterId = cost.RegisterId;
					form.MedicalTypeCode = cost.MedicalTypeCode;

					bool taskRes = await SmartAuditService.New().ZyYuJieSuan(form);
					if (!taskRes)
					{
						return;
					}
				}
				catch (Exception ex)
				{
					ShowErrorMsg("医保状态检测异常，请联系管理员" + ex.Message, IconType.Error);
				}
			}

			YBService ybService = null;
			YBZhuYuanPatient productId = null;
			try
			{
				YBJieSuanStep step = YBJieSuanStep.Init;
				Fragment.Loading?.Show("医保出院登记中...");
				ybService = YBService.New(cost.MedicalTypeCode.Value, YBPanelVM.NewContext(), true);
				Fragment.Loading?.Show("住院-预结算中...");
				await PatientCostApi.GetYbSettlementStatus(RenneZa.His.Common.His.his.HospitalCode, cost.RegisterId);

				if (step == YBJieSuanStep.Init)
				{
					Fragment.Loading?.Show("查询费用明细中...");
					string registerId = cost.RegisterId;
					var detail = await PatientCostApi.GetSettlementInfo(RenneZa.His.Common.His.his.HospitalCode, registerId);
					var costDetail = detail.Data;
					if (costDetail == null || "0".Equals(costDetail.Cost?.ToString()))
					{
						WdWinUtils.Alert("病人费用为空！", "弹出信息框");

						throw new Exception("病人费用为空！");
					}

					Fragment.Loading?.Show("正在构建参数信息...");
					YBZhuYuanPatient response = await ZhuYuanCostApi.BuildYBPatientWithProperty(Domain, cost.RegisterId);
					productId = response;
					ybService.InitBuss(productId.AreaType, productId);
				
					// Department fallback and diagnosis capture apply only to a
					// pre-settlement-only run.
					if (isOnlyYuJieSuan)
					{
						if (string.IsNullOrEmpty(productId.ChuYuanKeShi))
						{
							productId.ChuYuanKeShi = productId.RuYuanKeShi;
							productId.ChuYuanKeShiName = productId.RuYuanKeShiName;
						}

						// The dialog opens only when there is neither a discharge diagnosis code
						// nor any listed diagnosis. Cancelling it leaves the list empty, so the
						// throw below aborts.
						if (string.IsNullOrEmpty(productId.ChuYuanZhenDuanCode) && productId.DiagnosisList.Count == 0)
						{
							var patientZhenDuanMgrDialogV = new PatientZhenDuanMgrDialogV2();
							patientZhenDuanMgrDialogV.ViewModel.Title = "婴儿出院登记";
							await patientZhenDuanMgrDialogV.ViewModel.Init((!string.IsNullOrEmpty(productId.PatientId)) ? new long?(long.Parse(productId.PatientId)) : null, "", productId.ZhuYuanNo);
							if (new FragmentDialogWindow(patientZhenDuanMgrDialogV).ShowDialog() == true)
							{
								foreach (var item in patientZhenDuanMgrDialogV.ViewModel.ZhenDuanList)
								{
									productId.DiagnosisList.Add(new YBDiagnosis
									{
										Type = item.Type,
										Name = item.Name,
										ICDCode = item.Code,
										InStatus = item.RuYuanStatus,
										DischargedStatus = item.ChuYuanStatus,
										Date = (DateTime)item.DiagDate
									});
								}
							}

							if (productId.DiagnosisList.Count == 0)
							{
								throw new Exception("诊断为空！");
							}
						}
					}
		
					string not = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100302);
					// Upload is skipped only when the parameter is "1" and the user answers Yes.
					// Any other parameter value always uploads.
					if (!("1".Equals(not) && WdWinUtils.AskYesNo("直接结算？", "询问框") == MessageBoxResult.Yes))
					{
						Fragment.Loading?.Show("自动上传明细中...");
						ybService.UploadCostDetail(productId, true);
					}

					Fragment.Loading?.Show("正在进行住院费用预结算...");
					YBZhuYuanJieSuan ybZhuYuanJieSuan = ybService.ZhuYuanJieSuan(productId, isYuJieSuan: true);
					// A mismatch needs both local totals off by more than 0.01. For example, local
					// 120.50 against insurer 120.49 differs by exactly 0.01 and passes silently.
					if (Math.Abs(productId.Cost - ybZhuYuanJieSuan.Cost) > 0.01m && Math.Abs(productId.Cost2 - ybZhuYuanJieSuan.Cost) > 0.01m && WdWinUtils.AskYesNo($"费用校验不匹配，\n本地费用：{productId.Cost}\n医保：{ybZhuYuanJieSuan.Cost}\n是否确认继续？", "询问框") != MessageBoxResult.Yes)
					{
						// Declining undoes the discharge registration. The finally block still
						// hides the loading panel.
						ybService.ChuYuanUndo(productId);
						return;
					}

					// Starts from the patient's own properties. Each visible, required
					// pre-settlement property replaces the entry with the same key or is appended.
					// Invisible ones are ignored.
					List<YBProperty> list = new List<YBProperty>();
					list.AddRange(productId.YBPropertyMap[productId.ZhuYuanNo].Properties);
#if false // another version's merge (YBProperty.Visibility/IsRequire/Key/DisplayText, which 002's YBProperty does not have): the settlement's property groups are added through .4's AddJieSuanProperties
					ybZhuYuanJieSuan.Properties.ForEach(delegate(YBJieSuanPropertyGroup group)
					{
						group.Properties.ForEach(delegate(YBProperty item)
						{
							if (item.Visibility)
							{
								if (item.IsRequire != null && item.IsRequire.Value)
								{
									int i;
									for (i = 0; i < list.Count; i++)
									{
										if (!(list[i].Key == item.Key))
										{
											continue;
										}

										list[i] = item;
										break;
									}

									// The loop reached the end only when no key matched.
									if (i == list.Count)
									{
										list.Add(item);
									}
								}

								item.DisplayText = item.Key + "：" + item.Value;
							}
						});
					});
#else
					ybZhuYuanJieSuan.Properties.ForEach(g => AddJieSuanProperties(list, g));
#endif
					YiBaoJieSuanFgm fgm = new YiBaoJieSuanFgm();
					// Without the audit flag, the settlement screen is limited to pre-settlement.
					fgm.Model.IsOnlyYuJieSuan = !isAudit;
					fgm.Model.Title = (isAudit ? "医保结算" : fgm.Model.Title);
					fgm.Model.JieSuanStep = step;
					fgm.Model.CostTypeList = detail.CostDetailStrs;
					fgm.Model.PatientInfo = cost;
					fgm.Model.Domain = Domain;
					fgm.Model.YiBaoCost = ybZhuYuanJieSuan.YBTotalPay;
					fgm.Model.YBService = ybService;
					fgm.Model.YuJieSuan = ybZhuYuanJieSuan;
					fgm.Model.YBZhuYuanPatient = productId;
					fgm.Model.JieSuanProperties = ybService.BuildShowProperties(list);
					fgm.Model.Cost = (decimal)costDetail.Cost;
					fgm.Model.YuJiaoJin = (decimal)costDetail.YuJiaoJin;
					// A missing output counts as false.
					fgm.Model.IsUseYBGeRen = ((bool?)ybService.Context.GetOutput(OutputProperty.IsUseGeRen)).GetValueOrDefault();
					fgm.ClosedEventAction = delegate
					{
						OnSelectJieSuanCommand(fgm);
					};
					await fgm.Model.Init();
					Fragment.FragmentStackPush(new FragmentHolder(fgm));
				}
			}
			catch (YBException ex2)
			{
				YBException ex3 = ex2;
				// A user cancel ends silently, without undoing the registration.
				if (ex3.IsCancel)
				{
					return;
				}

				if (ex3.Context.Exception != null)
				{
					log.Error("医保结算异常：" + ex3.Context.Exception.Message, ex3.Context.Exception);
					WdWinUtils.Alert($"医保结算异常:{ex3.Message}\n{ex3.Context.Exception}", "弹出信息框");
				}
				else
				{
					log.Error("医保结算异常：" + ex3.Message, ex3);
					WdWinUtils.Alert("医保结算异常：" + ex3.Message, "弹出信息框");
				}

				// The registration is undone only when the insurer status is Ready. A failed undo
				// is only reported.
				if (ex3.Context.YBStatus == YBStatus.ChuYuan)
				{
					// productId stays null if the failure came before the insurance data was
					// built.
					if (productId != null && ybService != null)
					{
						try
						{
							ybService.ChuYuanUndo(productId);
						}
						catch (YBException ex4)
						{
							WdWinUtils.Alert("撤销医保出院登记异常：" + ex4.Message, "弹出信息框");
						}
						catch (Exception ex)
						{
							WdWinUtils.Alert("撤销医保出院登记异常：" + ex.Message, "弹出信息框");
						}
					}
					else
					{
						WdWinUtils.Alert("医保数据意外为空，请联系管理员！", "弹出信息框");
					}
				}
				else
				{
					WdWinUtils.Alert("医保结算异常：" + ex3.Message, "弹出信息框");
				}
			}
			catch (Exception ex5)
			{
				log.Error("医保结算异常：" + ex5.Message, ex5);
				ShowErrorMsg("医保结算异常：" + ex5.Message, IconType.Error);
			}
			finally
			{
				Fragment.Loading?.Hide();
			}
		}
	}
}
