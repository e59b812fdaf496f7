/*
 * Modal dialog fragment whose constructor exposes its Model as ViewModel and links that model back
 * to this dialog.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientZhenDuanMgrFgm : DialogFragmentModal
    {
        public PatientZhenDuanMgrFgmVM ViewModel { get; set; }

        public PatientZhenDuanMgrFgm()
        {
            InitializeComponent();
            // Model is read only after InitializeComponent has run, so both properties refer to
            // the same object.
            this.ViewModel = this.Model;
            // Gives the model a reference to the dialog that holds it.
            this.Model.Fragment = this;
        }
    }
}
