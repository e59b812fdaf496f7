/*
 * Code-behind for the modal save-as dialog, passing tree and search input to its view model. The
 * constructor sets the module id and ParentModule before calling Init, because Init needs
 * ParentModule to pick its API. Right-clicks, selection changes and Enter in the search box are
 * all forwarded to the model, and a newly selected tree node is scrolled into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Component;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 病历文书另存为
    /// </summary>
    public partial class SaveAsDocTemplateFgm : DialogFragmentModal
    {
        /// <summary>
        /// 模块ID
        /// </summary>
        public static int MODULE_ID = 901107;

        public SaveAsDocTemplateFgm(string parentModule)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.ParentModule = parentModule;
            Model.Init();
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The click may land on text or a border inside the row, so the code climbs the visual
            // tree to find the row itself.
            var treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                // Marking the event handled stops the right-click from going on to other handlers
                // once the node has been selected.
                e.Handled = true;
                Model.OnSelectedItem((WDTreeItem)treeViewItem.DataContext);
            }
        }

        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // The type must match exactly, so subclasses of T are skipped; the method returns null
            // if it reaches the root without a match.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);
            return source;
        }

        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            WDTreeItem selectedItem = (WDTreeItem)DETree.SelectedItem;
            Model.OnSelectedItem(selectedItem);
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
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            if (item != null)
            {
                // Scrolls the newly selected node into view, for example one picked by the model
                // rather than clicked.
                item.BringIntoView();
            }
        }
    }
}
