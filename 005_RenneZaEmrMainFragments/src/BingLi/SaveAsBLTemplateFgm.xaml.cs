/*
 * Code-behind for a modal dialog that shows a tree and forwards its events to the dialog's Model.
 * The constructor assigns MODULE_ID to Model.ModuleId before calling Model.Init, which loads the
 * data. Tree selection changes and right-clicks each pass the chosen WDTreeItem to
 * Model.OnSelectedItem, and pressing Enter calls Model.OnSearch with null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Db;
using RenneZa.Common.Fragments;
using RenneZa.Common.Controls;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// SaveAsBLTemplateFgm.xaml 的交互逻辑
    /// </summary>
    public partial class SaveAsBLTemplateFgm : DialogFragmentModal
    {

        public static int MODULE_ID = 901107;

        public SaveAsBLTemplateFgm()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            // 获取数据
            this.Model.Init();
        }

        /// <summary>
        /// 组织右键时选中Item
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                // The item is focused first so it becomes the tree's selected node, and marking
                // the event handled stops the right-click from travelling further.
                e.Handled = true;
                Model.OnSelectedItem((WDTreeItem)treeViewItem.DataContext);
            }
        }

        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Only an exact runtime type match counts, so a subclass of T is skipped; walking past
            // the root returns null, which the caller checks.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        #region 树形列表
        // 选中某个值
        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null selection casts to null and is passed on as is; any non-null selection must
            // be a WDTreeItem or the cast throws.
            WDTreeItem item = (WDTreeItem)DETree.SelectedItem;
            this.Model.OnSelectedItem(item);
        }
        #endregion

        /// <summary>
        /// 回车查询
        /// </summary>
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
                // Scrolls the newly selected node into view, for example when the selection is set
                // from code on an item that is off-screen.
                item.BringIntoView();
            }
        }
    }
}
