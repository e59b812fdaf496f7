using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.Common.Controls;
using System.Windows;
using Microsoft.Win32;
using log4net.Core;
using RenneZa.His.Common;
using RenneZa.Common.Model;
using System.Windows.Threading;
using log4net;
using System.Windows.Interop;
using RenneZa.Common.Attach;
using RenneZa.Common.Extension;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public partial class EditPatientDipFgm : DialogFragmentModal
    {
        /// <summary>
        /// Module id of this dialog, separate from the patient list's 904001.
        /// </summary>
        public static int MODULE_ID = 902000;
        public EditPatientDipFgm()
        {
            // Creates the EditPatientDipFgmVM DataContext and the named sections, such as
            // DIP_PATIENT and the tab items, that are reachable as fields.
            InitializeComponent();
        }

        /// <summary>
        /// The submit hands the case to the page's save (PatientDIPMgrFgmVM.DivergeManulImport),
        /// which closes the editor once the save succeeds; a failed save leaves it open with its
        /// message.
        /// </summary>
        protected override void OnCommandSubmit(object obj)
        {
            if (Model.ValidateWithMessage())
            {
                ActionSubmited?.Invoke(Model);
            }
        }
    }
}
