/*
 * Fills one dynamic receiving line from a selected drug record. It copies the record's fields,
 * then derives a stock cost and a retail price. Batch prices can replace these, and an enabled
 * markup percentage can raise the retail price. Finally it sets the unit choices, price, edit and
 * focus flags, and amount, and moves focus on.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YaoKu.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药品入库
    /// </summary>
    public partial class YaoPinRuKuViewModel : ListViewModel<dynamic>
    {
        internal void FillModelWithDrug(dynamic item, dynamic value)
        {
            // A record with an empty Code only sets a warning and leaves the line untouched.
            if (string.IsNullOrEmpty(value.Code))
            {
                Message = "零售入库时，厂家编号和商品编号不能相同。";
                MessageLevel = IconType.Warning;
                return;
            }
            Commons.FillDynamicModel(item, value);


            // Unit prices are scaled by Ratio, e.g. Ratio 10 × KuCunPrice 2.5 gives 25.
            decimal kucunjia = (int)value.Ratio * (decimal)value.KuCunPrice;//库存进价；
            decimal kucunlingshou = (int)value.Ratio * (decimal)value.KuCunSalePrice;//库存零售价
            var batchPrice = NumberUtil.ToDecimal(value.BatchPrice, 0);
            // A nonzero batch cost replaces the derived cost; a batch sale price applies only if
            // it is also nonzero.
            if (batchPrice != 0)
            {
                kucunjia = batchPrice;
                var batchSalePrice = NumberUtil.ToDecimal(value.BatchSalePrice, 0);
                kucunlingshou = batchSalePrice != 0 ? batchSalePrice : kucunlingshou;
            }
            if (IsEnableDrugAddition)
            {
                int priceAdd = GetDrugAddition(value, kucunjia);
                item.Addition = priceAdd;
                item.AdditionTip = $"按比例增加已启用，比例为{priceAdd}％,请注意。";
                // At 100% the retail price is only raised to cost when it is lower. Above 100% it
                // becomes cost × percentage, e.g. 25 × 120% = 30.
                if (priceAdd == 100 && kucunjia > kucunlingshou)
                {
                    kucunlingshou = kucunjia * 10000 / 10000;
                }
                else if (priceAdd > 100)
                {
                    kucunlingshou = kucunjia * priceAdd * 100 / 10000;
                }
            }
            else
                item.Addition = 100;


            item.Tip1 = $"({kucunjia})";
            item.Tip2 = $"({kucunlingshou})";


            item.IsEnableBatchPrice = false;
            var priceList = Units.Where(x => x.Value == item.DrugId).ToDictionary(x => x.Key, x => x.Value);
            // The line carries its drug's id under the name Validate groups the lines by.
            item.yaopc_id = item.DrugId;

            item.ZhanKai = priceList;
            item.Price = value.DrugPrice;

            item.ZhanKaiPrice = priceList.FirstOrDefault(x => x.Key == item.Unit);
            // Unit switching is enabled only when the drug has more than one unit entry.
            item.IsEnableBatchPrice = priceList.Count > 1;

            item.IsEnableEdit = true;
            item.FocusProperty = "Price".Equals(value.FocusProperty?.ToString());
            HisUtils.SetAmount(item.Amount, item);
            FocusUtil.MoveFocusToNext();
        }
    }
}
