/*
 * Adds a blank editable fee row and loads a patient's existing charge details for a time range.
 * OnAddFare appends the new row to FareInfoDatas and makes it current. LoadData queries charges by
 * RegisterId, sorts them by CreateTime and marks them read-only.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
	public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
	{
		public async void OnAddFare()
		{
			ZyPrescriptionDetailExt zyPaymentMxExt = new ZyPrescriptionDetailExt();
			ClearRowData(zyPaymentMxExt);
			zyPaymentMxExt.IsFareRowEdit = true;
			zyPaymentMxExt.IsPriceEdit = IsPriceEdit;
			zyPaymentMxExt.ProjectNameFocus = true;
			zyPaymentMxExt.ItemType = "其它费用";
			zyPaymentMxExt.IsDbData = false;
			zyPaymentMxExt.ItemName = "";
			zyPaymentMxExt.ItemCode = "";
			zyPaymentMxExt.Quantity = 1;
			zyPaymentMxExt.IsBaby = "西药";
			// Awaited first, so FareItemDatas is set and the row is added only after the cache
			// refresh finishes.
			await HisLocalCacheUtil.WaitRefreshed();
			FareItemDatas = YiZhuDatas;
			FareInfoDatas.Add(zyPaymentMxExt);
			FareInfoRow = zyPaymentMxExt;
		}

		public async Task<List<ZyPrescriptionDetailExt>> LoadData(long beginTime, long endTime)
		{
			try
			{
				Loading?.Show();
				List<ZyPrescriptionDetailExt> list = new List<ZyPrescriptionDetailExt>((from u in await ServiceRequestV2.Get("/HisCharge/QueryZyChargeDtlList").Arg("inpatientNo", PatientInfo.RegisterId).Arg("beginTime", beginTime.ToString())
					.Arg("endTime", endTime.ToString())
					.RequestList<ZyPrescriptionDetailExt>("data")
					orderby u.CreateTime
					select u) ?? Enumerable.Empty<ZyPrescriptionDetailExt>());
				foreach (ZyPrescriptionDetailExt item in list ?? new List<ZyPrescriptionDetailExt>())
				{
					// A non-zero Sign picks one type; with Sign zero, CostCategoryId "Z" picks
					// another and any other value a third.
					item.ItemType = ((item.Sign != 0) ? "药品" : ((!"Z".Equals(item.CostCategoryId)) ? "医嘱诊疗" : "西药"));
					// Takes the first entry whose yzCode equals the row's ItemCode; without a
					// match, UnitName keeps the value the service returned.
					dynamic matched = YiZhuDatas.FirstOrDefault((dynamic yi) => yi.yzCode == item.ItemCode);
					if (matched != null)
					{
						item.UnitName = matched.PackageUnitCode;
					}
					item.IsDbData = true;
					item.IsFareRowEdit = false;
					item.IsPriceEdit = false;
				}
				return list;
			}
			catch (Exception ex)
			{
				WdWinUtils.Alert(ex.Message, "提示");
				// On any failure the message is shown and null is returned, so callers must handle
				// null.
				return null;
			}
			finally
			{
				Loading?.Hide();
			}
		}
	}
}
