/*
 * Builds the XAML view, hands the view model this fragment, and initialises it on load. Two
 * pagination handlers pass their event's original source to a group loader and a separate loader.
 * One double-click calls GroupAddProject with null and another calls ProjectEdit with no
 * arguments.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// GroupProjectFragment.xaml 的交互逻辑
    /// </summary>
    public partial class GroupProjectFragment : FragmentList
    {
        public GroupProjectFragment()
            : base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Assigned before InitDatas so the reference exists during initialisation.
            Model.fragment = this;
            Model.InitDatas();
        }
        private void Pagination_GroupPageIndexChanged(object sender, RoutedEventArgs e)
        {
            // Passes the element that raised the page-change event.
            Model.LoadGroupDatas(e.OriginalSource);

        }
        private void Pagination_ProjectPageIndexChanged(object sender, RoutedEventArgs e)
        {
            // Forwards the original source to a different loader than the group pager.
            Model.LoadGroupCanAddTordaVioatas(e.OriginalSource);
        }

        private void CanAddProject_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The argument is always null here, and the mouse event data is not used.
            Model.GroupAddProject(null);

        }

        private void PorjectEdit_By_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // No event data reaches the view model.
            Model.ProjectEdit();
        }
    }
}
