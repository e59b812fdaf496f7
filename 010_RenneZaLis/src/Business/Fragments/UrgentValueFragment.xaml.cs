/*
 * Urgent value list view that, after base loading, gives the model a reference to itself as the
 * main fragment before initializing the model's data, so InitDatas already finds that reference
 * set.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.Lis.Business.Fragments
{
    /// <summary>
    /// UrgentValueFragment.xaml 的交互逻辑
    /// </summary>
    public partial class UrgentValueFragment : FragmentList
    {
        public UrgentValueFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.MainFragment = this;
            Model.InitDatas();
        }

        
    }
}
