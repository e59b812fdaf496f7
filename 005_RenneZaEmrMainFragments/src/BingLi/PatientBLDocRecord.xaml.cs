/*
 * A modal window that shows one patient's record document and returns the view model's
 * SelectedDocContent. Show sets the patient and document ids on EmrVM, runs Init, and then opens
 * the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;

using RenneZa.Controls;
using RenneZa.Common;
using RenneZa.Common.Model.View;

using Xceed.Wpf.AvalonDock.Layout;

using RenneZa.His.Common;


using RenneZa.His.Models;


using RenneZa.Emr.View;
using RenneZa.Emr.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    // <summary>
    // 病历文档查看
    // </summary>
    public partial class PatientBLDocRecordFgm : Window
    {
        public static int MODULE_ID = 901008;

        public PatientBLDocRecordFgm()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;

            // This runs after InitializeComponent because it needs the EmrView control built from
            // the markup. It also links back to Model.
            Model.EmrVM = new PatientBLDocRecordEmrVM(EmrView);
            Model.EmrVM.FragmentVM = Model;
        }

        public static string Show(long patientId, string patientName, int docId, string docName)
        {
            var frm = new PatientBLDocRecordFgm();
            frm.Model.EmrVM.PatientId = patientId;
            frm.Model.EmrVM.DocId = docId;
            frm.Model.Title = "病历文档查看 - " + patientName + " - " + docName;
            // Init comes after PatientId and DocId are set, so it sees both.
            frm.Model.EmrVM.Init();
            frm.ShowDialog();
            // ShowDialog blocks until the window closes, so this reads the content as it stands at
            // close.
            return frm.Model.EmrVM.SelectedDocContent;
        }
    }
}
