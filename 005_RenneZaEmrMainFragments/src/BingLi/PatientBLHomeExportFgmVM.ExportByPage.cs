/*
 * Exports patient case documents by splitting the Begin–End range into windows of BatchDays days
 * and running one export per window. Export builds the header array and hands ExportCSV to
 * ExportByPage as the per-window action. ExportByPage moves the shared Begin and End properties
 * forward window by window, then restores them and IsExportHeader when it finishes. ExportCSV
 * fetches the cases for the current query, asks for confirmation and a folder, and saves each
 * case's documents as PDF under folder\PatientName\TreatCode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.BribeFen.Utils;
using Renneza.Service.Client;

namespace RenneZa.Emr.Main.Fragments.BingLi;

/// <summary>
///     病例报告上报ViewModel
/// </summary>
public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
{
    /// <summary>
    ///     导出
    /// </summary>
    private async void Export(string filePath)
    {
        // A BatchDays of zero falls back to windows of 15 days.
        BatchDays = BatchDays == 0 ? 15 : BatchDays;

        var headers = new List<string>(_N041Fields);
        // _N041Fields must be non-empty, or indexing the first element throws.
        headers[0] = headers[0].ToUpper();
        // The two inserted columns push the upper-cased first field to index 2.
        headers.Insert(0, "病人类型");
        headers.Insert(1, "就诊性质");
        _headers = headers.ToArray();
        try
        {
            await ExportByPage(async () =>
            {
                await ExportCSV();
            });
            WdWinUtils.Alert($"导出成功，导出文件：{filePath}", "提示");
            // The hospital name is saved only after every window has succeeded.
            HisConfiguration.SetConfig(_HospitalName, HospName);
        }
        catch (Exception ex)
        {
            WdWinUtils.Alert($" 数据导出失败，{ex.Message}", "提示");
        }
    }
    
    /// <summary>
    ///     分页导出
    /// </summary>
    private async Task ExportByPage(Func<Task> func)
    {
        // Begin and End must both be set, or reading Value throws before any window runs.
        var tmBegin = Begin!.Value;
        var tmEnd = End!.Value;

        Begin = tmBegin;
        // The first window is clipped to the overall end, so Begin Jan 1 10:00, End Jan 20 and 15
        // days gives End Jan 16 10:00.
        End = tmBegin.AddDays(BatchDays) > tmEnd ? tmEnd : tmBegin.AddDays(BatchDays);
        var beginIsExportHeader = IsExportHeader;
        try
        {
            var i = 0;
            while (Begin < End)
            {
                var message = $"开始上报时间：{Begin:yyyy-MM-dd HH:mm} 结束上报时间：{End:yyyy-MM-dd HH:mm}";
                ShowErrorMsg(message);
                Loading?.Show(message);
                // Only the first window keeps the caller's header flag; later windows clear it.
                IsExportHeader = i == 0 && IsExportHeader;
                try
                {
                    await func();

                    // The next window starts at midnight after the previous End, so Jan 16 10:00
                    // becomes Jan 17 00:00, and End is clipped to Jan 20.
                    Begin = End.Value.Date.AddDays(1);
                    End = Begin.Value.AddDays(BatchDays) > tmEnd
                        ? tmEnd
                        : Begin.Value.AddDays(BatchDays);
                    i++;
                }
                catch (Exception ex)
                {
                    // Begin and End are left unchanged, so the same window runs again after the
                    // pause.
                    if (ex is OutOfMemoryException)
                    {
                        GC.Collect();//清理垃圾，能释放部分内存
                        message = $"内存系数已达到上限，上报程序【休息10秒钟，再继续执行...】";
                        ShowErrorMsg(message);
                        Loading?.Show(message);
                        await Task.Delay(10000);
                    }
                    else throw ex;
                }
            };
        }
        finally
        {
            // The caller's range and header flag are restored even when an exception escapes.
            Begin = tmBegin;
            End = tmEnd;
            IsExportHeader = beginIsExportHeader;
            Loading?.Hide();
        }
    }
    

    /// <summary>
    ///     导出病历文档
    /// </summary>
    private async Task ExportCSV()
    {
        try
        {
            // Reads a single page of at most 10000 rows from offset 0.
            var lst = (await PatientCaseInfoApi.ListByPage(BuildQueryData(), 10000, 0)).DataList;
            if (lst != null && lst.Any())
            {
                // This prompt and the folder picker appear once per window.
                if (WdWinUtils.AskYesNo($"病例获取记录数 {lst.Count}，确定要开始导出？", "确认") != MessageBoxResult.Yes)
                {
                    return ;
                }

                var desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                var folder = FileUtils.OpenFolder(desktop);

                if (string.IsNullOrEmpty(folder))
                {
                    return;
                }
                
                for (var i = 0; i < lst.Count; i++)
                {
                    dynamic item = lst[i];
                    Fragment?.Loading?.Show($"总数 {lst.Count}，正在上报{item.PatientName}的病历，编号{item.TreatCode}... 第 {i + 1}/{lst.Count} 条");
                    var path = $@"{folder}\{item.PatientName}\{item.TreatCode}";

                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    await PatientBingLiDocumentEmrVM.ExportPatientDocToPdf(RenneZa.His.Common.His.his.HospitalCode, item.TreatId, path);
                }
                lst = null;
                folder = null;
            }
        }
        catch (Exception ex)
        {
            // The error is shown here and not rethrown, so ExportByPage goes on to the next
            // window.
            WdWinUtils.Alert($" 数据导出失败，{ex.Message}", "提示");
        }
        finally
        {
            Fragment?.Loading?.Hide();
        }
    }
}
