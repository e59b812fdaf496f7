/*
 * Modal batch scan view: loading initializes the model, and submit does not close the fragment but
 * runs the model's apply-code lost-focus handler with null, so submitting and leaving the code
 * field share one path.
 */
using RenneZa.Common.Fragments;
using System.Windows;

namespace RenneZa.Lis.Business.Fragments.Child
{
    /// <summary>
    /// BatchScanCodeFragment.xaml 的交互逻辑
    /// </summary>
    public partial class BatchScanCodeFragment : FragmentModal
    {
        public BatchScanCodeFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }

        protected override void OnCommandSubmit(object obj)
        {
            Model.ApplyCodeLostFocus(null);
        }
    }
}
