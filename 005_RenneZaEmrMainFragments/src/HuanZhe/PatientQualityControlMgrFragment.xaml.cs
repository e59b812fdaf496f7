/*
 * Provides the code-behind for a patient quality-control list fragment. The constructor sets the
 * module ID and then initialises the model. A right-click selects the tree row under the pointer.
 * A double-click opens bibliography-document, document-type or other non-patient nodes with the
 * OPEN operation. The search button pushes an advanced-search fragment onto the parent's stack and
 * reloads the list with the submitted criteria.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Api.V2.Emr;
using RenneZa.Emr.Models.Db;
using RenneZa.Controls.Component;
using RenneZa.Controls;


namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// PatientQualityControlMgrFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PatientQualityControlMgrFragment : FragmentList
    {
        public static int MODULE_ID = 905000;

        public PatientQualityControlMgrFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Init();
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Climbs from the clicked element to its TreeViewItem, then passes that item's
            // DataContext to the model as the selection.
            TreeViewItem item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (item != null)
            {
                item.Focus();
                e.Handled = true;
                Model.SetSelectItem(item.DataContext);
            }
        }
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            return source;
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            HuanZheAdvancedSearchFragment frg = new HuanZheAdvancedSearchFragment();
            ParentFragment.FragmentStackPush(new FragmentHolder(frg, false));

            // The callback is attached after the push, and it runs only when the search form is
            // submitted. It reloads at the current PageIndex rather than returning to the first
            // page.
            frg.ActionSubmited = (model) =>
            {
                Model.LoadData(Model.PageIndex, model as HuanZheAdvancedSearchVM);
            };
        }

        private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (item != null)
            {
                // Leaving the event unhandled lets the double-click keep bubbling to outer
                // handlers.
                e.Handled = false;
                object obj = item.DataContext;

                if (obj is BingLiDocNode bingLiNode)
                {
                    Model.LoadNodeDetail(bingLiNode, HuanZheMgrOperation.OPEN);
                }
                else if (obj is DocTypeNode docTypeNode)
                {
                    Model.LoadNodeDetail(docTypeNode, HuanZheMgrOperation.OPEN);
                }
                else if (!(obj is PatientNode) && obj is BaseNode baesNode)
                {
                    Model.LoadNodeDetail(baesNode, HuanZheMgrOperation.OPEN);
                }
            }
        }
    }
}
