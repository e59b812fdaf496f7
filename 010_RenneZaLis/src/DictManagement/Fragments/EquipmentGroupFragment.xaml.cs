/*
 * Builds the XAML view, initialises the view model on load, and forwards UI events to it. Two
 * pagination handlers send the routed event's original source to separate equipment and group
 * loaders. A double-click calls EquipmentAddGroup with a null argument.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// EquipmentGroupFragment.xaml 的交互逻辑
    /// </summary>
    public partial class EquipmentGroupFragment : FragmentList
    {
        public EquipmentGroupFragment()
            : base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();

        }
        private void Pagination_EquipPageIndexChanged(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the element that first raised the routed event, passed on
            // unchanged for the loader to inspect.
            Model.LoadEquipmentDatas(e.OriginalSource);
        }
        private void Pagination_GroupPageIndexChanged(object sender, RoutedEventArgs e)
        {
            // Follows the same pattern as the equipment pager, but for the group list.
            Model.LoadGroupDatas(e.OriginalSource);
        }

        private void CanAddGroup_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The mouse event data is dropped, and the call always receives null.
            Model.EquipmentAddGroup(null);
        }
    }
}
