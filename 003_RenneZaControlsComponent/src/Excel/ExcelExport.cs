using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace RenneZa.Controls.Excel
{
    /// <summary>
    /// Writes a DataGrid, as shown, to an Excel file: .xls for a name ending in .xls, else .xlsx.
    /// </summary>
    public static class ExcelExport
    {
        /// <summary>
        /// Asks where to save (the name offered is fileName, .xlsx added when it has no extension)
        /// and writes the grid there. Nothing is written when the user cancels.
        /// </summary>
        public static void ExportExcel(this DependencyObject owner, DataGrid dataGrid, string fileName = null, bool HasTitle = false)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                fileName = DateTime.Now.ToString("yyyyMMddHHmmss");
            if (!IsExcelFile(fileName))
                fileName += ".xlsx";
            var dialog = new SaveFileDialog
            {
                FileName = Path.GetFileName(fileName),
                DefaultExt = ".xlsx",
                Filter = "Excel 工作簿 (*.xlsx)|*.xlsx|Excel 97-2003 工作簿 (*.xls)|*.xls",
                FilterIndex = ".xls".Equals(Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase) ? 2 : 1
            };
            var window = owner == null ? null : Window.GetWindow(owner);
            if ((window == null ? dialog.ShowDialog() : dialog.ShowDialog(window)) != true)
                return;
            ExportExcelToFile(dataGrid, dialog.FileName, HasTitle);
        }

        /// <summary>
        /// Writes the grid to fileName. With HasTitle the first row holds the file's name
        /// (without extension) across all columns, above the header row.
        /// </summary>
        public static void ExportExcelToFile(DataGrid dataGrid, string fileName, bool HasTitle = false)
        {
            var table = DataGridPlus.GetDataTableAtView(dataGrid);
            table.TableName = Path.GetFileNameWithoutExtension(fileName);
            WriteTable(table, fileName, HasTitle);
        }

        internal static void WriteTable(DataTable table, string fileName, bool hasTitle)
        {
            IWorkbook book = ".xls".Equals(Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase)
                ? new HSSFWorkbook()
                : new XSSFWorkbook();
            var sheet = book.CreateSheet(WorkbookUtil.CreateSafeSheetName(string.IsNullOrEmpty(table.TableName) ? "Sheet1" : table.TableName));
            var bold = book.CreateFont();
            bold.IsBold = true;
            var headStyle = book.CreateCellStyle();
            headStyle.SetFont(bold);
            headStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            int rowIndex = 0;
            int count = table.Columns.Count;
            if (hasTitle && count > 0)
            {
                var cell = sheet.CreateRow(rowIndex++).CreateCell(0);
                cell.SetCellValue(table.TableName);
                cell.CellStyle = headStyle;
                if (count > 1)
                    sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, count - 1));
            }

            var widths = new int[count];
            var head = sheet.CreateRow(rowIndex++);
            for (int c = 0; c < count; c++)
            {
                var text = table.Columns[c].Caption;
                var cell = head.CreateCell(c);
                cell.SetCellValue(text);
                cell.CellStyle = headStyle;
                widths[c] = TextWidth(text);
            }

            foreach (DataRow dataRow in table.Rows)
            {
                var row = sheet.CreateRow(rowIndex++);
                for (int c = 0; c < count; c++)
                {
                    var value = dataRow[c];
                    if (value == null || value == DBNull.Value)
                        continue;
                    var cell = row.CreateCell(c);
                    switch (value)
                    {
                        case bool b:
                            cell.SetCellValue(b);
                            break;
                        case byte _: case sbyte _: case short _: case ushort _: case int _: case uint _:
                        case long _: case ulong _: case float _: case double _: case decimal _:
                            cell.SetCellValue(Convert.ToDouble(value));
                            break;
                        case DateTime d:
                            cell.SetCellValue(d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd") : d.ToString("yyyy-MM-dd HH:mm:ss"));
                            break;
                        default:
                            cell.SetCellValue(value.ToString());
                            break;
                    }
                    widths[c] = Math.Max(widths[c], TextWidth(cell.ToString()));
                }
            }

            for (int c = 0; c < count; c++)
                sheet.SetColumnWidth(c, Math.Min(Math.Max(widths[c] + 2, 8), 80) * 256);

            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                book.Write(stream);
        }

        private static bool IsExcelFile(string fileName)
        {
            var ext = Path.GetExtension(fileName);
            return ".xlsx".Equals(ext, StringComparison.OrdinalIgnoreCase) || ".xls".Equals(ext, StringComparison.OrdinalIgnoreCase);
        }

        // Column width in character units: a CJK character takes two.
        private static int TextWidth(string text)
        {
            int width = 0;
            foreach (var ch in text ?? "")
                width += ch > 0xFF ? 2 : 1;
            return width;
        }
    }
}
