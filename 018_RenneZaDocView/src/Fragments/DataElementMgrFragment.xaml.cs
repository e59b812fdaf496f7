/*
 * Code-behind for a modal fragment that manages data elements shown in a tree. Tree selection and
 * right-clicks both pass the chosen node to the view model. The toolbar handlers check the
 * selected node's kind and whether its HospCode equals DocSysParam.HospitalCode before opening an
 * editor fragment. Each editor is pushed onto the fragment stack and given an ActionSubmited
 * callback that hands the submitted model back to the view model.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.DocView.Models;
using RenneZa.DocView.Common;
using RenneZa.Common.Model.View;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// DataElementMgrFragment.xaml 的交互逻辑
    /// </summary>
    public partial class DataElementMgrFragment : FragmentModal
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public DataElementMgrFragmentVM Model => (DataElementMgrFragmentVM)Resources["Model"];

        /// <summary>
        /// Written into Model.ModuleId both in the constructor and in PostParams, so both paths
        /// report the same id.
        /// </summary>
        public static int MODULE_ID = 903001;

        public DataElementMgrFragment()
        {
            InitializeComponent();
            // Model reads Resources["Model"], which is populated from XAML by InitializeComponent,
            // so this line must come after that call.
            Model.ModuleId = MODULE_ID;
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The click's original source is an inner visual element of the item, so the search
            // walks up the visual tree to the enclosing TreeViewItem; the result is null if none
            // is found.
            TreeViewItem treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;

            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                // Marking the event handled stops the preview event from travelling further, after
                // the clicked item has taken focus.
                e.Handled = true;
                // The cast throws if the item's DataContext is not a DataElementBase.
                Model.SelectElement((DataElementBase)treeViewItem.DataContext);
            }
        }

        static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Matches the exact runtime type only, so subclasses of T are passed over; reaching
            // the root yields null.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        private void BtnSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter starts a search; other keys are ignored.
            if (e.Key == Key.Enter)
            {
                txtName.Focus();
                Model.FindDateElement();
                btnSearch.Focus();
            }
        }

        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // SelectedItem is null when the selection is cleared, and that null is passed on to
            // SelectElement.
            DataElementBase de = (DataElementBase)DETree.SelectedItem;
            Model.SelectElement(de);
        }

        private void BtnAddItem_Click(object sender, RoutedEventArgs e)
        {
            // Both a selected data element and a DataElement node are required; if either is
            // missing, error 5054 is shown.
            if (Model.SelectedDataElement == null || !(Model.SelectedElement is DataElement))
            {
                Model.ShowErrorMsg(PublicResources.ShowErrorMsg_5054, IconType.Error);
                return;
            }

            DataElement de = Model.SelectedElement as DataElement;
            // Items can be added only to elements whose HospCode equals the current hospital code.
            if (de != null &&
                !DocSysParam.HospitalCode.Equals(de.HospCode))
            {
                Model.ShowErrorMsg(PublicResources.ShowErrorMsg_4520, IconType.Error);
                return;
            }

            EditDataElementItemFragment fragment = new EditDataElementItemFragment();
            fragment.Model.Title = PublicResources.Fragment_Title_5096;
            this.FragmentStackPush(new FragmentHolder(fragment, false), -1);
            // The callback is assigned after the push and runs only when the editor submits.
            fragment.ActionSubmited = (model) => {
                Model.AddDataElementItem(model);
            };
        }

        private void BtnAddType_Click(object sender, RoutedEventArgs e)
        {
            // Only a selected type from another hospital blocks this; with nothing selected or a
            // non-type node selected, the editor still opens.
            if (Model.SelectedElement != null &&
                (Model.SelectedElement is DataElementType) &&
                !DocSysParam.HospitalCode.Equals(Model.SelectedElement.HospCode))
            {
                Model.ShowErrorMsg(PublicResources.ShowErrorMsg_4520, IconType.Error);
                return;
            }

            NormalEditFragment fragment = new NormalEditFragment();
            fragment.Model.Title = PublicResources.Fragment_Title_4558;
            this.FragmentStackPush(new FragmentHolder(fragment,false))  ;

            fragment.ActionSubmited = (model) =>
            {
                Model.AddType((NormalEditFragmentVM)model);
            };
        }

        private void BtnUpdateType_Click(object sender, RoutedEventArgs e)
        {
            DataElementBase de = Model.SelectedElement;

            DataElementType type = de as DataElementType;
            // Any selection that is not a type, including null, sets Message and MessageLevel
            // directly instead of calling ShowErrorMsg.
            if (type != null)
            {
                if (!DocSysParam.HospitalCode.Equals(Model.SelectedElement.HospCode))
                {
                    Model.ShowErrorMsg(PublicResources.ShowErrorMsg_4578, IconType.Error);
                    return;
                }

                NormalEditFragment fragment = new NormalEditFragment();
                fragment.Model.Title = PublicResources.Fragment_Title_4558;
                // Pre-fills the editor with the current name.
                fragment.Model.Name = type.Name;
                this.FragmentStackPush(new FragmentHolder(fragment, false));

                fragment.ActionSubmited = (model) =>
                {
                    // type is captured by the closure, so the update targets the type selected at
                    // click time even if the tree selection changes while the editor is open.
                    Model.UpdateType(type, (NormalEditFragmentVM)model);
                };
            }
            else
            {
                Model.Message = PublicResources.ShowErrorMsg_4604;
                Model.MessageLevel = IconType.Error;
            }
        }

        private void BtnAddDataElement_Click(object sender, RoutedEventArgs e)
        {
            DataElementBase de = Model.SelectedElement;

            DataElementType type = de as DataElementType;
            // New data elements are added under a type, so a type node must be selected.
            if (type != null)
            {
                if (!DocSysParam.HospitalCode.Equals(Model.SelectedElement.HospCode))
                {
                    Model.ShowErrorMsg(PublicResources.ShowErrorMsg_4578, IconType.Error);
                    return;
                }

                AddDataElementFragment fragment = new AddDataElementFragment();
                fragment.Model.Title = PublicResources.Fragment_Title_4630;
                this.FragmentStackPush(new FragmentHolder(fragment, false));

                fragment.ActionSubmited = (model) =>
                {
                    // BuildResult converts the submitted editor model into the element added under
                    // the captured type.
                    Model.AddDataElement(type, model.BuildResult());
                };
            }
            else
            {
                Model.Message = PublicResources.ShowErrorMsg_4604;
                Model.MessageLevel = IconType.Error;
            }

        }


        public void PostParams(object type)
        {
            // Any argument that is not a NameValueCollection, including null, becomes an empty
            // collection, so nc["module"] returns null and ParentModule is set to null.
            NameValueCollection nc = type as NameValueCollection ?? new NameValueCollection();
            Model.ParentModule = nc["module"];
            Model.ModuleId = MODULE_ID;
            Model.LoadData("");
        }
    }
}
