/*
 * List view that initializes its model data after the base load handler has run; the code-behind
 * adds no other behavior.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.Lis.Business.Fragments
{
    /// <summary>
    /// ResultCompareFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ResultCompareFragment : FragmentList
    {
        public ResultCompareFragment()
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
