/*
 * Loads the detail rows of a combo item from the "/dicts/details" service and turns each into a
 * dynamic row in ItemDetailDatas. A row whose ProjectCode matches an entry in ZhenLiaoDatas takes
 * that entry's fields and a computed Price, and only those prices add up to TotalMoney.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class PortfolioItemsManageViewModel : ListViewModel<ExpandoObject>
	{
		private async Task LoadItemDetailsByItemKey(string itemKey)
		{
			try
			{
				List<GyDictZtDetail> list = await Renneza.Service.Client.ServiceRequestV2.Get("/dicts/details").Arg("itemKey", itemKey).RequestList<GyDictZtDetail>("按名称取组套明细集合");
				ItemDetailDatas = new ObservableCollection<dynamic>();
				decimal totalPrice = 0m;
				// A null result counts as an empty list, giving no rows and a total of zero.
				foreach (GyDictZtDetail item in list ?? new List<GyDictZtDetail>())
				{
					long? quantity = item.Quantity;
					dynamic project = (from f in ZhenLiaoDatas
					where f.ProjectCode == item.ProjectCode
					select f).FirstOrDefault();
					dynamic detailRow = new ExpandoObject();
					// An unmatched row keeps only its code and quantity, has no Price and stays
					// out of the total.
					if (project == null)
					{
						detailRow.ProjectCode = item.ProjectCode;
						detailRow.Quantity = quantity;
						detailRow.NewProject = false;
					}
					else
					{
						try
						{
							// The price is first formatted to two decimals, so a quantity of 3 at
							// 12.346 gives 12.35 and a Price of 37.05.
							detailRow.Price = quantity * decimal.Parse(project.OriginalPrice.ToString("0.00"));
						}
						catch (Exception)
						{
							IMessager messager = base.Messager;
							if (messager != null)
							{
								messager.Warning($"提示：目前在【走费项目】管理中没有找到名称为【{project.SpecificationUnit}】其匹配的项目 ，\n仅以单价0.00导入组套明细！");
							}
							detailRow.Price = 0;
						}
						detailRow.ProjectCode = project.ProjectCode;
						detailRow.SpecificationUnit = project.SpecificationUnit;
						detailRow.OriginalPrice = project.OriginalPrice;
						detailRow.Quantity = quantity;
						detailRow.Category = project.Category;
						detailRow.NewProject = true;
						totalPrice += detailRow.Price;
					}
					ItemDetailDatas.Add(detailRow);
				}
				if (totalPrice > 0m)
				{
					// This takes the first row in the list, which need not be a priced one.
					ItemDetailRow = ItemDetailDatas[0];
				}
				TotalMoney = totalPrice;
			}
			catch (Exception ex)
			{
				IMessager messager2 = base.Messager;
				if (messager2 != null)
				{
					// TotalMoney is set only after the loop, so after a failure it keeps its
					// previous value.
					messager2.Send(ex.Message, IconType.Error);
				}
			}
		}
	}
}
