/*
 * Checks an order's fee row against the minimum and maximum prices stored in the locally cached
 * stock drug table, and holds the view model's small command handlers. The price check returns an
 * empty string for no warning, or one message naming the breached bound. The other handlers close
 * the fragment, clear the edit row's open flag, filter rows by status and type, and paste orders
 * for a chosen date.
 */
using System;
using System.Collections.Generic;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using Dict = System.Collections.Generic.Dictionary<string, object>;
using Fragment = System.Dynamic.ExpandoObject;
using System.Dynamic;
using RenneZa.His.Models.Db;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
using RenneZa.His.Dip;
using RenneZa.His.YiBao.Api;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<Fragment>
    {
        private string CheckPriceChanged(PatientYiZhuRec yzRow, ZyYzCostRecExt rowData)
        {
            string result = "";
            // An empty result means no warning: the check is skipped when the flag is off, there
            // is no fee row, or its ItemCode is empty.
            if (!IsChangeFareOfZhenLiao || rowData == null || "".Equals(DataUtil.DynamicValueByKey(rowData, "ItemCode")))
            {
                return result;
            }

            // Only rows whose type name is 西药 with FareType 4 are checked; any other row returns
            // an empty string.
            if ("西药".Equals(this.RowTypeName(yzRow)) && rowData.FareType == 4)
            {
                var stockWestDrugItem = HisLocalCacheUtil.LoadTableData("GyDictStockWestDrug", new Dict { ["ItemCode"] = rowData.ItemCode }, "");
                dynamic entity = stockWestDrugItem == null ? null : stockWestDrugItem[0];
                if (entity == null)
                {
                    return result;
                }

                decimal minPrice = 0,
                    maxPrice = 0;
                // A value that fails to parse stays 0, and a bound of 0 is not enforced.
                decimal.TryParse(Convert.ToString(entity.MinPrice), out minPrice);
                decimal.TryParse(Convert.ToString(entity.MaxPrice), out maxPrice);

                var realPrice = rowData.RetailPrice;
                var itemName = yzRow.ItemNames + "的" + rowData.ItemName;
                // The minimum is tested first, so only one message is produced. With min 10 and
                // max 20, a price of 8 gives the minimum message, 25 gives the maximum message,
                // and 15 gives none.
                if (minPrice > 0 && realPrice < minPrice)
                {
                    result = $"‘{itemName}’医保自定义价比实际价低,见下方最低价《{minPrice}》";
                }
                else if (maxPrice > 0 && realPrice > maxPrice)
                {
                    result = $"‘{itemName}’医保自定义价比实际价高,见下方最高价《{maxPrice}》";
                }
            }
            return result;
        }

        private void ExecuteCloseFragment(object p)
        {
            CloseFragment();
        }

        private void ExecuteCloseEditItem(object p)
        {
            var row = YiZhuEditRow;
            if (row == null) return;
            row.DocZhuTuoFocuseOpen = false;
        }

        private bool IsActiveYiZhu(PatientYiZhuRec a)
        {
            // A row counts when its Status is neither 7 nor 8 and its Virtue equals the current
            // YiZhuType.
            return (a.Status != 7) && (a.Status != 8) && (a.Virtue == YiZhuType);
        }

        private void ExecutePasteYiZhu(DateTime? date)
        {
            // A null date does nothing; no paste is attempted.
            if (!date.HasValue) return;
            PasteYiZhu(date.Value);
        }
    }
}
