/*
 * Builds the XAML view on construction and, once loaded, calls the view model's InitDatas after
 * the base class's loaded handling.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// SendTypeFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SendTypeFragment : FragmentList
    {
        public SendTypeFragment():base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Comes after the base call and repeats if Loaded fires again.
            Model.InitDatas();

        }
    }
}
