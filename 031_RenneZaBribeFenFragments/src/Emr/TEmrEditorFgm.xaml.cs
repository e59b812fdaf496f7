/*
 * Code-behind for the standalone record editor window. The constructor links the view model to the
 * embedded EmrView, turns trace off and hides it, and binds the export command, which saves the
 * document as a PNG named by the current time into a folder the user picks.
 */
using System;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.His.Common;
using RenneZa.Emr.View;
using HC.View;
using System.Windows;

namespace RenneZa.BribeFen.Fragments.Emr
{
    /// <summary>
    /// 单机版病历编辑
    /// </summary>
    public partial class TEmrEditorFgm : FragmentModal
    {
        public TEmrEditorFgm()
        {
            InitializeComponent();
            // EditorVM must be set before IsTrace and IsHideTrace, whose setters write through
            // EditorVM.EmrView.
            this.Model.EditorVM = new TEmrEditorVM(this.EmrView);
            this.Model.EditorVM.FragmentModal = this;
            this.Model.ExportPdfCommand = new ActionCommand(OnExportPdfCommand);
            this.Model.IsTrace = false;
            this.Model.IsHideTrace = true;
        }

        private void OnExportPdfCommand(object obj)
        {
            string filePath = Utils.FileUtils.OpenFolder("");
            if (!string.IsNullOrEmpty(filePath))
            {
                this.EmrView.HCEmrView.SaveToImage(filePath + "/", DateTime.Now.ToString("yyyyMMddHHmmss") + ".png", "png", false);
            }
        }
    }
}
