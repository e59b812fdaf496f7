/*
 * Binds this modal fragment to its Model by giving it the module ID, a back-reference and the info
 * text box, then defers Model.Init until the view has loaded. Right-clicking a tree node and
 * changing the tree selection both pass the node's WDTreeItem to Model.SelectElement, and pressing
 * Return on the search button runs Model.FindTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Controls.Component;
using System.Windows.Media;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public partial class HuLiTemplateMgrFragment : FragmentModal
    {
        public static int MODULE_ID = 903005;

        #region 构造
        public HuLiTemplateMgrFragment()
        {
            this.InitializeComponent();
            //设置模块ID
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.ColorTextBox = txtInfo;
            this.Loaded += (s, e) =>
            {
                Model.Init();
            };
        }
        #endregion

        public void FocusName()
        {
            txtName.Focus();
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The right-click source is usually an inner visual of the node, so walk up to the
            // enclosing TreeViewItem; a click outside any item yields null.
            var targetItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (targetItem != null)
            {
                // Focusing the item makes it the tree's current node before Model.SelectElement
                // runs.
                targetItem.Focus();
                e.Handled = true;
                Model.SelectElement((WDTreeItem)targetItem.DataContext);

            }
        }

        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Matches the exact type only, so subclasses of T are skipped; it returns null if the
            // root is reached without a match.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }


        private void BtnSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Model.FindTemplate();
                btnSearch.Focus();
            }
        }
        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Clearing the selection gives null here, and any item that is not a WDTreeItem makes
            // the cast throw.
            WDTreeItem selectItem = (WDTreeItem)DETree.SelectedItem;
            Model.SelectElement(selectItem);
        }
    }
}
