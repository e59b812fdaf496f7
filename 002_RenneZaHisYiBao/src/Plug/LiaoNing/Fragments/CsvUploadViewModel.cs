/*
 * Holds the filter state and commands for an outpatient data upload screen: a date range, a key, a
 * status choice, the record list and the selected record. Search and paging run through private
 * async void handlers that show a loading indicator, await Load with a page index, and turn any
 * exception into a warning message. Batch import reads a UTF-8 CSV chosen by the user and splits
 * each line on commas into a dictionary keyed by header name. It awaits Upload for each row in
 * turn, writes a text report beside the source file, and then reloads the current page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// 4.5.1 门诊数据上传
    /// </summary>
    public partial class CsvUploadViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Supplies LoadingEx, which batch import uses for its progress messages; the
        /// null-conditional calls let the import run even when this is unset.
        /// </summary>
        public HuaXinMgrPanelVM MgrPanelVm { get; set; }

        /// <summary>
        /// Sets the default date range and status options; for example, on 15 March at 10:30, Begin
        /// is 15 February at 00:00 and End is 15 March at 10:30.
        /// </summary>
        public CsvUploadViewModel()
        {
            // 默认开始时间和结束时间
            Begin = new DateTime?(DateTime.Now.Date.AddMonths(-1));

            End = new DateTime?(DateTime.Now);

            // The empty key is the "all" option; "0" and "1" stand for failed and successful
            // uploads.
            UploadStatusMap = new Dictionary<string, string>()
            {
                {"","全部" },
                {"0","失败" },
                {"1","成功" },
            };
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? End
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 卡号
        /// </summary>
        public string Key
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public Dictionary<string, string> UploadStatusMap
        {
            get { return (Dictionary<string, string>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public string UploadStatus
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 记录
        /// </summary>
        public List<object> RecList
        {
            get { return (List<object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 记录
        /// </summary>
        public dynamic SelectedRec
        {
            get { return GetValue(); }
            set { SetValue(value, nameof(SelectedRec)); }
        }

        public ICommand SearchCommand
        {
            // Each read builds a new ActionCommand, so a binding gets a fresh instance every time
            // it reads the property.
            get { return new ActionCommand(SearchAsync, 500); }
        }

        public ICommand UploadCommand
        {
            get { return new ActionCommand(o => Upload(), 500); }
        }

        public ICommand CommandPage
        {
            get { return new ActionCommand(LoadPageAsync, 500); }
        }

        public ICommand BatchImportCommand
        {
            get { return new ActionCommand(BatchImportAsync, 500); }
        }

        /// <summary>
        /// 从Dictionary安全获取字段值
        /// </summary>
        private string GetRowValue(Dictionary<string, string> dict, string key)
        {
            // Returns an empty string rather than throwing when the dictionary is null or the key
            // is missing, so a row without VISIT_NO still yields a report line.
            if (dict != null && dict.TryGetValue(key, out var value))
            {
                return value;
            }
            return "";
        }

        /// <summary>
        /// A search always starts again from page 0. The handler is async void, so it catches its
        /// own exceptions, because none can reach the caller.
        /// </summary>
        private async void SearchAsync(object param)
        {
            this.Loading?.Show("正在加载门诊收费相关数据......");

            try
            {
                // Awaits the page load before the finally block hides the indicator, so the
                // indicator stays up for the whole load.
                await this.Load(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"\r\n处理失败。{ex.Message}", IconType.Warning);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        private async void BatchImportAsync(object param)
        {
            try
            {
                var openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Filter = "CSV文件|*.csv";
                openFileDialog.Title = "选择门诊数据CSV文件";

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(openFileDialog.FileName))
                    {
                        var filePath = openFileDialog.FileName;

                        // The report is written to the CSV's folder with a second-resolution
                        // timestamp, for example 门诊数据上传报告_20240315_103000.txt.
                        var reportPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filePath), $"门诊数据上传报告_{DateTime.Now:yyyyMMdd_HHmmss}.txt");

                        // 读取CSV文件
                        var allLines = File.ReadAllLines(filePath, Encoding.UTF8);
                        
                        // A file with only a header line, or with no lines at all, is rejected
                        // before any upload starts.
                        if (allLines.Length < 2)
                        {
                            ShowInfoMsg("文件格式错误！CSV文件需要至少两行数据。");
                            return;
                        }

                        // 解析CSV表头
                        var headerLine = allLines[0];
                        // Splitting on plain commas means a quoted field that contains a comma
                        // becomes two fields.
                        var headers = headerLine.Split(',');

                        // 统计数量
                        var totalCount = allLines.Length - 1; // 减去表头
                        var successList = new List<string>();
                        var failList = new List<string>();

                        this.MgrPanelVm?.LoadingEx?.Show($"正在批量上传门诊数据，共{totalCount}条记录...");

                        // 逐行处理数据
                        for (int i = 1; i < allLines.Length; i++)
                        {
                            var line = allLines[i].Trim();
                            // Blank lines go to neither the success list nor the fail list.
                            if (string.IsNullOrWhiteSpace(line)) continue;

                            // 按CSV列顺序处理（直接按索引读取，避免列名冲突）
                            var fields = line.Split(',');
                            // Extra trailing fields beyond the header count are ignored; only too
                            // few fields fail the row. This message gives i+1, the line's position
                            // in the file, while the upload messages below give i, the data row
                            // number.
                            if (fields.Length < headers.Length)
                            {
                                failList.Add($"第{i+1}行: 字段不足");
                                continue;
                            }

                            // 构造行数据对象（使用索引访问）
                            var rowData = new Dictionary<string, string>();
                            for (int j = 0; j < headers.Length; j++)
                            {
                                // Header and value are both trimmed. A header that repeats after
                                // trimming keeps only its last column's value.
                                rowData[headers[j].Trim()] = fields[j].Trim();
                            }

                            // Each row's failure is caught here, so one bad row is recorded and
                            // the loop goes on. Rows are uploaded one after another, not in
                            // parallel.
                            try
                            {
                                await Upload(rowData);
                                successList.Add($"第{i}行: {GetRowValue(rowData, "VISIT_NO")} 上传成功");
                            }
                            catch (Exception ex)
                            {
                                failList.Add($"第{i}行: {GetRowValue(rowData, "VISIT_NO")} 失败 - {ex.Message}");
                            }

                            // Updates the same loading message after each processed row, for
                            // example "导入进度：3/10, 成功: 2, 失败: 1".
                            this.MgrPanelVm?.LoadingEx?.Show($"导入进度：{successList.Count + failList.Count}/{totalCount}, 成功: {successList.Count}, 失败: {failList.Count}");
                        }
                        // 生成导入报告
                        var sb2 = new StringBuilder();
                        sb2.AppendLine($"=== 门诊数据批量导入报告 ===");
                        sb2.AppendLine($"导入时间: {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                        sb2.AppendLine($"导入文件: {filePath}");
                        sb2.AppendLine($"总记录数: {totalCount}");
                        sb2.AppendLine($"成功数: {successList.Count}");
                        sb2.AppendLine($"失败数: {failList.Count}");
                        sb2.AppendLine();
                        // Only failures are listed one by one; the success section holds its
                        // heading and a blank line.
                        if (failList.Count > 0)
                        {
                            sb2.AppendLine("--- 失败记录 ---");
                            foreach (var failRec in failList)
                            {
                                sb2.AppendLine($"  - {failRec}");
                            }
                            sb2.AppendLine();
                        }
                        sb2.AppendLine("--- 成功记录 ---");
                        sb2.AppendLine();
                        sb2.AppendLine("=== 报告结束 ===");
                        // If writing the report throws, the outer catch hides the indicator and
                        // reports the error, and the page is not reloaded.
                        File.WriteAllText(reportPath, sb2.ToString(), Encoding.UTF8);

                        this.MgrPanelVm?.LoadingEx?.Hide();
                        
                        // Both outcomes go through ShowErrorMsg; only the icon tells a partial
                        // failure (Warning) from full success (Info).
                        if (failList.Count > 0)
                        {
                            ShowErrorMsg($"导入完成！成功 {successList.Count} 条，失败 {failList.Count} 条。报告已保存到: {reportPath}", IconType.Warning);
                        }
                        else
                        {
                            ShowErrorMsg($"导入成功！共上传 {successList.Count} 条数据。报告已保存到: {reportPath}", IconType.Info);
                        }
                        
                        // Reloads the page the user was on, not page 0, so the list shows the
                        // uploaded data in place.
                        await this.Load(this.PageIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Hides the progress indicator that may have been left open when a dialog, file
                // read, upload setup or report write failed.
                this.MgrPanelVm?.LoadingEx?.Hide();

                ShowErrorMsg($"\n导入失败: {ex.Message}", IconType.Warning);
            }
        }

        private async void LoadPageAsync(object param)
        {
            this.Loading?.Show("正在加载门诊收费相关数据......");

            try
            {
                // A page index arrives as a boxed int; any other parameter, null included, falls
                // back to page 0.
                if (param is int)
                {
                    var index = (int)param;

                    await this.Load(index);
                }
                else
                {
                    await this.Load(0);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"\r\n处理失败。{ex.Message}", IconType.Warning);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }
    }
}
