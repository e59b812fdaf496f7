/*
 * Builds the XAML view when constructed and, on load, calls the view model's InitDatas after the
 * base class's loaded handling.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// GroupMatchFragment.xaml 的交互逻辑
    /// </summary>
    public partial class GroupMatchFragment : FragmentList
    {
        public GroupMatchFragment()
            : base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs only after the base call returns, and runs again on any later Loaded event.
            Model.InitDatas();

        }
    }
}
