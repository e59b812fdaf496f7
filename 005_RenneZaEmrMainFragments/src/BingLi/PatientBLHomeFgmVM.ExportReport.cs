using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Helper;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeFgmVM : ModalViewModel
    {
        /// <summary>
        /// Loads one stay's front page into the given report, for the export page's batch PDF export
        /// (PatientBLHomeExportFgmVM.Export_Click), which then saves the report. The visit id of an
        /// N04-1 row is the stay's id, the one the front page's case is kept under; the report is
        /// filled as the page's own preview fills it (ReportPrintAll), on the dictionaries Init loaded.
        /// The patient's name only names the saved file, so it is not used here.
        /// </summary>
        public async Task LoadExportReport(ReportHelper report, long visitId, string patientName)
        {
            var patientCase = await PatientCaseInfoApi.GetCase(visitId);
            await ReportPrintAll(report, visitId, patientCase.Info.PatientCode);
        }
    }
}
