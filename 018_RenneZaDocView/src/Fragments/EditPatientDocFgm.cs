/*
 * Hosts a patient document view in a modal fragment and forwards edit, show, create, delete, list
 * and macro-refresh requests to its view model. Most of these operations call Init first, which
 * builds a fresh PatientDocumentVM from the current EmrView, ParentModule and PreviewMode,
 * replacing the one made before. PreviewMode controls whether the document is read-only and
 * whether its toolbar shows. PDF export renders the document to JPG pages in a new temp folder,
 * then writes them one per A4 page with iTextSharp. Closing can be vetoed by the document view
 * model, and ClosedEvent is raised once closing has finished.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using RenneZa.Common.Fragments;

using System.ComponentModel;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// EditPatientDocFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditPatientDocFgm : FragmentModal
    {
        public static int MODULE_ID = 901004;
        /// <summary>
        /// Defaults to true, so documents open read-only with the toolbar hidden unless EditDoc or
        /// the ReadOnly setter changes it.
        /// </summary>
        public bool PreviewMode { get; set; } = true;

        public EventHandler ClosedEvent = null;

        public string ParentModule { get; set; }

        public new EditPatientDocFgmVM ViewModel
        {
            get
            {
                return Model;
            }
        }

        public EditPatientDocFgm()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            Init();
        }

        /// <summary>
        /// Runs on load and again at the start of most operations, each time creating a new
        /// PatientDocumentVM and wiring its back references. Print, the ReadOnly setter and
        /// SetPropertyValues use whatever Model.EmrVM already exists.
        /// </summary>
        private void Init()
        {
            Model.ModuleId = MODULE_ID;
            Model.ParentModule = ParentModule;

            Model.EmrVM = new PatientDocumentVM(this.EmrView, ParentModule);
            Model.EmrVM.FragmentModal = this;
            Model.EmrVM.FragmentVM = Model;
            Model.EmrVM.ReadOnly = PreviewMode;
            Model.EmrVM.ShowToolBar = !PreviewMode;
            Model.ExportPDFCommand = new RenneZa.Common.Command.ActionCommand(this.OnExportPDFCommand);
        }

        public async Task EditDoc(long docId, int docIdx = 1)
        {
            // Cleared before Init so the new view model is created editable with its toolbar
            // shown. The flag stays false for later calls on this fragment.
            PreviewMode = false;

            Init();

            await Model.EditDoc(docId, docIdx);
            
        }

        public async Task ShowDoc(long docId, int docIdx = 1)
        {
            Init();

            await Model.ShowDoc(docId, docIdx);
        }

        public async Task CreateDoc(long templateId, long docId, string docName, string[] images, bool isOverrid = false,
            Dictionary<string, string> data = null, Dictionary<string, string[]> tagImages = null, int docIdx = 1)
        {
            Init();

            await Model.CreateDoc(templateId, docId, docName, images, isOverrid, data, tagImages, docIdx);
        }

        /// <summary>
        /// Uses Model.AddDoc with no template, unlike the overload above.
        /// </summary>
        public async Task CreateDoc(long docId, string docName)
        {
            Init();

            await Model.AddDoc(docId, docName);
        }

        public async Task DeleteDoc(long docId, int docIdx)
        {
            Init();

            await Model.DeleteDoc(docId, docIdx);
        }

        public async Task<List<Models.DocInfo>> ListDoc(string hospCode, long docId)
        {
            Init();

            return await Model.ListDoc(hospCode, docId);
        }

        public void Print()
        {
            Model.EmrVM.PrintCommand?.Execute(null);
        }

        /// <summary>
        /// Another view of PreviewMode. The setter updates the current EmrVM directly instead of
        /// rebuilding it.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return PreviewMode;
            }
            set
            {
                PreviewMode = value;
                Model.EmrVM.ReadOnly = PreviewMode;
                Model.EmrVM.ShowToolBar = !PreviewMode;
            }
        }

        public void SetPropertyValues(Dictionary<string, string> values)
        {
            // A null dictionary is ignored rather than passed on.
            if (values == null)
            {
                return;
            }

            Model.EmrVM.SetDeGroupTextByCode(values);
        }

        public async Task RefreshDocMacro(long docId, int docIdx = 1)
        {
            Init();

            await Model.RefreshDocMacro(docId, docIdx);
        }

        public void ExportPdf(string path)
        {
            // A new GUID-named folder per export keeps page images from earlier exports out of
            // this one.
            string savePath = System.IO.Path.GetTempPath() + "\\" + Guid.NewGuid().ToString() + "\\";

            System.IO.Directory.CreateDirectory(savePath);

            EmrView.HCEmrView.SaveToImage(savePath, "", "jpg", false);

            string[] paths = System.IO.Directory.GetFiles(savePath);

            List<string> jpgs = new List<string>();

            // Pages are picked by the names 1.jpg, 2.jpg and so on, up to the number of files in
            // the folder. With three files, it checks 1.jpg to 3.jpg in that order, which keeps
            // page order independent of directory listing order. Files with other names are
            // skipped.
            for (int i=0; i<paths.Length; ++i)
            {
                string filename = savePath + (i + 1).ToString() + ".jpg";

                if (System.IO.File.Exists(filename))
                {
                    jpgs.Add(filename);
                }
            }

            string filePath = path;
            // Zero margins together with ScaleToFit let each page image fill as much of an A4 page
            // as its aspect ratio allows.
            iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 0, 0, 0, 0);
            iTextSharp.text.pdf.PdfWriter.GetInstance(doc, new System.IO.FileStream(filePath, System.IO.FileMode.Create));
            doc.Open();

            foreach (string f in jpgs)
            {
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(f);
                image.ScaleToFit(iTextSharp.text.PageSize.A4.Width, iTextSharp.text.PageSize.A4.Height);
                doc.Add(image);
            }

            // Closing the document finishes writing the PDF to the stream opened above.
            doc.Close();

            Console.WriteLine("已保存到 " + filePath);
        }

        private void OnExportPDFCommand(object obj)
        {
            string path = SaveFile("", "导出PDF文件", "pdf (*.pdf)|*.pdf");
            // SaveFile returns null when the dialog is cancelled, so nothing is exported and no
            // message is shown.
            if (!string.IsNullOrEmpty(path))
            {
                ExportPdf(path);
                Model.ShowSuccessMsg("已导出到" + path);
            }
        }

        /// <summary>
        /// 选择保存文件路径
        /// </summary>
        public static string SaveFile(string fileName = "", string title = "保存文件", string filter = "所有文件(*.*)|*.*")
        {
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Title = title;
            dialog.RestoreDirectory = true;
            dialog.Filter = filter;
            dialog.FileName = fileName;
            // The chosen path is returned only when the user confirms with OK.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dialog.FileName;
            }
            return null;
        }

        public override void OnClosing(CancelEventArgs e)
        {
            // The document view model decides whether the fragment may close. A false result
            // cancels the close.
            if(!Model.EmrVM.OnClosing())
            {
                e.Cancel = true;
            }
        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Raised after the base close handling, with null event args.
            if (ClosedEvent != null)
            {
                ClosedEvent(this, null);
            }
        }
    }
}
