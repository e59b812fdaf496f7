/*
 * List page of quality-control samples. On load it links the view model, loads its data and fixes
 * the top row at 240 units. When the pagination control changes page, the event's original source
 * goes to LoadSampleDatas.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Lis.DictManagement.ViewModel.QualityControl;

namespace RenneZa.Lis.DictManagement.Fragments.QualityControl
{
    /// <summary>
    /// SampleProjectFragment.xaml 的交互逻辑
    /// </summary>
    public partial class SampleProjectFragment : FragmentList
    {
        public SampleProjectFragment()
        {
            InitializeComponent();
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.fragment = this;
            Model.InitDatas();
            top.Height = new GridLength(240d);
        }
        private void Pagination_GroupPageIndexChanged(object sender, RoutedEventArgs e)
        {
            // OriginalSource is passed, not sender. For a routed event, that is the element that
            // raised it, which can differ from the element this handler is attached to.
            Model.LoadSampleDatas(e.OriginalSource);
        }
    }
}
