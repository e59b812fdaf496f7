/*
 * Shows stop records for one drug stock entry in a modal: the constructor stores that id on the
 * view model, and InitData is called once the fragment has loaded.
 */
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Util;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class ViewStopRecordFragment : FragmentModal
    {
        public ViewStopRecordFragment(long drugStockId)
        {
            InitializeComponent();
            Model.DrugStockId = drugStockId;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
    }
}
