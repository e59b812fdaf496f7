/*
 * Exports one PDF per case record that PatientCaseInfoApi.ListN041 returns for the current query,
 * into a folder the user picks. One initialized PatientBLHomeFgmVM and one report helper are
 * reused for every record. A failure on one record is collected and the loop goes on, and a final
 * alert gives the totals and the messages.
 */
using System;
using System.Windows.Forms;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM
    {
        public async void Export_Click()
        {
            var caseInfos = await PatientCaseInfoApi.ListN041(BuildQueryData());

            // On a null or empty result the method alerts and returns before any dialog or view
            // model is created.
            if (caseInfos == null || caseInfos.Count == 0)
            {
                WdWinUtils.Alert("无病历信息", "提示");
                return;
            }

            var fbd = new FolderBrowserDialog();
            fbd.Description = "请选择需要导出的文件夹";
            if (fbd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var rootPath = fbd.SelectedPath;

            var vm = new PatientBLHomeFgmVM();
            vm.ModuleId = PatientBLHomeFgm.MODULE_ID;
            // Init must finish before the loop, because LoadExportReport runs on this one instance
            // for every record.
            await vm.Init(null);

            var reportHelper = ReportHelper.New();

            int successCount = 0;
            string errorMessage = "";

            try
            {
                for (int i = 0; i < caseInfos.Count; i++)
                {
                    Fragment?.Loading?.Show($"正在处理第{i + 1}个，共{caseInfos.Count}个");
                    // With dynamic, VisitId and PatientName are resolved at run time, so a record
                    // without them throws inside the inner try and counts as a failure.
                    dynamic item = caseInfos[i];

                    try
                    {
                        await vm.LoadExportReport(reportHelper, item.VisitId, item.PatientName);

                        // This saves what LoadExportReport just loaded into the shared helper, so
                        // it must follow that call. The stay's id in the name keeps two patients of
                        // the same name from sharing one file.
                        reportHelper.ExportPdf(rootPath + "\\" + item.PatientName + "_" + item.VisitId + ".pdf");

                        successCount++;
                    }
                    catch (Exception ex)
                    {
                        errorMessage = errorMessage + ex.Message + "\n";
                    }
                }
            }
            finally
            {
                // Hiding the overlay in finally keeps it from staying up if an exception escapes
                // the loop.
                Fragment?.Loading?.Hide();
            }

            // For example, 5 records with 2 failures reports 5 in all and 3 exported, followed by
            // the two messages.
            WdWinUtils.Alert($"共有{caseInfos.Count}项，成功导出了{successCount}项" + (!string.IsNullOrEmpty(errorMessage) ? "\n" + errorMessage : ""), "提示");
        }
    }
}
