/*
 * Wires a list fragment to its model: construction tags the model with the module id, loading runs
 * the base handler and then navigates the model with no parameter, and focus leaving the fragment
 * is sent back to the begin date.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// ZYHuiZongFaYaoFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ZYHuiZongFaYaoFragment : FragmentList
    {
        public ZYHuiZongFaYaoFragment()
        {
            InitializeComponent();
            // Read once per instance, so a later change to MODULE_ID only affects fragments built
            // afterwards.
            Model.ModuleId = MODULE_ID;
        }

        public static int MODULE_ID = 303000;

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handler, with a null navigation argument.
            Model.OnNavigatedTo(null);
        }

        protected override bool OnFocusMoveOutside()
        {
            // Flags the model to focus its begin date instead of letting focus leave.
            Model.BeginDateFocus = true;
            return true;
        }
    }
}
