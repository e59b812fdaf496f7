/*
 * Deleting an item re-sets IsEnableOutPlace from whether Model.Items is now empty, and focus
 * moving outside runs the add command.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>药品调剂-药品调拨</summary>
    public partial class YaoPinDiaoBoFragment : FragmentList
    {
        protected override void OnExecuteDel(object selectedItem)
        {
            base.OnExecuteDel(selectedItem);
            // Runs after the base delete, so the count already excludes the removed item.
            Model.IsEnableOutPlace = Model.Items.Count == 0;
        }

        protected override bool OnFocusMoveOutside()
        {
            OnCommandAdd(null);
            return true;
        }
    }
}
