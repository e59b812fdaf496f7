/*
 * Defines a tree node for page header and footer records and the modal fragment that manages them.
 * The node keeps its fields through the base class's GetValue and SetValue, keyed by property
 * name, and nests child nodes in an observable collection for tree display. The fragment wraps its
 * embedded EMR view in a view model in design mode, then loads data. Tree selection changes and
 * right-clicks both pass the chosen node to the model's OnSelectItem, and closing is cancelled
 * when the view model refuses it.
 */
namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Markup;
    using EMRView;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;
    using RenneZa.Emr.Main.ViewModel;
    using RenneZa.Emr.Models.Db;

    public class PageHeaderFooter : DictCaseHeaderFooter
    {
        /// <summary>
        /// A new node defaults to a header: collapsed, unselected, no children, a fresh Snowflake
        /// id, empty texts, no user and the current time.
        /// </summary>
        public PageHeaderFooter()
        {
            Type = PHFType.Type;
            Children = new ObservableCollection<PageHeaderFooter>();
            IsSelected = false;
            IsExpanded = false;
            Id = SnowflakeTool.NextId();
            Name = "";
            Remark = "";
            IsHeader = true;
            IsFooter = false;
            UserId = null;
            HospCode = "";
            UpdateTime = DateTime.Now;
        }
        public PHFType Type
        {
            get => (PHFType)GetValue("Type");
            set => SetValue(value, "Type");
        }

        public bool IsExpanded
        {
            get => GetBool("IsExpanded");
            set => SetValue(value, "IsExpanded");
        }

        public bool IsSelected
        {
            get => GetBool("IsSelected");
            set => SetValue(value, "IsSelected");
        }

        public ObservableCollection<PageHeaderFooter> Children
        {
            get => (ObservableCollection<PageHeaderFooter>)GetValue("Children");
            set => SetValue(value, "Children");
        }
    }

    /// <summary>
    /// 名称：页眉页脚管理 PageHeaderFooterMgrFragment
    /// </summary>
    public partial class PageHeaderFooterMgrFragment : FragmentModal
    {
        public static int MODULE_ID = 903007;

        public PageHeaderFooterMgrFragment()
        {
            InitializeComponent();
            // The module id, the EMR view model and its link back to this fragment are all set
            // before LoadData runs.
            Model.ModuleId = MODULE_ID;
            // Model
            Model.EmrVM = new WDEmrBaseVM(EmrView);
            // EmrView
            Model.EmrVM.EmrView.DesignModeEx = true;
            Model.EmrVM.FragmentModal = this;
            Model.LoadData();
        }

        /// <summary>
        /// 获取项目
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled and focusing the item makes the right-clicked node the one
            // passed to the model.
            var treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;
                Model.OnSelectItem((PageHeaderFooter)treeViewItem.DataContext);
            }
        }

        /// <summary>
        /// Walks up visual parents until the exact type T matches, so subclasses of T are skipped;
        /// returns null when no ancestor matches.
        /// </summary>
        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        /// <summary>
        /// 选中发生改变
        /// </summary>
        private void BLTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // With nothing selected, SelectedItem is null and null is passed to OnSelectItem.
            var info = (PageHeaderFooter)BLTree.SelectedItem;
            Model.OnSelectItem(info);
        }

        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        public override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (!Model.EmrVM.OnClosing())
            {
                e.Cancel = true;
            }
        }
    }
}
