/*
 * Code-behind for a tree view of data element types and data elements, where the user selects
 * nodes, searches, and opens modal editors to add or rename types and to add elements. Every
 * selection, whether by left click, right click or keyboard, goes through Model.SelectElement, and
 * the add and edit handlers then read Model.SelectedElement. Each editor is pushed with
 * FragmentStackPush, and its ActionSubmited callback passes the submitted model back to the view
 * model. Types owned by another hospital, meaning their HospCode differs from
 * DocSysParam.HospitalCode, are rejected with a warning before any editor opens.
 */
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Common;
using RenneZa.DocView.Models;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// DE文档模块定义
    /// </summary>
    public partial class DeDocTemplateMgrFragment : FragmentModal
    {
        /// <summary>
        /// The constructor writes this value into Model.ModuleId, and PostParams writes it again
        /// before each load.
        /// </summary>
        public static int MODULE_ID = 903001;
        /// <summary>
        /// 数据元视图数据模型
        /// </summary>
        public DeDocTemplateMgrFragmentVM ViewModel { get => Model; }

        /// <summary>
        /// 构造器
        /// </summary>
        public DeDocTemplateMgrFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;

            // The add-type command goes to OnAddTypeCommand, which tells a top-level add apart
            // from an add under the current selection.
            Model.AddTypeCommand = new ActionCommand(new Action<object>(OnAddTypeCommand), 500);
        }
        public async void PostParams(object type)
        {
            // Any argument that is not a NameValueCollection becomes an empty collection.
            // ParentModule then falls back to an empty string, and the load still runs from
            // RootId.
            NameValueCollection param = type is NameValueCollection ? type as NameValueCollection : new NameValueCollection();

            this.Model.ParentModule = param["parentPart"]?.ToString() ?? string.Empty;
            this.Model.ModuleId = MODULE_ID;
            await this.Model.LoadData(this.Model.RootId);
        }

        /// <summary>
        /// 处理添加菜单
        /// </summary>
        /// <param name="obj">传入参数</param>
        private void OnAddTypeCommand(object obj)
        {
            // Only the literal string "root" forces a top-level add. Any other argument uses the
            // selection, and when the selected node is a data element rather than a type, the `as`
            // cast yields null, so the call matches the "root" case.
            if (("root").Equals(obj))
            {
                AddType(null);
            }
            else
            {
                AddType(this.Model.SelectedElement as DataElementType);
            }
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The click usually lands on an inner visual such as a text block, so the search walks
            // up to the containing TreeViewItem.
            var item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (item != null)
            {
                // Select the TreeViewItem under the mouse.
                item.Focus();

                // Don't show the default WPF context menu.
                e.Handled = true;

                // Right-clicking a node selects it before the context menu opens, so the menu
                // commands act on that node. The item's DataContext must be a DataElementBase, or
                // the cast throws.
                this.Model.SelectElement((DataElementBase)item.DataContext);
            }
        }

        #region "数据元类型目录树"操作
        /// <summary>
        /// 向上查找指定类型的可视树节点
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // The test is exact-type equality, so a subclass of T does not stop the walk. The
            // method returns null when it passes the root without a match.
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }

            return source;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Only the Enter key starts a search. Focus then moves to the search button.
            if (e.Key == Key.Return)
            {
                this.Model.FindDateElement();
                this.btnSearch.Focus();
            }
        }

        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem is null when the tree has no selection, and that null is passed to
            // SelectElement.
            DataElementBase element = (DataElementBase)this.DETree.SelectedItem;
            this.Model.SelectElement(element);
        }

        private void BtnAddItem_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region "右侧视图内容"

        /// <summary>
        /// 新增数据元类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddType_Click(object sender, RoutedEventArgs e)
        {
            AddType(this.Model.SelectedElement as DataElementType);
        }

        /// <summary>
        /// 新增数据元类型
        /// </summary>
        /// <param name="parent"></param>
        internal void AddType(DataElementType parent)
        {
            // A null parent means a top-level type and skips the hospital check. A non-null parent
            // must belong to the current hospital.
            if (parent != null && !DocSysParam.HospitalCode.Equals(parent.HospCode))
            {
                Model.ShowErrorMsg("不能在该类目下新增数据元类型", IconType.Warning);
                return;
            }

            NormalEditFragment windowType = new NormalEditFragment();
            windowType.Model.Title = "新增数据元类型";
            windowType.Model.InputName = "数据元类型名称";
            FragmentStackPush(new FragmentHolder(windowType));
            // The lambda captures parent, so the type is created under the node that was selected
            // when the editor opened, even if the selection changes meanwhile.
            windowType.ActionSubmited = (model) =>
            {
                Model.AddType(parent, (NormalEditFragmentVM)model);
            };
        }

        /// <summary>
        /// 编辑数据元类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUpdateType_Click(object sender, RoutedEventArgs e)
        {
            DataElementBase item = this.Model.SelectedElement;
            DataElementType type = item as DataElementType;
            if (type != null)
            {
                // SelectedElement is the same object as type, so this checks the ownership of the
                // type being edited.
                if (!DocSysParam.HospitalCode.Equals(this.Model.SelectedElement.HospCode))
                {
                    Model.ShowErrorMsg("不允许修改其他医院的数据元类型", IconType.Warning);
                    return;
                }

                NormalEditFragment windowType = new NormalEditFragment();
                windowType.Model.Title = "新增数据元类型";
                // The editor is prefilled with the current name, and on submit UpdateType receives
                // both the original type and the edited values.
                windowType.Model.Name = type.Name;
                FragmentStackPush(new FragmentHolder(windowType));
                windowType.ActionSubmited = (model) =>
                {
                    Model.UpdateType(type, (NormalEditFragmentVM)model);
                };
            }
            else
            {
                this.Model.Message = "请先选择需要编辑的数据元类型";
                this.Model.MessageLevel = IconType.Warning;
            }
        }

        /// <summary>
        /// 新增数据元
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddDataElement_Click(object sender, RoutedEventArgs e)
        {
            DataElementBase item = this.Model.SelectedElement;
            DataElementType type = item as DataElementType;
            if (type != null)
            {
                // New data elements may only go under a type that belongs to the current hospital.
                // Selecting a data element instead of a type gives the warning below.
                if (!DocSysParam.HospitalCode.Equals(this.Model.SelectedElement.HospCode))
                {
                    Model.ShowErrorMsg("不允许修改其他医院的数据元类型", IconType.Warning);
                    return;
                }

                var fragment = new AddDataElementFragment();
                fragment.Model.Title = "新增数据元";
                FragmentStackPush(new FragmentHolder(fragment));
                fragment.ActionSubmited = (model) =>
                {
                    // The dialog builds its result through BuildResult, and that result is
                    // attached to the type captured when the dialog opened.
                    Model.AddDataElement(type, model.BuildResult());
                };
            }
            else
            {
                this.Model.Message = "请先选择需要编辑的数据元类型";
                this.Model.MessageLevel = IconType.Warning;
            }
        }
        #endregion

    }

}
