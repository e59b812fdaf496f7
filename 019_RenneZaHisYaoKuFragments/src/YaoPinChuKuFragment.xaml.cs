using System.ComponentModel;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinChuKuFragment.xaml 的交互逻辑
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class YaoPinChuKuFragment : FragmentList
    {

        internal YaoPinChuKuViewModel Model = new YaoPinChuKuViewModel();

        private void OnCommandStatistics(object obj)
        {

            // Totals restart at zero on each run, so repeated statistics replace earlier results
            // instead of adding to them.
            decimal totalCost = 0;
            decimal totalRetail = 0;
            // With no items, both totals are written as zero.
            if (Model.Items != null)
            {
                foreach (dynamic item in Model.Items)
                {
                    // Line amount is quantity times unit price, e.g. 3 × 2.50 = 7.50; 0 is passed
                    // as each value's fallback.
                    // The typed operationCount (checked by Validate) at the picked drug's costing and retail.
                    item.Xiaojiyuan = NumberUtil.ToInt(item.operationCount, 0) * NumberUtil.ToDecimal(item.costing, 0);
                    item.XiaojiyuanLingShouJia = NumberUtil.ToInt(item.operationCount, 0) * NumberUtil.ToDecimal(item.retail, 0);

                    totalCost += item.Xiaojiyuan;
                    totalRetail += item.XiaojiyuanLingShouJia;
                }
            }

            Model.TotalCost = totalCost;
            Model.TotalRetail = totalRetail;
        }

    }
}
