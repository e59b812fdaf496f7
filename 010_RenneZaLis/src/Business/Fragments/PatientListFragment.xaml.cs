/*
 * Patient list view: on load it becomes the Model's MainFragment and starts data loading; a
 * double-click changes a number only for unregistered results, and grid selection is copied into
 * the rows' IsChecked values.
 */
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenneZa.Lis.Business.Fragments
{
    public partial class PatientListFragment : FragmentList
    {
        public PatientListFragment()
        {
            InitializeComponent();
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.MainFragment = this;
            this.Model.InitDatas();
        }
        //修改医嘱号
        private void MouseDouble_ChangeNo(object sender, MouseButtonEventArgs e)
        {
            // Once a result is registered, the double-click does nothing.
            if (!this.Model.PatientItem.IsResultRegist)
            {
                this.Model.ChangeApplyMachineNo(null);
            }
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty selection leaves existing marks untouched.
            if (this.PatientRows?.SelectedItems?.Count > 0)
            {
                // Clears all marks first so only the currently selected rows end up marked; rows
                // whose IsChecked is null are skipped and stay null.
                foreach (dynamic item in this.Model.PatientDatas)
                {
                    if (item.IsChecked != null)
                        item.IsChecked = "";
                }
                foreach (dynamic item in this.PatientRows.SelectedItems)
                {
                    if (item.IsChecked != null)
                        item.IsChecked = SysConstant.SelectedValue;
                }
            }
        }
    }
}
