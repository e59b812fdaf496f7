/*
 * Hosts a modal screen for managing data elements shown in a tree of types. Tree selection, by
 * left or right click, goes through Model.SelectElement, and the button handlers then read the
 * model's selected element. Each add or edit button pushes an editor fragment onto the fragment
 * stack and sets its submit callback to pass the result back to this fragment's Model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Fragments;
using RenneZa.Emr.Main.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public partial class XuanZheElementMgrFragment : FragmentModal
    {
        /// <summary>
        /// A static but non-const field, copied into Model.ModuleId when each instance is
        /// constructed.
        /// </summary>
        public static int MODULE_ID = 903200;

        public XuanZheElementMgrFragment() : base()
        {
            InitializeComponent();
            // The module ID is assigned before data is loaded for the current hospital code.
            Model.ModuleId = MODULE_ID;
            Model.LoadData(His.Common.His.his.HospitalCode);
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is often a visual inside the item, such as its text, so the search
            // walks up to the enclosing TreeViewItem, or yields null if there is none.
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem; 
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                // Marking the preview event handled stops further routing of this right-click; the
                // cast throws if the item's DataContext is not a DataElementBase.
                e.Handled = true;
                Model.SelectElement((DataElementBase) treeViewItem.DataContext);
            }
        }

        /// <summary>
        /// Matches the exact type only, not subclasses, and returns null once it climbs past the
        /// visual root.
        /// </summary>
        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        private void BtnSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Enter)
            {
                txtName.Focus();
                Model.FindDateElement();
                btnSearch.Focus();
            }
        }

        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem is null when nothing is selected, and that null reaches SelectElement;
            // a non-DataElementBase item makes the cast throw.
            DataElementBase dataElement = (DataElementBase)DETree.SelectedItem;
            Model.SelectElement(dataElement);
        }

        private void BtnAddItem_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected data element, an error message is set on the model and no editor
            // opens.
            if(Model.SelectedDataElement==null)
            {
                Model.Message = "请先选择数据元";
                Model.MessageLevel = RenneZa.Common.Constant.IconType.Error;
                return;
            }
            var frag = new EditDataElementItemFragment();
            frag.Model.Title = "选值";
            FragmentStackPush(new FragmentHolder(frag, false));
            // The callback is set after the push and runs only when the editor submits.
            frag.ActionSubmited = (model) => { Model.AddDataElementItem(model); };
        }

        private void BtnAddType_Click(object sender, RoutedEventArgs e)
        {
            var frag = new NormalEditFragment();
            frag.Model.Title = "类别管理";
            FragmentStackPush(new FragmentHolder(frag, false));
            frag.ActionSubmited = (model) => { Model.AddType((NormalEditFragmentVM)model); };
        }

        private void BtnUpdateType_Click(object sender, RoutedEventArgs e)
        {
            var type = Model.SelectedElement as DataElementType;
            if (type != null)
            {
                var frag = new NormalEditFragment();
                frag.Model.Title = "类别管理";
                frag.Model.Name = type.Name;
                FragmentStackPush(new FragmentHolder(frag, false));
                // The type is captured at click time, so a later change of selection does not
                // change which type is updated.
                frag.ActionSubmited = (model) => { Model.UpdateType(type, (NormalEditFragmentVM)model); };
            }
            else
            {
                Model.Message = "请选择一个大类";
                Model.MessageLevel = RenneZa.Common.Constant.IconType.Error;
            }
        }

        private void BtnAddDataElement_Click(object sender, RoutedEventArgs e)
        {
            var type = Model.SelectedElement as DataElementType;
            if (type != null)
            {
                var frag = new AddDataElementFragment();
                frag.Model.Title = "数据元";
                FragmentStackPush(new FragmentHolder(frag, false));
                // The built result is added under the type captured when the button was clicked.
                frag.ActionSubmited = (model) => { Model.AddDataElement(type, model.BuildResult()); };
            }
            else
            {
                Model.Message = "请选择一个大类";
                Model.MessageLevel = RenneZa.Common.Constant.IconType.Error;
            }
        }
    }
}
