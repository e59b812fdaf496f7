/*
 * Converts a checked row's quantity and applied quantity between its unit and base unit, then
 * refreshes the totals.
 */
using RenneZa.His.Models;
using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using System.Windows.Controls;
using RenneZa.Controls;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoFangShenLingFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoFangShenLingFragment : FragmentList
    {
        private void OnCommandUnitChanged(dynamic obj)
        {
            // Null or unchecked rows are left unchanged and totals are not recomputed.
            if (obj?.IsChecked == true)
            {
                int ratio = int.Parse(obj.ConversionRate + "");
                // Stores whether the row now uses its base unit; if so both quantities are
                // multiplied by the rate (rate 10 turns 2 into 20), otherwise divided (20 back to
                // 2).
                if (obj.IsBaseUnit = string.Equals(obj.Unit, obj.BaseUnit))
                {
                    obj.Quantity = string.Format("{0}", decimal.Parse(obj.Quantity + "") * ratio);
                    obj.ApplyQuantity = string.Format("{0}", decimal.Parse(obj.ApplyQuantity + "") * ratio);
                }
                else
                {
                    obj.Quantity = string.Format("{0}", decimal.Parse(obj.Quantity + "") / ratio);
                    obj.ApplyQuantity = string.Format("{0}", decimal.Parse(obj.ApplyQuantity + "") / ratio);
                }
                // Recomputes totals from the converted quantities.
                OnCommandStatistics(null);
            }
        }
    }
}
