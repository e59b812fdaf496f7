/*
 * Code-behind for a modal dialog that shows document data elements in a tree and passes user
 * actions to its Model. The parent module arrives either through the constructor or through
 * PostParams as a NameValueCollection. In both paths Model.IsReady is set to true before
 * Model.LoadData runs. Right-clicking a tree item and changing the tree selection both send the
 * item's DataContext to Model.SelectElement. Pressing Return on the search button calls
 * Model.FindDateElement.
 */
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using RenneZa.DocView.Models;
using System.Collections.Specialized;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 文档元素清单界面
    /// </summary>
    public partial class DataElementListFragment : DialogFragmentModal
    {
        /// <summary>
        /// This static field is written into Model.ModuleId in both loading paths, so changing it
        /// affects every instance.
        /// </summary>
        static public int MODULE_ID = 903100;

        /// <summary>
        /// 传入范围 当前模块，element节点名
        /// </summary>
        /// <param name="parentModule"></param>
        public DataElementListFragment(string parentModule)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.ParentModule = parentModule;
            Loaded += DataElementListFragment_Loaded;
        }

        /// <summary>
        /// 窗体加载完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataElementListFragment_Loaded(object sender, RoutedEventArgs e)
        {
            // ParentModule赋值在OnPostParams后执行，因此无法执行初始化，需在此执行
            Model.IsReady = true;
            // Loading waits for Loaded so that the ParentModule set in the constructor is already
            // in place.
            Model.LoadData();
        }

        #region 右键单击选中
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                // Marking the event handled stops further right-button handling for this click.
                e.Handled = true;
                // The cast requires every tree item's DataContext to be a DataElementBase, or it
                // throws InvalidCastException.
                Model.SelectElement((DataElementBase)treeViewItem.DataContext);// 单击选中
            }
        }

        // 此方法用于向上遍历可视化的树，
        // 直到找到所需类型的元素为止。
        // 这是因为“源”是 TreeViewItem 中的一个元素，而不一定是它本身。
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // The type match is exact, so a subclass of T is passed over, and null comes back once
            // the visual root is passed.
            for (; source != null && source.GetType() != typeof(T); source = VisualTreeHelper.GetParent(source)) ;

            return source;
        }
        #endregion

        #region 查询
        private void BtnSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) // 执行查询
            {
                txtName.Focus();
                Model.FindDateElement();
                btnSearch.Focus();
            }
        }

        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // 选择发生改变时，定位到该节点
            DataElementBase deElement = (DataElementBase)DETree.SelectedItem;
            // When the selection is cleared, SelectedItem is null and the cast yields null, which
            // is passed on unchanged.
            Model.SelectElement(deElement);
        }


        #endregion

        /// <summary>
        /// 获取窗口数据后执行【父窗体沟通】
        /// </summary>
        /// <param name="type"></param>
        public void PostParams(object type)
        {
            // 执行开始加载
            Model.IsReady = true;
            // A null or non-collection argument becomes an empty collection, so ParentModule ends
            // up null instead of an exception being thrown.
            NameValueCollection nv = type as NameValueCollection ?? new NameValueCollection();
            Model.ParentModule = nv["parentModule"];
            Model.ModuleId = MODULE_ID;
            Model.LoadData();
        }

    }
}
