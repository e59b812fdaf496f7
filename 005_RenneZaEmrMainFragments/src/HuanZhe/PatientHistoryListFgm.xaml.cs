/*
 * Code-behind for a fragment that lists patient history as a tree. It tags its view model with
 * MODULE_ID, initializes it, and loads data once the fragment is loaded. It also turns tree mouse
 * events into view model calls. Right-click selects the node under the cursor, and double-click
 * opens that node's detail. The search button opens an advanced search fragment, and submitting it
 * reloads the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// PatientHistoryListFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientHistoryListFgm : FragmentList
    {

        public static int MODULE_ID = 905000;

        public PatientHistoryListFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Init();

        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.LoadData();

        }


        /// <summary>
        /// Walks up from the clicked element to its TreeViewItem, focuses it and marks the event
        /// handled. It then passes the item's DataContext to the view model as the selection.
        /// Clicks outside any item are left untouched.
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (item != null)
            {
                item.Focus();
                e.Handled = true;
                Model.SetSelectItem(item.DataContext);

            }
        }
        /// <summary>
        /// Climbs parents with VisualTreeHelper until an element's exact runtime type equals T, so
        /// subclasses of T do not match. Returns null when it passes the root without a match.
        /// </summary>
        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
            {
                source = System.Windows.Media.VisualTreeHelper.GetParent(source);
            }

            return source;
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            HuanZheAdvancedSearchFragment huanZheAdvancedSearchFragment = new HuanZheAdvancedSearchFragment();
            ParentFragment.FragmentStackPush(new FragmentHolder(huanZheAdvancedSearchFragment), -1);
            // On submit, the list reloads at the current PageIndex, with the submitted model
            // passed as the advanced filter.
            huanZheAdvancedSearchFragment.ActionSubmited = (model) =>
            {
                Model.LoadData(Model.PageIndex,model as HuanZheAdvancedSearchVM);
            };
        }

        

        /// <summary>
        /// Casts the item's data in the order BingLiDocNode, DocTypeNode, PatientNode, BaseNode;
        /// the first match decides, and a PatientNode opens nothing.
        /// </summary>
        private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (item != null)
            {
                // Leaves the event unhandled, unlike the right-click handler.
                e.Handled = false;
                var patient = (item.DataContext as BingLiDocNode);
                if (patient != null)
                {
                    Model.LoadNodeDetail(patient, HuanZheMgrOperation.OPEN);
                    return;
                }
                var docType = (item.DataContext as DocTypeNode);
                if (docType != null)
                {
                    Model.LoadNodeDetail(docType, HuanZheMgrOperation.OPEN);
                    return;
                }
                var _patient = (item.DataContext as PatientNode);
                if (_patient != null)
                {
                    return;
                }
                var baseNode = (item.DataContext as BaseNode);
                if (baseNode != null)
                {
                    Model.LoadNodeDetail(baseNode, HuanZheMgrOperation.OPEN);
                    return;
                }

            }
        }
    }
}
