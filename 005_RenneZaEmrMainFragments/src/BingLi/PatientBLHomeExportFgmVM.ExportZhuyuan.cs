/*
 * Toggles a per-patient export flag and runs CSV exports through a data-work project loaded from
 * ExportJgzhuyuanbingan. Each export method finds an interface and its BuildQueryData work in that
 * project, puts BuildQueryData() into a fresh context, and runs the work. When CsvStyle matches
 * the style literal, it also rewrites the produced file as GBK and packs it into a zip named from
 * YLJGID, HospName and the Begin month. Any exception along the way is caught and shown as a
 * warning message. CheckQCResult compares a settlement QC response's QDLSH with the current
 * patient's Sffyshb.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Renneza.Service.Client;
using RenneZa.His.Common.HisCache;
using RenneZa.Emr.Models;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api.Busi.DIP.Domain.Resp;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using BribeFen.TDataWork;
using RenneZa.BribeFen.Utils;
using RenneZa.Common.Interfaces;
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;
using Renneza.Common;
using System.Web;
using System.Linq.Expressions;
using RenneZa.Common.Helper;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        private void SetDoExport(object o)
        {
            // Marks every loaded patient for export. A null PatientList does nothing because of
            // the ?. operator.
            this.PatientList?.ForEach(p => p.SingleDo = true);
        }

        private void SetNoExport(object o)
        {
            // Clears the export mark on every patient, with the same null handling as SetDoExport.
            this.PatientList?.ForEach(p => p.SingleDo = false);
        }


        // CSV批量导出
        private void Export()
        {
            try
            {
                var dataWorkInterface = TDataWorkProject.FromFile(ExportJgzhuyuanbingan.Path, typeof(PatientBLHomeExportFgmVM), ExportJgzhuyuanbingan.ResourceName).Find(a => a.Name == ExportJgzhuyuanbingan.Name);
                // A CsvStyle equal to the literal selects the interface of that same name. Any
                // other value, null included, selects the other interface.
                string iCode = "个性".Equals(CsvStyle) ? "个性" : "医-脱";
                var data = dataWorkInterface.Interfaces.Find(p => p.Name == iCode);
                var dataWorker = data.Works.Find(a => a.Name == DataWorkerHelper.BuildQueryData);
                var dataWorkContext = ContextUtil.NewContext(data);
                // The query data has to be in the context before Run, because the work gets its
                // input from this context.
                dataWorkContext[InterfaceDataItemHelper.Data] = BuildQueryData();

                dataWorker.Run(dataWorkContext);

                if ("个性".Equals(CsvStyle))
                {
                    // The work reports its output file through the "FilePath" context key. If that
                    // key is missing or empty, the zip step is skipped but success is still shown.
                    string resultPath = dataWorkContext["FilePath"]?.ToString();
                    if (!string.IsNullOrEmpty(resultPath))
                    {
                        string result = File.ReadAllText(resultPath);
                        // Reads the file with the default encoding, then writes it back in place
                        // as GBK.
                        File.WriteAllText(resultPath, result, Encoding.GetEncoding("GBK"));
                        // 获取文件的目录路径
                        string fileDirectory = new FileInfo(resultPath).DirectoryName;

                        // For example, YLJGID "A1", HospName "H" and a Begin in March 2024 give
                        // "<dir>\A1_H_202403.zip".
                        string zipFilePath = fileDirectory + '\\' + YLJGID + '_' + HospName + '_' + Begin.Value.ToString("yyyyMM") + ".zip";
                        // ZipArchiveMode.Create opens the file as new and fails if it already
                        // exists, so an older zip is removed first.
                        if (File.Exists(zipFilePath))
                        {
                            // 如果存在  则删除原来的压缩包
                            File.Delete(zipFilePath);
                        }
                        using (ZipArchive archive = System.IO.Compression.ZipFile.Open(zipFilePath, ZipArchiveMode.Create))
                        {
                            // The entry uses only the file name, so the archive holds a single
                            // entry with no folder path.
                            archive.CreateEntryFromFile(resultPath, Path.GetFileName(resultPath));
                        }
                    }
                }

                this.ShowSuccessMsg("导出成功");
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("导出失败：" + e.Message, IconType.Warning);
            }
        }

        // CSV批量导出
        private void ExportZhuyuan()
        {
            try
            {
                string projectFilePath = ExportJgzhuyuanbingan.Path;
                string resourceName = ExportJgzhuyuanbingan.ResourceName;
                string name = ExportJgzhuyuanbingan.Name;

                // Unlike Export, this method always uses the JGZY_BASE_INFO interface, whatever
                // CsvStyle is. The steps after Run are the same.
                var data = TDataWorkProject.FromFile(projectFilePath, typeof(PatientBLHomeExportFgmVM), resourceName).Find(p => p.Name == name).Interfaces.Find(a => a.Name == DataWorkerHelper.JGZY_BASE_INFO);
                var dataWorker = data.Works.Find(a => a.Name == DataWorkerHelper.BuildQueryData);
                var dataWorkContext = ContextUtil.NewContext(data);
                dataWorkContext[InterfaceDataItemHelper.Data] = BuildQueryData();

                dataWorker.Run(dataWorkContext);


                if ("个性".Equals(CsvStyle))
                {
                    string resultPath = dataWorkContext["FilePath"]?.ToString();
                    if (!string.IsNullOrEmpty(resultPath))
                    {
                        string result = File.ReadAllText(resultPath);
                        File.WriteAllText(resultPath, result, Encoding.GetEncoding("GBK"));
                        // 获取文件的目录路径
                        string fileDirectory = new FileInfo(resultPath).DirectoryName;

                        string zipFilePath = fileDirectory + '\\' + YLJGID + '_' + HospName + '_' + Begin.Value.ToString("yyyyMM") + ".zip";
                        if (File.Exists(zipFilePath))
                        {
                            // 如果存在  则删除原来的压缩包
                            File.Delete(zipFilePath);
                        }
                        using (ZipArchive archive = System.IO.Compression.ZipFile.Open(zipFilePath, ZipArchiveMode.Create))
                        {
                            archive.CreateEntryFromFile(resultPath, Path.GetFileName(resultPath));
                        }
                    }
                }

                this.ShowSuccessMsg("导出成功");
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("导出失败：" + e.Message, IconType.Warning);
            }
        }

        private bool CheckQCResult(SettleQCResp qc)
        {
            // Returns true only when the response's QDLSH equals the current Patient's Sffyshb.
            return qc.QDLSH.Equals(Patient.Sffyshb);
        }
    }
}
