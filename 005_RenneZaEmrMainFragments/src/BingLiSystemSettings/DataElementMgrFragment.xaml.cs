/*
 * A management screen for a tree of data element types and data elements. When the screen loads,
 * it asks its model to load the data for the current hospital code. Tree selection, from a normal
 * selection change or a right-click, is passed to Model.SelectElement. The buttons open modal edit
 * fragments pushed on the fragment stack. Each button wires an ActionSubmited callback that sends
 * the edited result to the matching Model Add or Update method. Before opening a form, the editing
 * paths compare the selected node's HospCode with the current hospital's code and stop with an
 * alert on a mismatch.
 */
using System;
using RenneZa.Common.Model.View;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.DocView.Fragments;
using RenneZa.Emr.Main.Model;
using RenneZa.His.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// DataElementMgrFragment.xaml 的交互逻辑
    /// </summary>
    public partial class DataElementMgrFragment : FragmentModal
    {
        public static int MODULE_ID = 903001;
        public DataElementMgrFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // Data is loaded from the Loaded handler rather than the constructor; in WPF, Loaded
            // can fire again if the control is re-added to the visual tree, which reloads the
            // data.
            this.Loaded += DataElementMgrFragment_Loaded;
        }

        private void DataElementMgrFragment_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Model.LoadData(His.Common.His.his.HospitalCode);
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is usually an inner visual of the row, such as its text, so the code
            // walks up the visual tree to the owning TreeViewItem.
            TreeViewItem item = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (item != null)
            {
                item.Focus();
                // Marking the event handled stops further right-button processing. The item's
                // DataContext is then cast, which throws if it is not a DataElementBase.
                e.Handled = true;
                Model.SelectElement((DataElementBase)item.DataContext);
            }
        }
        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // The match is on the exact type, so a subclass of T is not found. The walk returns
            // null once it passes the root.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        private void BtnSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtName.Focus();
                Model.FindDateElement();
                btnSearch.Focus();
            }
        }

        private void DETree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem is null when the selection is cleared, and that null is passed on to
            // SelectElement.
            DataElementBase element = (DataElementBase) DETree.SelectedItem;
            Model.SelectElement(element);
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //选中一个元素节点，如果是类型节点就不能添加
            if (Model.SelectedDataElement == null || !(Model.SelectedElement is DataElement))
            {
                // Two conditions are checked: SelectedDataElement must be set and SelectedElement
                // must be a DataElement. A type node or an empty selection stops here.
                Model.ShowErrorMsg("请选中一个元素", Common.Constant.IconType.Warning);
                return;
            }
            // After the guard above, SelectedElement is always a DataElement, so the hospital
            // check below always applies on this path.
            if (Model.SelectedElement != null)
            {
                DataElement element = Model.SelectedElement as DataElement;
                if (element != null)
                {
                    //非本医院的的不能修改
                    if (!His.Common.His.his.HospitalCode.Equals(element.HospCode))
                    {
                        WdWinUtils.Alert("非本院的数据不可修改", "操作错误");
                        return;
                    }
                }
            }
            EditDataElementItemFragment fragment = new EditDataElementItemFragment();
            fragment.Model.Title = "添加元素项";
            // The callback is assigned after the push; it is only used when the pushed fragment
            // submits.
            FragmentStackPush(new FragmentHolder(fragment, false), -1);
            fragment.ActionSubmited = (model) => { Model.AddDataElementItem(model); };
        }

        //添加节点类型
        private void BtnAddType_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            //选中的是节点类型的时候
            if (Model.SelectedElement != null)
            {
                // Only a selected type node is checked against the hospital code. With a data
                // element or nothing selected, the type dialog opens without that check.
                DataElementType type = Model.SelectedElement as DataElementType;
                if (type != null)
                {
                    //非本医院的的不能修改
                    if (!His.Common.His.his.HospitalCode.Equals(type.HospCode))
                    {
                        WdWinUtils.Alert("不能修改非本医院的数据", "操作错误");
                        return;
                    }
                }
            }

            var fragment = new NormalEditFragment();
            fragment.Model.Title = "节点类型";
            FragmentStackPush(new FragmentHolder(fragment, false), -1);
            fragment.ActionSubmited = (model) => {
                // The submitted model is cast to NormalEditFragmentVM before it is passed to
                // AddType.
                Model.AddType((NormalEditFragmentVM)model);
            };
        }
        /// <summary>
        /// 修改节点类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUpdateType_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var selectedItem = Model.SelectedElement;
            var type = selectedItem as DataElementType;
            // Only a type node can be edited. Any other selection leaves a warning in the model's
            // message instead of a popup alert.
            if (type != null)
            {
                //非本医院的的不能修改
                if (!His.Common.His.his.HospitalCode.Equals(Model.SelectedElement.HospCode))
                {
                    WdWinUtils.Alert("不能修改非本医院的数据", "操作错误");
                    return;
                }

                var fragment = new NormalEditFragment();
                fragment.Model.Title = "节点类型";
                // The dialog is prefilled with the type's current name.
                fragment.Model.Name = type.Name;
                FragmentStackPush(new FragmentHolder(fragment, false), -1);
                fragment.ActionSubmited = (model) =>
                {
                    // The type is captured when the button is clicked, so the update targets that
                    // node even if the tree selection changes while the dialog is open.
                    Model.UpdateType(type, (NormalEditFragmentVM)model);
                };
            }
            else
            {
                Model.Message = "请选择一个类型";
                Model.MessageLevel = Common.Constant.IconType.Warning;
            }
        }
        //添加节点项
        private void BtnAddDataElement_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var selectedItem = Model.SelectedElement;
            var type = selectedItem as DataElementType;
            if (type != null)
            {
                //非本医院的的不能修改
                if (!His.Common.His.his.HospitalCode.Equals(Model.SelectedElement.HospCode))
                {
                    WdWinUtils.Alert("不能修改非本医院的数据数据", "操作错误");
                    return;
                }
                var fragment = new AddDataElementFragment();
                fragment.Model.Title = "添加元素";
                FragmentStackPush(new FragmentHolder(fragment, false), -1);
                fragment.ActionSubmited = (model) =>
                {
                    // BuildResult converts the form's view model into a DataElement, which is
                    // added under the type captured when the button was clicked.
                    Model.AddDataElement(type, model.BuildResult());
                };
            }
            else
            {
                Model.Message = "请选择一个类型";
                Model.MessageLevel = Common.Constant.IconType.Warning;
            }
        }
    }
}
