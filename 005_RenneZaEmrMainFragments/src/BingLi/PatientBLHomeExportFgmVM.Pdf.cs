using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using RenneZa.BribeFen.Utils;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Exports the selected patient's record documents as PDF files into a folder the user picks
        /// (a subfolder per patient number), through the record pages' PDF export. Nothing is written
        /// when no folder is picked.
        /// </summary>
        private async Task RequestHuaShi(PatientCaseSheetPrint patient, Dictionary<string, object> query)
        {
            var folder = FileUtils.OpenFolder(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            var path = Path.Combine(folder, patient.PatientNo ?? patient.PatientId.ToString());
            Directory.CreateDirectory(path);
            await PatientBingLiDocumentEmrVM.ExportPatientDocToPdf((string)query["hospital_code"], patient.PatientId, path);
        }
    }
}
