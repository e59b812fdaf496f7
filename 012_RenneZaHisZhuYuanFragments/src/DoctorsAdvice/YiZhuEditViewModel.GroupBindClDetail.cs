/*
 * Adds fee records for each item of a drug combination group to an order row when a module
 * parameter check passes. Group members come from a cached table filtered by the group id. Each
 * member is matched by item code against OpenYiZhuDatas, which supplies prices, units and specs.
 * Unmatched members only raise a warning, and matched ones are appended to yzRow.YzFareDatas as
 * group-bound fees.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void GroupBindClDetail(PatientYiZhuRec yzRow, string groupId)
		{
			// Nothing happens unless HaveHisParam returns true for SYS_PA_100164 with these
			// arguments.
			if (HisModule.HaveHisParam(this.ModuleId, HisSysParam.SYS_PA_100164, "0", "", false))
			{
				Dictionary<string, object> queryArgs = new Dictionary<string, object>();
				queryArgs["3001"] = groupId;
				// A null cache result becomes an empty list, so the loop simply does nothing.
				List<object> groupItems = (List<object>)HisLocalCacheUtil.LoadTableData("yzjcsj_df_yyxh_zh", queryArgs, "") ?? Enumerable.ToList<object>(new object[0]);
				foreach (dynamic groupItemSource in groupItems)
				{
					// If ItemCodes is null, its string is null and only a data item whose ItemCode
					// is null can match.
					dynamic dataItem = Enumerable.FirstOrDefault<object>(OpenYiZhuDatas, (object w) => ((dynamic)w).ItemCode == groupItemSource.ItemCodes?.ToString());
					if (dataItem == null)
					{
						// With no Messager set, an unmatched member is skipped silently.
						IMessager messager = this.Messager;
						if (messager != null)
						{
							messager.Warning(string.Format("药物组合:{0},其中药物:{1} 已经开过医嘱！", groupId, (object)groupItemSource.ItemCodes?.ToString()));
						}
					}
					else
					{
						// Quantity comes from the group row; all other item details come from the
						// matched data item. Each record gets a new snowflake id.
						ZyYzCostRecExt zyYzCostRecExt = new ZyYzCostRecExt
						{
							IsFareRowEdit = false,
							IsFareQuantEdit = true,
							IsPriceEdit = false,
							IsFareDbData = false,
							CaiWuType = (string)dataItem.FeeType,
							RegisterId = PatientInfo.RegisterId,
							Virtue = this.YiZhuType,
							YzNo = yzRow.YzNo,
							Flag = 0,
							FareType = 56,
							ItemCode = (string)dataItem.ItemCode,
							ItemName = (string)dataItem.ItemName,
							CostCategoryId = (long)dataItem.ExpUnitDict,
							UnitId = long.Parse(dataItem.PackUnitDict.ToString()),
							UnitName = (string)dataItem.PackUnitName,
							Price = decimal.Parse(dataItem.PackageRetailPrice.ToString("")),
							DbId = "",
							DbNames = "",
							Farely = "0",
							IsSeries = new bool?(false),
							Quantity = (decimal)groupItemSource.FareNumberItem,
							DictMeterFactor = decimal.Parse(dataItem.PackageItem?.ToString() ?? "0"),
							PriceTang = 0,
							Spec = (string)dataItem.FareItemSpecs,
							Jx = (string)dataItem.MedicineFormulation,
							YzFareId = SnowflakeTool.NextId(),
							RecvDeptMap = yzRow.RecvDeptDict,
							ReceiveDeptId = (long)dataItem.OpenOfficeDict,
							IsGroupBinding = true
						};
						zyYzCostRecExt.RetailPrice = zyYzCostRecExt.Price;
						// Nothing here checks for existing records, so each call appends new
						// entries.
						yzRow.YzFareDatas.Add(zyYzCostRecExt);
					}
				}
			}
		}
	}
}
