using System;
using System.IO;
using System.Threading.Tasks;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Writes the paged exports of the front-page export page into an xlsx workbook.
    /// </summary>
    internal static class ExcelUtil
    {
        /// <summary>
        /// Runs the export of one page: the rows from start to end, for the workbook file.
        /// </summary>
        public delegate Task exportFunc(int start, int end, string file);

        /// <summary>
        /// Creates the workbook at filePath with the header row, then runs the export of the first page
        /// (pageSize rows). True when the workbook was written.
        /// </summary>
        public static async Task<bool> CreateWorkBookAsync(string filePath, int pageSize, exportFunc export, string[] headers)
        {
            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            IRow headerRow = sheet.CreateRow(0);
            for (int i = 0; i < headers.Length; i++)
            {
                headerRow.CreateCell(i).SetCellValue(headers[i]);
            }
            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
            await export(0, pageSize, filePath);
            return File.Exists(filePath);
        }
    }
}
