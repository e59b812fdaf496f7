/*
 * Posts a new item with a quantity to the selected package on the service, then reflects it
 * locally by adding a row to the detail list and its cost to the running total. The item code is
 * kept in a local before the selection is cleared, because the local update and lookup depend on
 * it. Any exception is shown through the messenger as an error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class PortfolioItemsManageViewModel : ListViewModel<System.Dynamic.ExpandoObject>
    {
        private async Task CreateItemAsync(string quantityText)
        {
            try
            {
                // Empty or non-numeric text falls back to a quantity of 1.
                if (!int.TryParse(quantityText, out int n))
                    n = 1;
                var packageItemId = PackageItemRow.Rkey;

                var header = new
                {
                    itemCode = (string)ZhenLiaoItem.itemCode.ToString()
                };

                await ServiceRequestV2.Post("CreatePortfolioItems")
                    .Add("package_id", packageItemId)
                    .Add("item_code", header.itemCode)
                    .Add("qty", n)
                    .RequestAsync();

                ZhenLiaoItem = null;
                LoadItemDetails(packageItemId.ToString());

                // The item is found again by its saved code because the selection was cleared
                // above.
                var zhenLiaoDataSelected = ZhenLiaoDatas.FirstOrDefault(o => o.itemCode == header.itemCode);
                dynamic newItem = new System.Dynamic.ExpandoObject();
                // The unit price is rounded to two decimals before multiplying, so a quantity of 3
                // at 12.341 gives 36.02.
                newItem.amount_total_real = n * decimal.Parse(zhenLiaoDataSelected.amount_unit.ToString("0.00"));
                newItem.itemCode = zhenLiaoDataSelected.itemCode;
                newItem.itemName = zhenLiaoDataSelected.itemName;
                newItem.amount_unit = zhenLiaoDataSelected.amount_unit;
                newItem.qty = n;
                newItem.itemClass = zhenLiaoDataSelected.itemClass;

                TotalMoney += newItem.amount_total_real;
                ItemDetailDatas.Add(newItem);

                Messager?.Send(UserMsg.GetResourceString("S_0045"), IconType.Info);
            }
            catch (Exception e)
            {
                Messager?.Send(e.Message, IconType.Error);
            }
        }
    }
}
