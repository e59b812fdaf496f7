/*
 * Builds the XAML view. On load it assigns itself to the view model's capitalised Fragment member
 * and initialises data. Double-clicking the data grid calls HosDictSysParamSave with null.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// SysParamFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SysParamFragment : FragmentList
    {
        public SysParamFragment() : base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // This member is named Fragment, unlike the lowercase fragment used by the other view
            // models, and it is set before InitDatas.
            Model.Fragment = this;
            Model.InitDatas();

        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Mouse event data is not used, and the call always receives null.
            Model.HosDictSysParamSave(null);
        }
    }
}
