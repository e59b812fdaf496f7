using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.Controls;
using RenneZa.His.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoFangShenLingFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoFangShenLingFragment : FragmentList
    {
        internal YaoFangShenLingViewModel Model;
        //统计药品金额
        private void OnCommandStatistics(object obj)
        {
            // Totals start from zero on each run, so a null Items list stores zero totals.
            decimal totalCost = 0m, totalRetail = 0m;
            if (Model.Items != null)
            {
                foreach (dynamic item in Model.Items)
                {
                    // The typed amount (checked by Validate) is the whole-number quantity at the picked drug's
                    // manufacturerCost and manufacturerRetail, e.g. 3 at 2.50 gives 7.50; a non-integer value throws here.
                    item.PURCHASE_AMOUNT = long.Parse(string.Format("{0}", item.amount)) * decimal.Parse(string.Format("{0}", item.manufacturerCost));
                    item.RETAIL_AMOUNT = long.Parse(string.Format("{0}", item.amount)) * decimal.Parse(string.Format("{0}", item.manufacturerRetail));
                    totalCost += item.PURCHASE_AMOUNT;
                    totalRetail += item.RETAIL_AMOUNT;
                }
            }
            Model.TotalCost = totalCost;
            Model.TotalRetail = totalRetail;
        }
    }
}
