/*
 * Modal dialog for choosing between two options held in ConfigTypeViewModel. The constructor
 * pre-selects one option from its argument. On submit, it passes the model to ActionSubmited
 * subscribers and then asks its parent to close it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfigTypeFragment.xaml
    /// </summary>
    public partial class ConfigTypeFragment : RenneZa.Common.Fragments.DialogFragmentModal
    {
        public ConfigTypeViewModel Model { get; private set; }

        public ConfigTypeFragment(int w_Sel)
        {
            InitializeComponent();
            Model = new ConfigTypeViewModel();
            this.DataContext = Model;
            // The view model is set after InitializeComponent, so its submit and cancel commands are
            // wired here (FragmentModal wires them only for a data context present at initialization).
            InitialCommand();
            // Only 1 selects IfZfjk, and any other value selects IfYbjk. ResultVal is then
            // overwritten with the raw argument. For example, 3 sets IfYbjk, whose setter writes
            // 2, and ResultVal ends as 3.
            if (w_Sel == 1) Model.IfZfjk = true; else Model.IfYbjk = true;
            Model.ResultVal = w_Sel;
        }
        protected override void OnCommandSubmit(object obj)
        {
            base.OnCommandSubmit(obj);
            // Subscribers get the model before the dialog closes, so they can read ResultVal.
            ActionSubmited?.Invoke(Model);
            ParentFragment?.FragmentClose(this);
        }
    }
}
