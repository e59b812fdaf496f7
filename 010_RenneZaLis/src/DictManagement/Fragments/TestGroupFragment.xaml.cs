/*
 * Builds the XAML view; on load, after the base handling, it gives the view model a reference to
 * this fragment and then calls InitDatas.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// TestGroupFragment.xaml 的交互逻辑
    /// </summary>
    public partial class TestGroupFragment : FragmentList
    {
        public TestGroupFragment() : base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Assigned before initialisation, and assigned again along with InitDatas on every
            // Loaded event.
            Model.fragment = this;
            Model.InitDatas();

        }
    }
}
