/*
 * Opens a read-only medical-record viewer as a modal window and returns the document content
 * chosen in it. The constructor links the window's EmrView and its fragment model to a new record
 * view model in both directions. Show sets the patient and document ids, calls Init, blocks on
 * ShowDialog, and then reads SelectedDocContent.
 */
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.DocView.Common;
using RenneZa.DocView.Fragments;
using RenneZa.Emr.View;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 病程打开病历查看页面
    /// </summary>
    public partial class PatientDocHistoryFgm : Window
    {
        public static int MODULE_ID = 901008;

        public PatientDocHistoryFgm(string parentModule = null)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.EmrVM = new PatientBLDocRecordEmrVM(this.EmrView, parentModule);
            // The back-reference lets the record view model reach the window's model, for example
            // for its title and module id.
            Model.EmrVM.FragmentVM = Model;
        }

        public static string Show(long patientId, string patientName, int docId, string docName, string parentModule)
        {
            PatientDocHistoryFgm fgm = new PatientDocHistoryFgm(parentModule);
            fgm.Model.Title = "病历查看 - " + docName + " - " + " (内容不可编辑)";
            fgm.Model.EmrVM.ParentModule = parentModule;
            fgm.Model.EmrVM.PatientId = patientId;
            fgm.Model.EmrVM.DocId = docId;
            // Init runs only after ParentModule, PatientId and DocId are set, so it loads the
            // requested document.
            fgm.Model.EmrVM.Init();

            fgm.ShowDialog();

            // ShowDialog returns only after the window closes, so this is the value selected while
            // the dialog was open.
            return fgm.Model.EmrVM.SelectedDocContent;
        }
    }
}
