using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen;
using RenneZa.His.MenZhen.ViewModel;
using System.Windows.Documents;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessingYzRecData(List<MzYzRecViewModel> yzRecList)
		{
			ObservableCollection<MzYzRecViewModel> yiZhuList = this.YiZhuList;
			if (yiZhuList != null)
			{
				yiZhuList.Clear();
			}
			ServiceDataToYiZhu(yzRecList);
			ObservableCollection<MzYzRecViewModel> yiZhuList2 = this.YiZhuList;
			if (yiZhuList2 != null)
			{
				yiZhuList2.ToList<MzYzRecViewModel>().ForEach(delegate (MzYzRecViewModel p)
				{
				});
			}
			this.SetYzGroupFlag(this.YiZhuList.ToList<MzYzRecViewModel>(), false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessingYzCostRecData(List<MzYzCostRec> yzCostRecList)
		{
			// The cache is emptied first so rows from an earlier load do not mix with this one.
			ObservableCollection<MzYzCostRecViewModel> yzCostCacheList = this.YzCostCacheList;
			if (yzCostCacheList != null)
			{
				yzCostCacheList.Clear();
			}
			// yzCostRecList must not be null, because foreach throws on it.
			foreach (MzYzCostRec item in yzCostRecList)
			{
				MzYzCostRecViewModel costModel = new MzYzCostRecViewModel
				{
					Id = item.Id,
					YzCode = item.YzCode,
					HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
					FareType = item.FareType,
					ItemCode = item.ItemCode,
					ItemName = item.ItemName,
					CostCategoryId = item.CostCategoryId,
					Quantity = item.Quantity,
					OriginalNumber = item.Quantity,
					IsDb = item.IsDb,
					DbNames = item.DbNames,
					Price = item.Price,
					Spec = item.Spec,
					JiXing = item.JiXing,
					Unit = item.Unit,
					MeterFactor = new decimal?(NumberUtil.ToDecimal(item.MeterFactor, 1M)),
					MzMeterFactor = new decimal?(NumberUtil.ToDecimal(item.MzMeterFactor, 1M)),
					PharmacyId = item.PharmacyId,
					RetailPrice = new decimal?(NumberUtil.ToDecimal(item.RetailPrice)),
					ReceiveDeptId = item.ReceiveDeptId,
					Source = item.Source,
					Money = NumberUtil.GetTotalAmount(item.Price, item.Quantity, 2),
					RecipeCode = item.RecipeCode,
					MinPackageUnit = item.MinPackageUnit,
					MinPackageNum = new decimal?(NumberUtil.ToDecimal(item.MinPackageNum)),
					SelfFunded = item.SelfFunded
				};
				bool isDispart = false;
				// FareType 4 rows are never marked dispart. Other rows copy the flag from the
				// first open order with the same YzCode and a non-blank IsDispart, and only the
				// text "1" counts as true.
				if (costModel.FareType != 4)
				{
					// This is a dynamic lookup, so every OpenYiZhuDatas element must expose YzCode
					// and IsDispart members or the binder throws at run time.
					dynamic openYiZhu = Enumerable.FirstOrDefault<object>(OpenYiZhuDatas, (object x) => (((dynamic)x).YzCode == costModel.YzCode) && !string.IsNullOrWhiteSpace(((dynamic)x).IsDispart));
					isDispart = string.Equals(openYiZhu?.IsDispart?.ToString(), "1");
				}
				costModel.IsDispart = isDispart;
				// Cost rows are unique by YzCode plus ItemCode. A later row with the same pair
				// replaces the earlier one and moves to the end of the cache.
				MzYzCostRecViewModel mzYzCostRecViewModel = Enumerable.FirstOrDefault<MzYzCostRecViewModel>(YzCostCacheList, (MzYzCostRecViewModel x) => (x.YzCode == costModel.YzCode) && (x.ItemCode == costModel.ItemCode));
				if (mzYzCostRecViewModel != null)
				{
					YzCostCacheList.Remove(mzYzCostRecViewModel);
				}
				YzCostCacheList.Add(costModel);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ServiceDataToYiZhu(List<MzYzRecViewModel> yzRecList)
		{
			if (yzRecList == null)
			{
				return;
			}
			yzRecList.ForEach(delegate (MzYzRecViewModel x)
			{
				// Any value from MzYzRecSyncExecCall sets IsDispart. Only a null result clears it.
				x.IsDispart = MzYzRecSyncExecCall(x).HasValue;
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool YzIsHaveFare(out string msg)
		{
			msg = "";
			try
			{
				if ((this.YiZhuList == null) || (this.YiZhuList.Count == 0))
				{
					throw new Exception("医嘱不可为空");
				}
				if ((this.YzCostCacheList == null) || (this.YzCostCacheList == null))
				{
					throw new Exception("医嘱计费项目不可为空");
				}
				// Throwing inside the ForEach lambda ends the loop early. The catch below turns
				// the exception into msg and a false result.
				this.YiZhuList.ToList<MzYzRecViewModel>().ForEach(delegate (MzYzRecViewModel p)
				{
					List<MzYzCostRecViewModel> source = null;
					ObservableCollection<MzYzCostRecViewModel> yzCostCacheList = this.YzCostCacheList;
					if (yzCostCacheList != null)
					{
						source = yzCostCacheList.Where(x => x.YzCode == p.YzCode).ToList<MzYzCostRecViewModel>();
					}
					if ((source == null) || (source.Count == 0))
					{
						throw new Exception("医嘱【" + p.YzThing + "】无计费项目");
					}
				});
			}
			catch (Exception ex)
			{
				msg = ex.Message;
				return false;
			}
			return true;
		}

#if false // another version's withdrawal: nothing calls it; it reads inpatient order states (YzStatus "06"/"09"/"04", a text Status "9") and a RecipeCode the order does not carry
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UndoYz(bool isAll)
		{
			IEnumerable<MzYzRecViewModel> source;
			// For a selection, the status checks run in a fixed order. The first match alerts, and
			// nothing is withdrawn.
			if (!isAll)
			{			
				source = YiZhuList.ToList().Where(p => p.IsSelect == true);
				if ((source == null) || (source.Count() == 0))
				{
					Fragment.ParentFragment?.Messager?.Info("请勾选需要撤销的医嘱");
				}
				else if (source.Where(p => p.YzStatus == "06").Count() > 0)
				{
					RenneZa.His.Common.WdWinUtils.Alert("选中医嘱包含已停止医嘱，不允许撤销！");
				}
				else if (source.Where(p => p.YzStatus == "09").Count() > 0)
				{
					RenneZa.His.Common.WdWinUtils.Alert("选中医嘱包含自动停嘱医嘱，不允许撤销！");
				}
				else if (source.Where(p => p.YzStatus == "04").Count() > 0)
				{
					RenneZa.His.Common.WdWinUtils.Alert("选中医嘱包含已执行医嘱，不允许撤销！");
				}
				else if (source.Where(p => p.Status == "9").Count() > 0)
				{
					RenneZa.His.Common.WdWinUtils.Alert("选中医嘱包含停嘱未发送医嘱，不允许撤销！");
				}
				else
				{
					List<string> yzCodeList = source.Select(p => p.YzCode).ToList();
					List<string> recipeCodeList = YzCostCacheList.Where(x => yzCodeList.Contains(x.YzCode)).Select(p => p.RecipeCode).Distinct().ToList();
					List<string> checkYzCode = YzCostCacheList.Where(x => (x.FareType == 2 || x.CostCategoryId == 123) && recipeCodeList.Contains(x.RecipeCode)).Select(p => p.YzCode).Distinct()
						.ToList();

					// The list handed to UndoYz is the selected orders plus the orders in
					// checkYzCode, which share a recipe with a selected order and are withdrawn
					// together with it.
					List<MzYzRecViewModel> list = YiZhuList.ToList().Where(x => yzCodeList.Contains(x.YzCode) || checkYzCode.Contains(x.YzCode)).ToList<MzYzRecViewModel>();
					Fragment.UndoYz?.Invoke(list);
				}
				return;
			}
			// The all path takes only Status "9" orders, the same status the selected path
			// refuses.
			source = YiZhuList.ToList().Where(p => p.Status == "9");
			if ((source == null) || (source.Count() == 0))
			{
				RenneZa.His.Common.WdWinUtils.Alert("没有可撤销的医嘱");
				return;
			}
			Fragment.UndoYz?.Invoke(source.ToList());
		}
#endif

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool YiZhuIsHaveEmptyItem(List<MzYzRecViewModel> yzList, out string msg)
		{
			msg = "验证通过";
			// A null or empty list returns false and leaves msg at its pass text.
			if ((yzList == null) || (yzList.Count == 0))
			{
				return false;
			}
			foreach (MzYzRecViewModel mzYzRecViewModel in yzList)
			{
				if (string.IsNullOrWhiteSpace(mzYzRecViewModel.YzThing))
				{
					// The first failing order becomes the selected item, and the orders after it
					// are not checked.
					this.SelectedYiZhuItem = mzYzRecViewModel;
					msg = "医嘱名称不可为空";
					return false;
				}
				// Only YzTypeCode "1" or "2" need a known route, a known frequency and a positive
				// single dose. Other types only need a name.
				if ((string.Equals(mzYzRecViewModel.YzTypeCode, "1")) || (string.Equals(mzYzRecViewModel.YzTypeCode, "2")))
				{
					if (mzYzRecViewModel.DrugWayCode == null || !this.GyTuJinMap.ContainsKey(mzYzRecViewModel.DrugWayCode))
					{
						this.SelectedYiZhuItem = mzYzRecViewModel;
						msg = "医嘱【" + mzYzRecViewModel.YzThing + "】未选择服药途径";
						return false;
					}
					if (mzYzRecViewModel.FrequenceCode == null || !this.GyPinLvMap.ContainsKey(mzYzRecViewModel.FrequenceCode))
					{
						this.SelectedYiZhuItem = mzYzRecViewModel;
						msg = "医嘱【" + mzYzRecViewModel.YzThing + "】未选择服药频率";
						return false;
					}
					if (mzYzRecViewModel.SingleNum <= 0M)
					{
						this.SelectedYiZhuItem = mzYzRecViewModel;
						msg = "医嘱【" + mzYzRecViewModel.YzThing + "】单次剂量不可为空";
						return false;
					}
					decimal? minPackageNum = mzYzRecViewModel.MinPackageNum;
					int num = 0;
					// A null MinPackageNum passes. Only a present value of zero or less fails,
					// e.g. 0 or -1.
					if ((minPackageNum.GetValueOrDefault() <= num) && (minPackageNum != null))
					{
						this.SelectedYiZhuItem = mzYzRecViewModel;
						msg = "医嘱【" + mzYzRecViewModel.YzThing + "】话价计算为空，检查用药剂量";
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Only index values 1, 2, 3, 4, 9, 13 and 14 move focus. Any other value does nothing.
		/// </summary>
		private void FocuseMoveNext(int index)
		{
			if (this.SelectedYiZhuItem == null)
			{
				return;
			}
			if (index == 1)
			{
				this.YzTypeChange();
				return;
			}
			if (index == 2)
			{
				this.YzThingsChange();
				return;
			}
			if (index == 3)
			{
				this.YzTuJingChange();
				return;
			}
			if (index == 4)
			{
				this.YzPingLvChange();
				return;
			}
			if (index == 9)
			{
				this.YzExecuteDeptChange();
				return;
			}
			if (index == 13)
			{
				this.YzCheckPartChange();
				return;
			}
			if (index != 14)
			{
				return;
			}
			this.YzSpecUseChange();
		}


		/// <summary>
		/// Focus goes to the first visible field in this fixed order. At most one Focuse flag is
		/// set per call, and none if no field is visible.
		/// </summary>
		private void YzTypeChange()
		{
			MzYzRecViewModel selectedYiZhuItem = this.SelectedYiZhuItem;
			if (selectedYiZhuItem == null)
			{
				return;
			}
			if (selectedYiZhuItem.IsYZThingVis)
			{
				selectedYiZhuItem.YzThingFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsDrugWayVis)
			{
				selectedYiZhuItem.DrugWayFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsFrequenceVis)
			{
				selectedYiZhuItem.FrequenceFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsSingleNumVis)
			{
				selectedYiZhuItem.SingleNumFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsLiaoChengVis)
			{
				selectedYiZhuItem.LiaoChengFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsFuShuVis)
			{
				selectedYiZhuItem.FuShuFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsTotalNumVis)
			{
				selectedYiZhuItem.TotalNumFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsPiShiVis)
			{
				selectedYiZhuItem.PiShiFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsRecvDeptVis)
			{
				selectedYiZhuItem.RecvDeptFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsRecvDeptVis)
			{
				selectedYiZhuItem.AssistexecDeptFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsExpeditedVis)
			{
				selectedYiZhuItem.IsExpeditedFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsDoctorZTVis)
			{
				selectedYiZhuItem.DocZhuTuoFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsCheckBodyVis)
			{
				selectedYiZhuItem.CheckBodyFoucse = true;
				return;
			}
			if (selectedYiZhuItem.IsSpecialUsageVis)
			{
				selectedYiZhuItem.SpecialUseFoucse = true;
				return;
			}
			if (selectedYiZhuItem.IsSendDateVis)
			{
				selectedYiZhuItem.SendDateFoucse = true;
				return;
			}
			if (selectedYiZhuItem.IsSelfFundedVis)
			{
				selectedYiZhuItem.SelfFundedFocuse = true;
				return;
			}
			if (selectedYiZhuItem.IsLongPrescriptionVis)
				selectedYiZhuItem.IsLongPrescriptionFocuse = true;
		}
	}
}
