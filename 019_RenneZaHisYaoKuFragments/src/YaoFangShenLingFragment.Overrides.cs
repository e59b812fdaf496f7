/*
 * Customises a list fragment: deleting items re-enables the out-place flag once no items remain,
 * and moving focus outside the list adds an item instead.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoFangShenLingFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoFangShenLingFragment : FragmentList
    {
        protected override void OnExecuteDel(object selectedItem)
        {
            base.OnExecuteDel(selectedItem);
            // Checked after the base deletion, so removing the only item leaves a count of zero
            // and enables it.
            Model.IsEnableOutPlace = Model.Items.Count == 0;
        }

        protected override bool OnFocusMoveOutside()
        {
            OnCommandAdd(null);
            return true;
        }
    }
}
