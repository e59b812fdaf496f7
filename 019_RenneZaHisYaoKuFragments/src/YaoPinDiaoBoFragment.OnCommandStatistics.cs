using RenneZa.Common;
using RenneZa.Common.Fragments;
using System;
using System.Windows.Controls;
using RenneZa.Common.Controls;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.Controls;
using System.Windows;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药品调拨界面
    /// </summary>
    public partial class YaoPinDiaoBoFragment : FragmentList
    {
        private void OnCommandStatistics(object obj)
        {
            decimal costTotal = 0;
            decimal retailTotal = 0;
            if (this.Model.Items != null)
            {
                foreach (dynamic d in this.Model.Items)
                {
                    // The typed Quantity (checked by Validate) at the picked drug's Cost and Retail. Quantity must
                    // format as a whole number, or long.Parse throws. Example: Quantity 3 at Cost 2.50 gives FPAMOUNT 7.50.
                    d.FPAMOUNT = long.Parse(String.Format("{0}", d.Quantity)) * decimal.Parse(String.Format("{0}", d.Cost));
                    d.LSAMOUNT = long.Parse(String.Format("{0}", d.Quantity)) * decimal.Parse(String.Format("{0}", d.Retail));
                    costTotal += d.FPAMOUNT;
                    retailTotal += d.LSAMOUNT;
                }
            }
            // When Items is null, both totals are set to zero.
            this.Model.TotalCost = costTotal;
            this.Model.TotalRetail = retailTotal;
        }
    }
}
