/*
 * Imports an insurance fare spreadsheet chosen by the user, merges its rows into the matching
 * records of CompareDatasource, and then refreshes the view through FilterFareDatas. Each data row
 * is matched to a record first by Id against cell 8, then by JsCode against cell 18, and unmatched
 * rows are skipped. Matched records receive the row's cell values and a WdState code with a WdRow
 * message. Read failures are shown to the user through WdWinUtils.Alert.
 */
using SqlSugar.Extensions;
using System;
using System.Dynamic;
using System.Linq;
using System.Windows.Forms;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareCompareViewModel : ListViewModel<ExpandoObject>
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCommandImport(object obj)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Title = "请选择要导入的医保费用文件";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Filter = "*.xls|*.xls";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = openFileDialog.FileName;
                NPOI.SS.UserModel.ISheet sheet = null;
                // Opening the workbook has its own try block, so a file that cannot be loaded
                // gives a format message and still refreshes the list before returning.
                try
                {
                    NPOI.SS.UserModel.IWorkbook workbook = NPOI.SS.UserModel.WorkbookFactory.Create(fileName);
                    sheet = workbook.GetSheetAt(0);
                }
                catch
                {
                    WdWinUtils.Alert("医保文件格式错误，请使用正确格式的文件", "错误");
                    FilterFareDatas();
                    return;
                }
                try
                {
                    // LastRowNum is zero-based, so a value below 1 means the sheet has at most a
                    // header row; the outer catch shows this message.
                    if (sheet.LastRowNum < 1)
                        throw new System.Exception("医保文件数据为空，请使用正确的医保文件进行比对"); // 没有需要导入的数据
                    NPOI.SS.UserModel.IRow headerRow = sheet.GetRow(0);
                    int rowCount = sheet.LastRowNum;
                    // Data rows start at index 6, so rows 0 to 5 are never read.
                    var start = 6;
                    // The upper bound is inclusive, so the row at index LastRowNum is read.
                    // For example, LastRowNum 10 reads rows 6 to 10.
                    for (int i = start; i <= rowCount; ++i)
                    {
                        var row = sheet.GetRow(i);
                        string idCode = row.GetCell(8).ObjToString().Trim();
                        string jsCode = row.GetCell(18).ObjToString().Trim();
                        // A match by Id takes precedence; flag records that the record was found
                        // only through the JsCode fallback.
                        dynamic fare = CompareDatasource.FirstOrDefault<dynamic>(x => x.Id == idCode);
                        bool flag = false;
                        if (fare == null)
                        {
                            fare = CompareDatasource.FirstOrDefault<dynamic>(x => x.JsCode == jsCode);
                            if (fare == null)
                                continue;
                            flag = true;
                            fare.WdRow = "医保中已存在此费用";
                        }
                        // Column indexes are fixed positions in the spreadsheet layout, and every
                        // value is stored as a trimmed string.
                        fare.WdCompare = row.GetCell(20).ObjToString().Trim();
                        fare.WdPatientCode = row.GetCell(21).ObjToString().Trim();
                        fare.PatientName = row.GetCell(24).ObjToString().Trim();
                        fare.MedicalInsuranceCode = row.GetCell(27).ObjToString().Trim();
                        fare.MedicalInsuranceName = row.GetCell(30).ObjToString().Trim();
                        fare.MedicalInsuranceNo = row.GetCell(34).ObjToString().Trim();
                        fare.Qk = row.GetCell(35).ObjToString().Trim();
                        fare.Cash = row.GetCell(36).ObjToString().Trim();
                        fare.Account = row.GetCell(22).ObjToString().Trim();
                        fare.FarePayway = row.GetCell(37).ObjToString().Trim();
                        // WdRow is reset here, so the messages below start from an empty string
                        // for each imported row.
                        fare.WdRow = "";
                        // When PatientCode differs from the WdCompare cell, the state is 0 and
                        // none of the amount checks below run.
                        if (!fare.PatientCode.Equals(fare.WdCompare))
                        {
                            fare.WdState = "0";
                            fare.WdRow += "->自动关联医保中文费用编码。";
                        }
                        else
                        {
                            if (!fare.PatientName.Equals(fare.TotalFare))
                            {
                                fare.WdState = "2";
                                fare.WdRow += "->医保费用金额与本地不一致";
                                // Joins the eight copied fields with "+" and a trailing "+0"; for
                                // example "10", "5" and six "0" values give "10+5+0+0+0+0+0+0+0".
                                string v = fare.PatientName + "+";
                                v += fare.MedicalInsuranceCode + "+";
                                v += fare.MedicalInsuranceName + "+";
                                v += fare.MedicalInsuranceNo + "+";
                                v += fare.Qk + "+";
                                v += fare.Cash + "+";
                                v += fare.Account + "+";
                                v += fare.FarePayway + "+0";
                                // The string form of CalcByDataTable's result is compared with
                                // TotalFare as text, not as a number.
                                if (!CalcByDataTable(v).ToString().Equals(fare.TotalFare))
                                {
                                    fare.WdState = "4";
                                    fare.WdRow += "->医保费用明细合计不一致";
                                }
                                else if (flag)
                                {
                                    fare.WdState = "3";
                                    fare.WdRow = "医保中已存在此费用";
                                }
                                else
                                {
                                    fare.WdState = "1";
                                    fare.WdRow = "医保中未找到相应费用编码";
                                }
                            }
                            else if (flag)
                            {
                                fare.WdState = "3";
                                fare.WdRow = "医保中已存在此费用";
                            }
                            else
                            {
                                fare.WdState = "1";
                                fare.WdRow = "医保中未找到相应费用编码";
                            }
                        }
                    }
                    // This refresh runs only after every row is processed; if a row throws,
                    // records updated before it keep their changes.
                    FilterFareDatas();
                }
                catch (System.Exception ex)
                {
                    WdWinUtils.Alert(ex.Message, "错误");
                }
            }
            else
                FilterFareDatas();
        }
    }
}
