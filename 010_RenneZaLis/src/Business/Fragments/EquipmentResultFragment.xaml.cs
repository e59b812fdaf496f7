/*
 * Code-behind for the equipment result panel. After the base load handling runs, it has its view
 * model load data through InitDatas.
 */
using System.Windows;
using RenneZa.Lis.Business.ViewModel;

namespace RenneZa.Lis.Business.Fragments
{
    public partial class EquipmentResultFragment
    {
        public EquipmentResultFragment()
        {
            InitializeComponent();
        }


        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }  
    }
}
