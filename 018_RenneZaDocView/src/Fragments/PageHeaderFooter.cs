/*
 * Holds the data for one node in a header/footer tree and drives a modal fragment that shows those
 * nodes beside a document editor. PageHeaderFooter stores its extra fields by name through the
 * base class's GetValue/SetValue and sets its own defaults. In the fragment, PostParams builds the
 * editor view model (EmrVM) and then loads data. Both tree selection changes and right-clicks pass
 * the node to Model.OnSelectItem. Closing is left to EmrVM, so PostParams must run before the
 * fragment can close.
 */
using System;
using System.Collections.ObjectModel;
using RenneZa.Common.Util;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Fragments
{
	public class PageHeaderFooter : DictDocHeaderFooter
	{
        public PageHeaderFooter()
        {
            // Each new node starts as a collapsed, unselected header with an empty child list, a
            // new Id and the current time.
            this.Type = PHFType.Type;
            this.Children = new ObservableCollection<PageHeaderFooter>();
            this.IsSelected = false;
            this.IsExpanded = false;

            // The Id comes from SnowflakeTool.NextId() each time an instance is built.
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
            get { return (PHFType)GetValue(nameof(Type)); }
            set { SetValue(value, nameof(Type)); }
        }

        public bool IsExpanded
        {
            get { return GetBool(nameof(IsExpanded)); }
            set { SetValue(value, nameof(IsExpanded)); }
        }

        public bool IsSelected
        {
            get { return GetBool(nameof(IsSelected)); }
            set { SetValue(value, nameof(IsSelected)); }
        }

        public ObservableCollection<PageHeaderFooter> Children
        {
            get { return (ObservableCollection<PageHeaderFooter>)GetValue(nameof(Children)); }
            set { SetValue(value, nameof(Children)); }
        }
    }

    #region Fragment
    /// <summary>
    /// PageHeaderFooterMgrFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PageHeaderFooterMgrFragment : RenneZa.Common.Fragments.FragmentModal
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public PageHeaderFooterMgrFragmentVM Model => (PageHeaderFooterMgrFragmentVM)Resources["Model"];

        /// <summary>
        /// 模块Id
        /// </summary>
        public static int MODULE_ID = 903007;

        public PageHeaderFooterMgrFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
        /// <summary>
        /// 实现右键时选中对象
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A click may land on text or an icon inside the item, so the search walks up the
            // visual tree to the TreeViewItem that holds it.
            var source = VisualUpwardSearch<System.Windows.Controls.TreeViewItem>(e.OriginalSource as System.Windows.DependencyObject) as System.Windows.Controls.TreeViewItem;
            if (source != null)
            {
                source.Focus();
                e.Handled = true;
                // The cast assumes every tree item's DataContext is a PageHeaderFooter.
                Model.OnSelectItem((PageHeaderFooter)source.DataContext);
            }
        }

        static System.Windows.DependencyObject VisualUpwardSearch<T>(System.Windows.DependencyObject source)
        {
            // The loop matches the exact type only, not a subclass, and returns null if it reaches
            // the root without a match.
            while (source != null && source.GetType() != typeof(T))
                source = System.Windows.Media.VisualTreeHelper.GetParent(source);

            return source;
        }

        private void BLTree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem can be null when the selection is cleared, and that null is passed on
            // to OnSelectItem.
            PageHeaderFooter selectedItem = (PageHeaderFooter)BLTree.SelectedItem;
            Model.OnSelectItem(selectedItem);
        }

        public override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // EmrVM is set in PostParams, so this needs PostParams to have run first.
            if (!Model.EmrVM.OnClosing())
                e.Cancel = true;
        }

        public void PostParams(Object type)
        {
            // A null argument, or one that is not a NameValueCollection, becomes an empty
            // collection, so ParentModule falls back to an empty string.
            var param = type as System.Collections.Specialized.NameValueCollection ?? new System.Collections.Specialized.NameValueCollection();
            Model.ParentModule = param["ParentModule"] ?? string.Empty; 
            // The editor view model has to exist before LoadData runs, because the later steps and
            // OnClosing all use Model.EmrVM.
            Model.EmrVM = new ViewModels.WdDocViewViewModel(EmrView, Model.ParentModule);
            Model.EmrVM.EmrView.DesignModeEx = true;
            Model.EmrVM.FragmentModal = this;
            Model.LoadData();
        }
    }
    #endregion
}
