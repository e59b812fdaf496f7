/*
 * Builds a CSV that traces each data field of the dataset under DataId to the database tables and
 * columns it is bound to. Run loads the database list from a JSON file and loads the SQL builder
 * projects against that list. It then matches each field by code against the projects' field
 * bindings and writes one line per distinct binding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using BribeFen.TSqlBuilder;
using BribeFen.Utils;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 数据溯源
    /// </summary>
    public class TDataProvenanceWorker : ITDataWorker
    {
        /// <summary>
        /// 数据Key
        /// </summary>
        [JsonProperty("data_id")]
        public String DataId
        {
            get { return GetString("DataId"); }
            set { SetValue(value, "DataId"); }
        }
        /// <summary>
        /// 数据库文件地址
        /// </summary>
        [JsonProperty("database_file")]
        public String DatabaseFile
        {
            get { return GetString("DatabaseFile"); }
            set { SetValue(value, "DatabaseFile"); }
        }
        /// <summary>
        /// Sql管理文件地址
        /// </summary>
        [JsonProperty("sql_mgr_file")]
        public String SqlMgrFile
        {
            get { return GetString("SqlMgrFile"); }
            set { SetValue(value, "SqlMgrFile"); }
        }
        /// <summary>
        /// 溯源文件地址
        /// </summary>
        [JsonProperty("csv_file")]
        public String CsvFile
        {
            get { return GetString("CsvFile"); }
            set { SetValue(value, "CsvFile"); }
        }

        /// <inheritdoc />
        public override void Run(TDataWorkContext context)
        {
            // All four settings are required; if any is missing the worker does nothing and writes
            // no file.
            if (String.IsNullOrEmpty(DataId) || String.IsNullOrEmpty(DatabaseFile) ||
                String.IsNullOrEmpty(SqlMgrFile) || String.IsNullOrEmpty(CsvFile))
            {
                return;
            }

            var databaseList = JsonConvert.DeserializeObject<List<Model.TDatabase>>(ProjectUtil.ReadFile(DatabaseFile));
            var sqlBuilderProjectList = TSqlBuilderProject.FromFile(SqlMgrFile, databaseList);

            var tdfs = context.GetDataFields(DataId);
            var rows = new List<String>();
            rows.Add("数据项代码,数据项名称,数据项类型,数据项长度,是否可为空,备注,数据库,数据库对应表,数据库对应表字段");
            var hashes = new HashSet<int>();
            // Fields without a code are skipped and get no line at all.
            foreach (var tdf in tdfs.Where(tdf => !String.IsNullOrEmpty(tdf.Code)))
            {
                var had = false;
                foreach (var p in sqlBuilderProjectList.Where(p => p.DataFieldList != null))
                {
                    var bdfs = p.DataFieldList.FindAll(bdf => tdf.Code.Equals(bdf.Code));
                    foreach (var bdf in bdfs)
                    {
                        foreach (var tcb in bdf.TableColumnBindings)
                        {
                            // Double and single quotes are removed from the remark before it is
                            // wrapped in quotes, so a null remark gives an empty quoted cell.
                            var rmk = "\"" + tdf.Remark?.Replace("\"", "").Replace("'", "") + "\"";
                            var row = String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}", tdf.Code, tdf.Name,
                                tdf.Type, tdf.Length, tdf.IsNullable, rmk, tcb.Database, tcb.TableName, tcb.TableColumn);
                            // Duplicate lines, such as the same binding reached through two
                            // projects, are dropped by comparing the line's hash code.
                            var hc = row.GetHashCode();
                            if (!hashes.Contains(hc))
                            {
                                hashes.Add(hc);
                                rows.Add(row);
                            }
                            // A match counts even when its line was a duplicate, so the fallback
                            // line below is not added for that field.
                            had = true;
                        }
                    }
                }
                if (!had)
                {
                    // A field with no binding still appears, filling only its first five columns.
                    rows.Add(String.Format("{0},{1},{2},{3},{4}", tdf.Code, tdf.Name, tdf.Type, tdf.Length, tdf.IsNullable));
                }
            }
            // Any existing file at CsvFile is overwritten.
            File.WriteAllLines(CsvFile, rows, Encoding.UTF8);
        }
    }
}
