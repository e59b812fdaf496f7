/*
 * Builds the XAML view on construction; when the fragment loads, the base handler runs first and
 * then the view model initialises its data.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// EquipChannelMatchFragment.xaml 的交互逻辑
    /// </summary>
    public partial class EquipChannelMatchFragment : FragmentList
    {
        public EquipChannelMatchFragment():base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Repeats whenever Loaded fires again, because nothing here records that
            // initialisation already happened.
            Model.InitDatas();

        }
    }
}
