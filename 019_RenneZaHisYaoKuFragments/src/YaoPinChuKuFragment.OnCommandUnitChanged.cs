/*
 * Converts a checked row's sales and stock quantities between its minimum unit and its larger
 * unit, using the row's unit rate, and formats the results to two decimals.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    ///销售出库
    /// </summary>
    public partial class YaoPinChuKuFragment : FragmentList
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandUnitChanged(object obj)
        {
            dynamic arg = obj;
            // A null argument or an unchecked row is left unchanged.
            if (arg?.is_checked == true)
            {
                int unitRate = int.Parse(arg.asr_unit_rate + "");
                // This sets is_min_unit to whether the sales unit matches the minimum unit, and
                // that value picks the direction.
                if (arg.is_min_unit = string.Equals(arg.sales_unit, arg.min_unit))
                {
                    // Converting to the minimum unit multiplies, so at rate 10 a value of 2.00
                    // becomes 20.00.
                    arg.sales_num = string.Format("{0:0.00}", decimal.Parse(arg.sales_num) * unitRate);
                    arg.stock_num = string.Format("{0:0.00}", decimal.Parse(arg.stock_num) * unitRate);
                    return;
                }
                // Otherwise the values are divided, so 20.00 at rate 10 becomes 2.00, and a rate
                // of zero throws.
                arg.sales_num = string.Format("{0:0.00}", decimal.Parse(arg.sales_num) / unitRate);
                arg.stock_num = string.Format("{0:0.00}", decimal.Parse(arg.stock_num) / unitRate);
            }
        }
    }
}
