/*
 * Shows a tree menu dialog and forwards its user actions to TreeDialogFragmentVM. Selection
 * changes and right-clicks both report the chosen WDTreeItem through Model.OnSelectedItem. Enter
 * in the search box runs OnSearch, and Enter in the tree runs CommandSubmit if it can execute.
 * Newly selected items are scrolled into view.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Fragments;

namespace RenneZa.Controls.Component
{
    /// <summary>
    /// 树状菜单列表
    /// </summary>
    public partial class TreeDialogFragment : DialogFragmentModal
    {
        public TreeDialogFragmentVM Model { get; private set; }

        public TreeDialogFragment()
        {
            Model = new TreeDialogFragmentVM();
            // DataContext is set before InitializeComponent so XAML bindings resolve against Model
            // from the start.
            this.DataContext = Model;

            InitializeComponent();
        }

        public TreeDialogFragment(TreeDialogFragmentVM vm)
        {
            Model = vm;
            this.DataContext = Model;

            InitializeComponent();
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The click usually lands on a text or border inside the item, so the search walks up
            // to the enclosing TreeViewItem.
            var element = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (element != null)
            {
                element.Focus();
                // Marking the event handled stops further right-button handling once the item has
                // been found.
                e.Handled = true;

                // Throws if the item's DataContext is not a WDTreeItem.
                Model.OnSelectedItem(((WDTreeItem)element.DataContext));
            }

        }

        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Matches only the exact type, not subclasses; for example, a class derived from
            // TreeViewItem would be passed over. Returns null if no match is found up to the root.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);
            return source;
        }

        /// <summary>
        /// 选中项改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // When the selection is cleared, SelectedItem is null and null is passed on.
            var item = (WDTreeItem)DETree.SelectedItem;

            Model.OnSelectedItem(item);
        }

        /// <summary>
        /// 回车查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.Model.OnSearch(null);
            }
        }

        /// <summary>
        /// 选中设置到可见
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DETree_Selected(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TreeViewItem item)
            {
                item.BringIntoView();
            }
        }

        /// <summary>
        /// 回车确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DETree_KeyUp(object sender, KeyEventArgs e)
        {
            // Checking CanExecute first keeps Enter from submitting while the command is disabled.
            if (e.Key == Key.Return && Model.CommandSubmit.CanExecute(null))
            {
                Model.CommandSubmit.Execute(null);
            }
        }
    }
}
