/*
 * Dialog for choosing where a template element is saved. The constructor sets the module id and
 * initializes the model at once. Tree selection, right-click on a node and Enter in the search box
 * are all passed to the view model, through OnSelectedItem and OnSearch.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Component;

namespace RenneZa.Emr.Main.Fragments.BingLi { 
    /// <summary>
    /// 修改模板类型
    /// </summary>
    public partial class SaveAsBLTemplateElementFgm : DialogFragmentModal {
        public static int MODULE_ID = 901106;
        public SaveAsBLTemplateElementFgm() {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Init();
            
        }
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Find the TreeViewItem related to the Source of the IPCR event.
            TreeViewItem item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (item != null)
            {
                item.Focus();
                // Marking the event handled stops further handling of the right-button press after
                // the node is focused and reported.
                e.Handled = true;
                // A direct cast, so it throws if the node's DataContext is not a WDTreeItem.
                this.Model.OnSelectedItem((WDTreeItem)item.DataContext);
            }
        }
        /// <summary>
        /// Walks up the visual parents until one's runtime type is exactly T. A subclass of T does
        /// not match, and it returns null when the root is passed.
        /// </summary>
        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);
            return source;
        }
        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem can be null, for example when the selection is cleared, and null is
            // then passed on unchanged.
            WDTreeItem item = (WDTreeItem)DETree.SelectedItem;
            this.Model.OnSelectedItem(item);
        }
        private void ButtonEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.Model.OnSearch(null);
            }
        }

        private void DETree_Selected(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the TreeViewItem that raised the selection, so the newly selected
            // node is scrolled into view.
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            if (item != null)
            {
                item.BringIntoView();
            }
        }
    }
}
