/*
 * Fragment whose model loads its lookup data when the fragment's load event fires, after the base
 * load handling has run.
 */
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// FareChangeRecordFragment.xaml 的交互逻辑
    /// </summary>
    public partial class FareChangeRecordFragment : FragmentList
    {
        public FareChangeRecordFragment()
        {
            InitializeComponent();
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // This runs on every load event, not once in the constructor.
            Model.InitData();
        }
    }
}
