/*
 * Builds the XAML view; once loaded, after the base handling, it stores itself on the view model
 * and then calls InitDatas.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// HospitalEquipFragment.xaml 的交互逻辑
    /// </summary>
    public partial class HospitalEquipFragment : FragmentList
    {
        public HospitalEquipFragment():base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // This reference has to be in place before InitDatas runs, which happens on each
            // Loaded event.
            Model.fragment = this;
            Model.InitDatas();

        }

    }
}
