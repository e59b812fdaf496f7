using System;
using System.Data;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using RenneZa.Controls.Excel;
using Xunit;

namespace RenneZa.Controls.Tests
{
    // The controls (the DataGrid export) derive from WPF classes, which
    // do not load under Mono; these tests go through the logic the controls run on.
    public class ControlsLogicTests
    {
        private static DataTable Grid()
        {
            var table = new DataTable("药品数据");
            table.Columns.Add("编码", typeof(object));
            table.Columns.Add("数量", typeof(object));
            table.Columns.Add("日期", typeof(object));
            table.Rows.Add("A1", 12.5m, new DateTime(2024, 3, 5));
            table.Rows.Add("B2", DBNull.Value, "x");
            return table;
        }

        [Fact]
        public void GridExportWritesAnXlsxThatNpoiReadsBack()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            try
            {
                ExcelExport.WriteTable(Grid(), file, true);
                using (var stream = File.OpenRead(file))
                {
                    var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                    Assert.Equal("药品数据", sheet.SheetName);
                    Assert.Equal("药品数据", sheet.GetRow(0).GetCell(0).StringCellValue);
                    Assert.Equal(2, sheet.GetMergedRegion(0).LastColumn);
                    Assert.Equal("数量", sheet.GetRow(1).GetCell(1).StringCellValue);
                    Assert.Equal(12.5, sheet.GetRow(2).GetCell(1).NumericCellValue);
                    Assert.Equal("2024-03-05", sheet.GetRow(2).GetCell(2).StringCellValue);
                    Assert.Null(sheet.GetRow(3).GetCell(1));
                    Assert.Equal(3, sheet.LastRowNum);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GridExportToAnXlsNameWritesTheOldFormatWithoutTitle()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            try
            {
                ExcelExport.WriteTable(Grid(), file, false);
                using (var stream = File.OpenRead(file))
                {
                    var book = WorkbookFactory.Create(stream);
                    Assert.IsType<NPOI.HSSF.UserModel.HSSFWorkbook>(book);
                    Assert.Equal("编码", book.GetSheetAt(0).GetRow(0).GetCell(0).StringCellValue);
                    Assert.Equal("B2", book.GetSheetAt(0).GetRow(2).GetCell(0).StringCellValue);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
