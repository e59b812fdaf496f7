/*
 * Prices a dynamic stock-out row and attaches its batch choices. Price and TradePrice are first
 * multiplied by the quantity when the drug and package units match, then set to the per-unit value
 * from package size when that parses. Next, Model.Units entries whose value equals the row's
 * drug_unit become its batches and matched batch, and DrugInfo is copied into the row by
 * FillDynamicModel.
 */
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinChuKuFragment
    {

        /// <summary>
        /// 判断并构建批次
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private dynamic SelDrugBatch(dynamic item)
        {
            int drugNum;
            int pckNum;
            if (int.TryParse(item.presc_num + "", out drugNum) && string.Equals(item.drug_unit, item.pck_unit))
            {
                // Price becomes a two-decimal string, e.g. 3 × 2.5 gives "7.50".
                item.Price = string.Format("{0:F2}", drugNum * (decimal)item.Price);
                item.TradePrice = string.Format("{0:F2}", drugNum * (decimal)item.TradePrice);
            }

            // When both blocks apply, these results replace the ones above, e.g. retail_price 12
            // over pck_size 4 gives "3.00".
            if (int.TryParse(item.pck_size + "", out pckNum))
            {
                decimal retailPrice;
                if (decimal.TryParse(item.retail_price + "", out retailPrice))
                    item.Price = string.Format("{0:F2}", retailPrice / pckNum);
                decimal tradePrice;
                if (decimal.TryParse(item.trade_price + "", out tradePrice))
                    item.TradePrice = string.Format("{0:F2}", tradePrice / pckNum);
            }

            item.HasMuti = false;
            //当前可用的批次
            Dictionary<dynamic, dynamic> currInventory = Model.Units.Where(x => x.Value == item.drug_unit + "")
                                                                   .ToDictionary(a => a.Key, a => a.Value);
            item.Batchs = currInventory;
            // Keys are compared as strings, and a row with no matching batch gets a default entry.
            item.SelBatch = currInventory.FirstOrDefault(a => a.Key.drug_batch_no + "" == item.drug_batch_no + "");
            item.HasMuti = currInventory.Count > 1;
            // Choice needs both several batches and matching units.
            item.Choice = currInventory.Count > 1 && string.Equals(item.pck_unit, item.drug_unit);
            RenneZa.His.YaoKu.Common.Commons.FillDynamicModel(item, item.DrugInfo);

            return item;
        }
    }
}
