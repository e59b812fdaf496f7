/*
 * Prepares the history-visit window: builds lookup dictionaries for order type, executing
 * department, drug route and frequency, sets a date range and a date-span choice, then loads the
 * first page of visit records, all behind a loading indicator with errors reported through
 * ShowErrorMsg.
 */
#pragma warning disable 108
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using RenneZa.Common.Util;
using RenneZa.Api.V2;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using Renneza.Service.Client;

using RenneZa.Calling.Core;
using System.Windows;
using RenneZa.His.Common.HisCache;
using RenneZa.DocView;
using RenneZa.Emr.View;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;
using System.Windows.Controls;

using RenneZa.His.YiBao;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
	public partial class MenZhenLiShiJiuZhenWindowModel : ListViewModel<object>
	{
		internal async void InitData()
		{
			try
			{
				Loading?.Show();
				// The order-type list is requested only when the shared cache is null or empty,
				// and is stored back so later windows reuse it.
				if (CommDataCache.MzYiZhuLeiXingList == null || CommDataCache.MzYiZhuLeiXingList.Count == 0)
				{
					CommDataCache.MzYiZhuLeiXingList = await ServiceRequestV2.Get(aae.acn(76805)).Arg(aae.acn(20271), SysConstant.MZ.ToString()).RequestList<GyDictYzType>(aae.acn(15328));
				}
				YzlxDict = CommDataCache.MzYiZhuLeiXingList.ToDictionary<GyDictYzType, object, object>((GyDictYzType e) => e.ItemCode, (GyDictYzType e) => e.ItemName);
				ZxksDict = HisLocalCacheUtil.HospitalDeptsByAttr(aae.acn(15194)).ToDictionary<object, object, object>((object e) => ObjectPropertyExtension.GetProperty(e, aae.acn(353)), (object e) => ObjectPropertyExtension.GetProperty(e, aae.acn(363)));
				// With the null-conditional, a null cache list leaves this dictionary null;
				// duplicate keys make ToDictionary throw, which the catch reports.
				GyCodeDict = CommDataCache.DrugWayList?.ToDictionary<object, object, object>((object e) => ObjectPropertyExtension.GetProperty(e, aae.acn(12771)), (object e) => ObjectPropertyExtension.GetProperty(e, aae.acn(128)));
				YzplDict = CommDataCache.FrequenceList?.ToDictionary<object, object, object>((object e) => ObjectPropertyExtension.GetProperty(e, aae.acn(15254)), (object e) => ObjectPropertyExtension.GetProperty(e, aae.acn(792)));
				// Covers the start of the day seven days ago through the end of today.
				StartTime = DateTimeUtil.DateTimeToStart(DateTime.Now).AddDays(-7.0);
				EndTime = DateTimeUtil.DateTimeToEnd(DateTime.Now);
				DateSpanDatas = new Dictionary<object, object>
				{
					[3] = aae.acn(15092),
					[4] = aae.acn(76817),
					[5] = aae.acn(43297),
					[6] = aae.acn(15141)
				};
				// A failed parse leaves index at 0, which takes the default branch.
				Int32.TryParse(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100187, aae.acn(13068)), out var index);
				// Only 3 to 6 match DateSpanDatas keys; DateIndex is the zero-based position, e.g.
				// 5 gives DateIndex 2.
				if (index > 2 && index < 7)
				{
					SelectDateSpanType = index;
					DateIndex = index - 3;
				}
				else
				{
					SelectDateSpanType = 3;
					DateIndex = 0;
				}
				OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatas(aae.acn(10416));
				base.PageSize = 50;
				await LoadJiuZhenRec(null);
			}
			catch (Exception ex)
			{
				ShowErrorMsg(ex);
			}
			finally
			{
				// Runs on success or failure, so the indicator never stays visible.
				Loading?.Hide();
			}
		}
	}
}
