/*
 * List page of test types. Each time it loads, it only asks the view model to load its data.
 * Unlike the quality-control pages, it never sets Model.fragment.
 */
using RenneZa.Common.Fragments;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// TestTypeFragment.xaml 的交互逻辑
    /// </summary>
    [SuppressMessage("ReSharper", "ArrangeAccessorOwnerBody")]
    public partial class TestTypeFragment : FragmentList
    {

        public TestTypeFragment()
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
