/*
 * Exports one data set from the work context to a csv, xls or xlsx file. Push first checks its
 * settings and then picks which field codes to write. It then finds a target path, opening a save
 * dialog when FilePath is not an existing file, and hands the records to the matching export
 * method. Each export method writes an optional header row and then one row per record. The fields
 * are in HashSet order, which is the same for every row. After writing, the saved path is stored
 * in the context under DataId + ".exportFile".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using NPOI.SS.UserModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using BribeFen.TDataWork.Model;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using System.Collections;

namespace BribeFen.TDataWork.Pusher
{
    public class TFilePusher : ITDataPusher
    {
        #region 属性
        /// <summary>
        /// 数据来源ID
        /// </summary>
        [JsonProperty("data_id")]
        public string DataId
        {
            // Each setting is read and written through GetString/SetValue, using a key equal to
            // its JSON name.
            get { return GetString("data_id"); }
            set { SetValue(value, "data_id"); }
        }

        /// <summary>
        /// 文件类型：xls,xlsx,csv
        /// </summary>
        [JsonProperty("file_type")]
        public string FileType
        {
            get { return GetString("file_type"); }
            set { SetValue(value, "file_type"); }
        }

        /// <summary>
        /// 数据字段筛选类型：指定标签tag,数据对象属性name,数据字段编码code
        /// </summary>
        [JsonProperty("field_filter_type")]
        public string FieldFilterType
        {
            get { return GetString("field_filter_type"); }
            set { SetValue(value, "field_filter_type"); }
        }

        /// <summary>
        /// 数据字段标签
        /// </summary>
        [JsonProperty("field_tags")]
        public string FieldTags
        {
            get { return GetString("field_tags"); }
            set { SetValue(value, "field_tags"); }
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        [JsonProperty("file_path")]
        public string FilePath
        {
            get { return GetString("file_path"); }
            set { SetValue(value, "file_path"); }
        }

        /// <summary>
        /// 文件第一行数据表头
        /// </summary>
        [JsonProperty("header_type")]
        public string HeaderType
        {
            get { return GetString("header_type"); }
            set { SetValue(value, "header_type"); }
        }
        #endregion
        public override void Push(TDataWorkContext context)
        {
            // Both the data id and the file type are required. Without them nothing is exported
            // and no dialog opens.
            if (string.IsNullOrEmpty(DataId) || string.IsNullOrEmpty(FileType))
            {
                return;
            }

            List<object> dataList = context.GetDynamics(DataId);

            HashSet<string> fields = null;

            // An unrecognised or empty FieldFilterType falls through to the last branch, which
            // exports every data field code.
            if ("tag".Equals(FieldFilterType))
            {
                List<TDataField> dfList = context.GetDataFields(DataId);
                // Commas on both ends let whole tags be matched. For example, FieldTags "a,b"
                // becomes ",a,b,", so tag "a" matches ",a," but tag "ab" does not. An empty
                // FieldTags keeps every field.
                string tags = "," + FieldTags + ",";
                fields = new HashSet<string>(dfList.FindAll(df => string.IsNullOrEmpty(FieldTags) || tags.Contains("," + df.Tag + ",")).Select(df => df.Code));
            }
            else if ("name".Equals(FieldFilterType))
            {
                // Field names come only from the keys of the first non-null record. Later records
                // are assumed to share those keys.
                IDictionary<string, object> dic = dataList.Find(d => d != null) as IDictionary<string, object>;
                if (dic != null)
                {
                    fields = new HashSet<string>(dic.Keys);
                }
            }
            else if ("code".Equals(FieldFilterType))
            {
                // Blank entries are dropped, but the kept entries are not trimmed, so " x" stays "
                // x".
                fields = new HashSet<string>(FieldTags.Split(',').Where(s => !string.IsNullOrEmpty(s?.Trim())));
            }
            else
            {
                fields = new HashSet<string>(context.GetDataFields(DataId).Select(df => df.Code));
            }

            // With no fields to write, the export stops before any save dialog is shown.
            if (fields == null || fields.Count == 0)
            {
                return;
            }

            string saveFile = FilePath;
            // An existing file at FilePath is overwritten without asking. Otherwise the path gets
            // the file type's extension and is offered as the default name in the dialog.
            if (!File.Exists(saveFile))
            {
                if (!string.IsNullOrEmpty(saveFile) && !saveFile.EndsWith("." + FileType))
                {
                    saveFile += "." + FileType;
                }
                saveFile = SaveFile(saveFile, "保存文件", BuildFileExt());
            }

            // The dialog returns null when the user cancels, so nothing is written.
            if (string.IsNullOrEmpty(saveFile))
            {
                return;
            }

            // A FileType other than csv, xls or xlsx writes no file.
            if ("csv".Equals(FileType))
            {
                ExportCsvFile(context, dataList, fields, saveFile);
            }
            else if ("xls".Equals(FileType) || "xlsx".Equals(FileType))
            {
                ExportXlsFile(context, dataList, fields, saveFile);
            }

        }

        private void ExportXlsFile(TDataWorkContext context, List<object> dataList, HashSet<string> fields, string saveFile)
        {
            IWorkbook workbook;
            // Only "xls" gets the older binary workbook. Any other type reaching here, which means
            // xlsx, gets the XML-based workbook.
            if (!"xls".Equals(FileType))
            {
                workbook = new XSSFWorkbook();
            }
            else
            {
                workbook = new HSSFWorkbook();
            }

            var sheet = workbook.CreateSheet();

            // Starting at -1 makes the first pre-increment produce row 0, whether that row is the
            // header or the first record.
            int rowIndex = -1;

            if ("code".Equals(HeaderType))
            {
                var row = sheet.CreateRow(++rowIndex);
                int ci = 0;
                foreach (var field in fields)
                {
                    row.CreateCell(ci++).SetCellValue(field);
                }
            }
            else if ("name".Equals(HeaderType))
            {
                var row = sheet.CreateRow(++rowIndex);

                // Codes with no matching data field keep the code itself as their header text.
                var dfs = context.GetDataFields(DataId);
                Dictionary<string, string> f2fn = new Dictionary<string, string>();
                foreach (var df in dfs)
                {
                    if (fields.Contains(df.Code))
                    {
                        f2fn[df.Code] = df.Name;
                    }
                }

                int ci = 0;

                foreach (var field in fields)
                {
                    row.CreateCell(ci++).SetCellValue(f2fn.ContainsKey(field) ? f2fn[field] : field);
                }
            }

            foreach (dynamic d in dataList)
            {
                // Every record must be a string-keyed dictionary that holds every selected field.
                // A missing key makes the indexer throw.
                IDictionary<string, object> dic = (IDictionary<string, object>)d;

                var row = sheet.CreateRow(++rowIndex);

                int ci = 0;
                foreach (var field in fields)
                {
                    string v = dic[field]?.ToString();
                    // Null or empty values get no cell. The column index still advances, so later
                    // values stay under their headers.
                    if (!string.IsNullOrEmpty(v))
                    {
                        row.CreateCell(ci).SetCellValue(v);
                    }
                    ci++;
                }
            }

            // The workbook is built in memory first. The target file is opened only once the bytes
            // are ready.
            var ms = new MemoryStream();
            workbook.Write(ms);

            byte[] bs = ms.ToArray();
            // FileMode.Create truncates an existing file. The context entry is set only after the
            // write succeeded.
            using (var fs = new FileStream(saveFile, FileMode.Create, FileAccess.Write))
            {
                fs.Write(bs, 0, bs.Length);
                fs.Flush();
                context[DataId + ".exportFile"] = saveFile;
            }
        }

        private void ExportCsvFile(TDataWorkContext context, List<object> dataList, HashSet<string> fields, string saveFile)
        {
            List<string> lines = new List<string>();
            string head = "";

            // Code headers are written unquoted, while name headers and all values are quoted.
            if ("code".Equals(HeaderType))
            {
                foreach (var field in fields)
                {
                    if (string.IsNullOrEmpty(head))
                    {
                        head += field;
                    }
                    else
                    {
                        head += "," + field;
                    }
                }
            }
            else if ("name".Equals(HeaderType))
            {
                var dfs = context.GetDataFields(DataId);
                Dictionary<string, string> f2fn = new Dictionary<string, string>();
                foreach (var df in dfs)
                {
                    if (fields.Contains(df.Code))
                    {
                        f2fn[df.Code] = df.Name;
                    }
                }

                foreach (var field in fields)
                {
                    if (string.IsNullOrEmpty(head))
                    {
                        head += "\"" + (f2fn.ContainsKey(field) ? f2fn[field] : field) + "\"";
                    }
                    else
                    {
                        head += ",\"" + (f2fn.ContainsKey(field) ? f2fn[field] : field) + "\"";
                    }
                }
            }

            if (!string.IsNullOrEmpty(head))
            {
                lines.Add(head);
            }

            foreach (dynamic d in dataList)
            {
                IDictionary<string, object> dic = (IDictionary<string, object>)d;
                string line = "";
                foreach (var field in fields)
                {
                    if (string.IsNullOrEmpty(line))
                    {
                        // Inner quotes are doubled and the value is wrapped in quotes. For
                        // example, ab"c becomes "ab""c". A null value gives "", so every line
                        // keeps one entry per field.
                        line += string.Format("\"{0}\"", dic[field]?.ToString().Replace("\"", "\"\""));
                    }
                    else
                    {
                        line += string.Format(",\"{0}\"", dic[field]?.ToString().Replace("\"", "\"\""));
                    }
                }
                lines.Add(line);
            }

            // With no header and no records, this writes an empty file, and its path is still
            // recorded in the context.
            File.WriteAllLines(saveFile, lines);
            context[DataId + ".exportFile"] = saveFile;
        }

        string BuildFileExt()
        {
            // Builds a dialog filter. For example, FileType "csv" gives "csv文件(*.csv)|*.csv".
            return $"{FileType}文件(*.{FileType})|*.{FileType}";
        }

        static string SaveFile(string fileName = "", string title = "打开文件", string filter = "所有文件(*.*)|*.*")
        {
            var sfd = new SaveFileDialog
            {
                Title = title,
                RestoreDirectory = true,
                Filter = filter,
                FileName = fileName,
            };

            // ShowDialog returns a nullable bool, so both false (cancelled) and null are treated
            // as no file chosen.
            if (sfd.ShowDialog() != true)
                return null;
            else
                return sfd.FileName;
        }
    }
}
