/*
 * Builds the XAML view when constructed, then on load lets the base class finish its handling
 * before calling the view model's InitDatas.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// BiaoBenTypeFragment.xaml 的交互逻辑
    /// </summary>
    public partial class BiaoBenTypeFragment : FragmentList
    {
        public BiaoBenTypeFragment():base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Comes after the base call, so the base class's own loaded handling has finished
            // first, and it runs again on every Loaded event.
            Model.InitDatas();

        }
    }
}
