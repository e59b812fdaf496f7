/*
 * Modal fragment code-behind that exposes its inherited Model as EditInfectiousDiseaseFgmVM and
 * marks the focus range from sbPatient to txtRemark.
 */
using System.Windows;
using System.Windows.Controls;

using RenneZa.Controls.Component;

namespace RenneZa.His.Common.Fragments.ID
{
    /// <summary>
    /// 传染病登记
    /// </summary>
    public partial class EditInfectiousDiseaseFgm : AutoFocusFragmentModal
    {
        public EditInfectiousDiseaseFgmVM ViewModel => Model;

        public EditInfectiousDiseaseFgm()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates these XAML-named controls.
            FirstControl = sbPatient;
            LastControl = txtRemark;
        }

        private void sbPatient_PanelOpening(object sender, PanelOpeningEventArgs args)
        {

        }
    }
}
