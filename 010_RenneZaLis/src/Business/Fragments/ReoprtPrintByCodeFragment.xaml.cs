/*
 * Modal view that registers itself with the model and initializes the model on load, without
 * calling the base load handler; callers can set the model's running-only flag through
 * SetOnlyRuning.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Business.ViewModel;

namespace RenneZa.Lis.Business.Fragments
{
    /// <summary>
    /// ReoprtPrintByCodeFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ReoprtPrintByCodeFragment : FragmentModal
    {
        public ReoprtPrintByCodeFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            Model.Fragment = this;
            Model.InitDatas();
        }

        public void SetOnlyRuning(bool onlyRuning)
        {
            Model.IsOnlyRuning = onlyRuning;
        }
    }
}
