/*
 * Recomputes each row of ListData for display in units drawn from source: quantity becomes text,
 * price and cost are scaled or divided into per-unit values, the unit choices are narrowed to
 * those the source model offers, and the row's inventory is updated from the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using RenneZa.His.Common;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Controls;
using System.Windows.Input;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinRuKuFragment : RenneZa.Common.Fragments.FragmentList
    {
        /// <summary>
        /// 根据单元获取对应单元的物品
        /// </summary>
        private void RetriveItemsInUnit(dynamic source)
        {
            ListData = ListData.Select(item =>
            {
                item.ItemQty = item.ItemQty + "";
                item.Item = item.DisplayText;
                int factor = 0, qty = 0;
                // When Factor parses and the row is already in its base unit, price and cost are
                // multiplied by it; factor 10 and price 2.5 gives "25".
                if (int.TryParse(item.Factor + "", out factor) && string.Equals(item.Unit, item.BaseUnit))
                {
                    item.ItemPrice = string.Format("{0}", factor * (decimal)item.ItemPrice);
                    item.ItemCost = string.Format("{0}", factor * (decimal)item.ItemCost);
                }
                decimal price = 0, cost = 0;
                // Price and Cost are divided by the quantity, so Cost 30 with quantity 4 gives
                // "7.5"; a zero quantity gives "0" rather than dividing by zero.
                if (int.TryParse(item.ItemQty + "", out qty))
                {
                    if (decimal.TryParse(item.Price + "", out price))
                    {
                        if (qty == 0)
                            item.ItemPrice = "0";
                        else
                            item.ItemPrice = string.Format("{0}", price / qty);
                    }
                    if (decimal.TryParse(item.Cost + "", out cost))
                    {
                        if (qty == 0)
                            item.ItemCost = "0";
                        else
                            item.ItemCost = string.Format("{0}", cost / qty);
                    }
                }
                item.UnitVisible = false;
                // A source unit is kept only if the row has the same key and the number before '*'
                // in the source value is at least the row's; Convert.ToDecimal throws if that part
                // is not numeric.
                Dictionary<object, object> units = ((IEnumerable<KeyValuePair<object, object>>)source.Model.Units)
                    .Where(u => ((IEnumerable<KeyValuePair<object, object>>)item.Units).Any(d => Equals(u.Key, d.Key) && Convert.ToDecimal(u.Value.ToString().Split('*')[0]) >= Convert.ToDecimal(d.Value.ToString().Split('*')[0])))
                    .ToDictionary(u => u.Key, u => u.Value);
                item.Units = units;
                // ItemUnit is the kept unit whose key matches the inventory's unit, or a default
                // pair when none matches.
                item.ItemUnit = units.FirstOrDefault(u => u.Key.ToString() == item.Inventory[HisConst.UnitKey].ToString());
                // The unit picker shows only when more than one choice remains.
                item.UnitVisible = units.Count > 1;
                item.ItemVisible = true;
                HisUtils.UpdateInventory(item.Inventory, item);
                return item;
            });
        }
    }
}
