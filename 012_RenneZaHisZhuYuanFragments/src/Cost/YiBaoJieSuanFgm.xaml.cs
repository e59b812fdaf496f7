/*
 * Modal fragment that, on construction, gives its view model the module id, itself and the
 * diagnosis panel's view model, then focuses the text box; on closing it defers to the model, and
 * after closing it runs an optional callback.
 */
using System;
using System.ComponentModel;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// Interaction logic for YiBaoJieSuanFgm.xaml
    /// </summary>
    public partial class YiBaoJieSuanFgm : FragmentModal
    {
        public static int MODULE_ID = 801006;
        /// <summary>
        /// Runs once the fragment has closed; may be left null.
        /// </summary>
        public Action ClosedEventAction;

        public YiBaoJieSuanFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            // zdPanel is created by InitializeComponent, so this must come after it.
            Model.ZhenDuanVM = zdPanel.ViewModel;
            tbYouHui.Focus();
        }

        public override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Runs after the base class has handled the closing event.
            Model.OnClosing();
        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            ClosedEventAction?.Invoke();
        }
    }
}
