/*
 * List page of equipment functions. On load it links the view model, loads its data and fixes the
 * left column at 300 units. Double-clicking the grid asks the model for the "Setting" operation.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Lis.DictManagement.ViewModel.QualityControl;

namespace RenneZa.Lis.DictManagement.Fragments.QualityControl
{
    /// <summary>
    /// HospitalEquipFunctionFragment.xaml 的交互逻辑
    /// </summary>
    public partial class HospitalEquipFunctionFragment : FragmentList
    {
        public HospitalEquipFunctionFragment()
        {
            InitializeComponent();
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.fragment = this;
            Model.InitDatas();
            // The width is set after InitDatas on every load, replacing the column's earlier
            // width.
            left.Width = new GridLength(300d);
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only the operation name "Setting" is passed. The grid row itself is not sent.
            Model.EquipFunctionOpt("Setting");
        }
    }
}
