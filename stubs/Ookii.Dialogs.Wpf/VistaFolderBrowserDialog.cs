// A stand-in for Ookii's folder dialog (Ookii.Dialogs.Wpf), which is not served here. It asks for
// a folder through Windows Forms' FolderBrowserDialog, starting at SelectedPath.
namespace Ookii.Dialogs.Wpf
{
    public class VistaFolderBrowserDialog
    {
        public string Description { get; set; }

        public string SelectedPath { get; set; }

        /// <summary>
        /// True when a folder was chosen (SelectedPath then holds it), false on cancel.
        /// </summary>
        public bool? ShowDialog()
        {
            using (var dlg = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlg.Description = Description;
                dlg.SelectedPath = SelectedPath ?? "";
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }
                SelectedPath = dlg.SelectedPath;
                return true;
            }
        }
    }
}
