/*
 * Code-behind for a WPF view that passes user actions on a data-element tree and a search box to
 * its Model. The constructor sets the model's module id and waits for the Loaded event, which
 * marks the model ready and loads data for the current hospital code. Right-clicks, tree selection
 * changes and Enter in the search box each end in a call on the same Model, so all selection and
 * search state lives there.
 */
namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using RenneZa.Emr.Main.Model;

    /// <summary>
    /// XuanZheElementListFragment.xaml 的交互逻辑
    /// </summary>
    public partial class XuanZheElementListFragment
    {
        /// <summary>
        /// 模块id
        /// </summary> 
        public static int MODULE_ID = 903100;

        /// <summary>
        /// 构造函数
        /// </summary>
        public XuanZheElementListFragment()
        {
            //初始化界面
            this.InitializeComponent();
            //绑定模块id
            this.Model.ModuleId = MODULE_ID;

            this.Loaded += this.XuanZheElementListFragment_Loaded;
        }

        /// <summary>
        /// 从Visual开始向上查找可视树
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Matches only the exact type T, not subclasses, and returns null if the walk reaches
            // the root without a match.
            while (source != null && !source.GetType().Equals(typeof(T)))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        #region 事件 -----------------------------------

        /// <summary>
        /// 模块加载完成后开始加载数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XuanZheElementListFragment_Loaded(object sender, RoutedEventArgs e)
        {
            // Set before LoadData, so the model is already flagged ready while its data loads.
            this.Model.IsReady = true;

            this.Model.LoadData(His.Common.His.his.HospitalCode);
        }

        #region 元素

        /// <summary>
        /// 树节点鼠标右键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is usually an element inside the item's template, so the search walks
            // up to the enclosing TreeViewItem.
            var treeViewItem = VisualUpwardSearch<System.Windows.Controls.TreeViewItem>(e.OriginalSource as DependencyObject)
                as System.Windows.Controls.TreeViewItem;

            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                // Marking the preview event handled stops the right-click from routing further;
                // the item's DataContext must be a DataElementBase or the cast below throws.
                e.Handled = true;
                this.Model.SelectElement((DataElementBase)treeViewItem.DataContext);
            }
        }
        #endregion

        #region 搜索框中元素 ---------
        /// <summary>
        /// 搜索框中按键监控
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtName.Focus();
                // The search runs between the two focus moves, first to the name box and then to
                // the search button.
                this.Model.FindDateElement();
                btnSearch.Focus();
            }
        }

        #endregion

        #region 数据元树 -----

        /// <summary>
        /// 选择数据元
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem is null when nothing is selected, and that null is passed on to
            // SelectElement.
            var node = (DataElementBase)DETree.SelectedItem;

            this.Model.SelectElement(node);
        }

        #endregion
        #endregion
    }
}
