/*
 * A modal view model that lets the user pick an Excel file, opens it with NPOI and turns each
 * worksheet into a GyHospitalExportJob whose SourceRows holds that sheet's code-column values
 * joined by commas. InitData must run first: it builds CheckObject, binds CommandImport to
 * OnCommandImport and sets the default flags. On import, Workbook, FileName and a new
 * GyHospitalExportJobMain are set before AnalysisWorkbook fills GyHospitalExportJobList and
 * CompareFeilds is called. Every property is stored in the base class through GetValue/SetValue
 * under its own name, and the required string fields re-register a non-empty check each time they
 * are set.
 */
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Fragments
{
    public class ImportFgmVM : ModalViewModel
    {
        public ImportFgmVM()
        {
            this.Title = "导入目颖数据";
        }

        /// <summary>
        /// Each setter stores the value first and then registers the rule with the message shown
        /// when the value is null or empty.
        /// </summary>
        [Validate]
        public string HospitalCode { get => GetString("HospitalCode"); set { this.SetValue(value, "HospitalCode"); this.Validate(() => !String.IsNullOrEmpty(value), "无效的HospitalCode", "HospitalCode"); } }
        [Validate]
        public string Applier { get => GetString("Applier"); set { this.SetValue(value, "Applier"); this.Validate(() => !String.IsNullOrEmpty(value), "审核人不能为空", "Applier"); } }
        [Validate]
        public string BelongDepartment { get => GetString("BelongDepartment"); set { this.SetValue(value, "BelongDepartment"); this.Validate(() => !String.IsNullOrEmpty(value), "收费科室不可为空", "BelongDepartment"); } }
        [Validate]
        public string Phone { get => GetString("Phone"); set { this.SetValue(value, "Phone"); this.Validate(() => !String.IsNullOrEmpty(value), "审核人电话不能为空", "Phone"); } }
        /// <summary>
        /// The validation condition is the constant true, so Begin and End never report an error;
        /// the getter passes DateTime.Now to GetDateTime along with the key.
        /// </summary>
        public DateTime Begin { get => GetDateTime(DateTime.Now, "Begin"); set { this.SetValue(value, "Begin"); this.Validate(() => true, "开始时间不可为空", "Begin"); } }
        public DateTime End { get => GetDateTime(DateTime.Now, "End"); set { this.SetValue(value, "End"); this.Validate(() => true, "结束时间不可为空", "End"); } }
        public DateTime LastTime { get => GetDateTime(DateTime.Now, "LastTime"); set { this.SetValue(value, "LastTime"); } }
        public string Remark { get => GetString("Remark"); set { this.SetValue(value, "Remark"); } }
        public string FileName { get => GetString("FileName"); set { this.SetValue(value, "FileName"); this.Validate(() => !String.IsNullOrEmpty(value), "名称不能为空", "FileName"); } }
        /// <summary>
        /// InitData sets IsAllUser and IsAllD to true; the other flags start out false.
        /// </summary>
        public bool IsAllUser { get => GetBool("IsAllUser"); set { this.SetValue(value, "IsAllUser"); } }
        public bool isSelfUser { get => GetBool("isSelfUser"); set { this.SetValue(value, "isSelfUser"); } }
        public bool isYBUser { get => GetBool("isYBUser"); set { this.SetValue(value, "isYBUser"); } }
        public bool IsAllD { get => GetBool("IsAllD"); set { this.SetValue(value, "IsAllD"); } }
        public bool IsMZD { get => GetBool("IsMZD"); set { this.SetValue(value, "IsMZD"); } }
        public bool IsZYD { get => GetBool("IsZYD"); set { this.SetValue(value, "IsZYD"); } }

        /// <summary>
        /// Holds the ExpandoObject built by InitRequreFeilds, with one entry per required field
        /// name.
        /// </summary>
        public dynamic CheckObject { get => GetValue("CheckObject"); set { SetValue(value, "CheckObject"); } }
        public IWorkbook Workbook { get => (IWorkbook)GetValue("Workbook"); set { SetValue(value, "Workbook"); } }
        public RenneZa.His.Models.Db.GyHospitalExportJobMain GyHospitalExportJobMain { get => (RenneZa.His.Models.Db.GyHospitalExportJobMain)GetValue("GyHospitalExportJobMain"); set { SetValue(value, "GyHospitalExportJobMain"); } }
        public List<GyHospitalExportJob> GyHospitalExportJobList { get => (List<GyHospitalExportJob>)GetValue("GyHospitalExportJobList"); set { SetValue(value, "GyHospitalExportJobList"); } }
        public bool IsRequesting { get => GetBool("IsRequesting"); set { SetValue(value, "IsRequesting"); } }
        public bool IsUploading { get => GetBool("IsUploading"); set { SetValue(value, "IsUploading"); } }

        public ICommand CommandImport { get => (ICommand)GetValue("CommandImport"); set { SetValue(value, "CommandImport"); } }
        /// <summary>
        /// CommandImport stays null until this runs, so a view must call it before it binds or
        /// invokes the command.
        /// </summary>
        internal void InitData()
        {
            InitRequreFeilds();
            this.CommandImport = new ActionCommand(OnCommandImport);
            this.IsAllUser = true;
            this.IsAllD = true;
        }
        /// <summary>
        /// 导入命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnCommandImport(object obj)
        {
            try
            {
                // A Windows Forms dialog is used inside this WPF code.
                var dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.Title = "请选择excel或者压缩包";
                dialog.RestoreDirectory = true;
                dialog.Filter = "Excel文件|*.xlsx;*.xls";

                // On cancel the method returns before IsUploading is set, but the finally block
                // still runs and hides Loading.
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                IsUploading = true;
                // Any parse error in here gets the generic format alert. The outer catch only sees
                // failures from creating or showing the dialog.
                try
                {
                    var fileName = dialog.FileName;
                    // WorkbookFactory.Create opens both .xls and .xlsx files.
                    Workbook = WorkbookFactory.Create(fileName);
                    var fileInfo = new FileInfo(fileName);
                    // Only the name with its extension is kept, e.g. C:\data\a.xlsx gives a.xlsx.
                    // Setting it also runs the non-empty check.
                    FileName = fileInfo.Name;
                    GyHospitalExportJobMain = new RenneZa.His.Models.Db.GyHospitalExportJobMain();
                    GyHospitalExportJobMain.ExportTableName = FileName;
                    AnalysisWorkbook();
                    CompareFeilds();
                }
                catch (Exception)
                {
                    IsUploading = false;
                    WdWinUtils.Alert("文件格式问题,解析失败", "消息提醒");
                    return;
                }

            }
            catch (Exception e)
            {
                IsUploading = false;
                WdWinUtils.Alert(e.Message, "消息提醒");
                return;
            }
            finally
            {
                IsUploading = false;
                Loading?.Hide();
            }
        }



        /// <summary>
        /// 初始化必须要存在的表格目
        /// </summary>
        private void InitRequreFeilds()
        {
            // Each name becomes an entry with IsMatch true and Title equal to its key.
            HashSet<string> feilds = new HashSet<string>("PageIndex;TotalRows;Rows;".Split(';'));
            IDictionary<string, object> checkObject = new ExpandoObject();
            foreach (var item in feilds)
            {
                dynamic feild = new ExpandoObject();
                feild.IsMatch = true;
                feild.Title = item;
                checkObject[item] = feild;
            }
            this.CheckObject = checkObject;
        }
        /// <summary>
        /// 分析表格
        /// </summary>
        private void AnalysisWorkbook()
        {
            ISheet sheet = null;
            // The list is rebuilt on each import, so jobs from an earlier file are dropped.
            GyHospitalExportJobList = new List<GyHospitalExportJob>();
            for (int i = 0; i < Workbook.NumberOfSheets; i++)
            {
                GyHospitalExportJob job = new GyHospitalExportJob();
                sheet = Workbook.GetSheetAt(i);
                // Sheets whose name contains a hyphen, e.g. Sheet-1, are skipped and get no job.
                if (sheet.SheetName.Contains("-"))
                    continue;
                job.FileName = sheet.SheetName;
                job.ExportTableName = sheet.SheetName;
                job.AuditStatus = 0;
                try
                {
                    // LastRowNum is zero-based, so a sheet that is empty or has only one row
                    // yields no job.
                    if (sheet.LastRowNum < 1)
                        continue;
                    var header = sheet.GetRow(0);
                    int rowLength = sheet.LastRowNum + 1;
                    List<string> rows = new List<string>();
                    int hitIndex = -1;
                    int hitRowIndex = -1;
                    for (int rowIndex = 0; rowIndex < rowLength; rowIndex++)
                    {
                        var row = sheet.GetRow(rowIndex);
                        // Scanning stops at the first missing row or missing first cell, and rows
                        // after that gap are ignored.
                        if (row == null || row.GetCell(0) == null)
                        {
                            break;
                        }
                        if (row != null)

                        {
                            // Until a header is found, each row is searched for the first cell
                            // whose text contains 编码. That cell fixes the code column and the
                            // header row. NPOI throws on StringCellValue for a numeric cell, and
                            // that throw reaches the catch below, so the sheet is not added.
                            if (hitIndex == -1)
                            {
                                for (int colIndex = 0; colIndex < row.LastCellNum; colIndex++)
                                {
                                    var cell = row.GetCell(colIndex);
                                    if (cell != null && cell.StringCellValue.Contains("编码"))
                                    {
                                        hitIndex = colIndex;
                                        hitRowIndex = rowIndex;
                                        break;
                                    }

                                }
                            }
                            // Only rows after the header row contribute. For example, a header
                            // found at row 2, column 1 makes rows 3 onward add column 1's text;
                            // rows before the header add nothing.
                            if (hitRowIndex > -1 && hitRowIndex != rowIndex)
                            {
                                var codeCell = row.GetCell(hitIndex);
                                if (codeCell != null)
                                    rows.Add(codeCell.ToString());
                            }


                        }
                    }
                    // For example, codes A01 and A02 give "A01,A02". A sheet without a 编码 header
                    // gives an empty string.
                    job.SourceRows = rows == null ? "" : string.Join(",", rows);
                    // AuditStatus moves from 0 to 1 only when the sheet was read without an
                    // exception.
                    job.AuditStatus = 1;
                    GyHospitalExportJobList.Add(job);
                }
                catch (Exception ex)
                {
                    // A failing sheet is reported and skipped, and the loop goes on to the next
                    // sheet.
                    WdWinUtils.Alert(ex.Message, "消息提醒");
                }
            }
        }
        /// <summary>
        /// 表格核查
        /// </summary>
        private void CompareFeilds()
        {

        }

        /// <summary>
        /// Validation is left wholly to the base class.
        /// </summary>
        public override bool Validate()
        {
            return base.Validate();
        }
    }
}
