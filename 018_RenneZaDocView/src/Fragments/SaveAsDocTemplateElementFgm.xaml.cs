/*
 * Code-behind for the modal save-as-template dialog. The constructor sets the module id and calls
 * Model.Init to load the folder tree. Right-clicks and selection changes on the tree both pass the
 * node to Model.OnSelectedItem, Enter in the search box runs Model.OnSearch, and a selected item
 * is scrolled into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 另存为模板元素文档页面
    /// </summary>
    public partial class SaveAsDocTemplateElementFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 901106;

        public SaveAsDocTemplateElementFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Init();
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The click usually lands on an inner element, so the search walks up to the enclosing
            // TreeViewItem.
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (treeViewItem != null)
            {
                treeViewItem.Focus();

                // Marking the event handled stops further handling of the right-click after the
                // node is focused and selected.
                e.Handled = true;
                Model.OnSelectedItem((WDTreeItem)treeViewItem.DataContext);
            }
        }

        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // The type must match exactly, so subclasses of T are skipped. If no ancestor matches,
            // the result is null.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            WDTreeItem wdTreeItem = (WDTreeItem)DETree.SelectedItem;

            Model.OnSelectedItem(wdTreeItem);
        }

        private void ButtonEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Model.OnSearch(null);
            }
        }

        private void DETree_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem tv = e.OriginalSource as TreeViewItem;
            if (tv != null)
            {
                tv.BringIntoView();
            }
        }
    }
}
