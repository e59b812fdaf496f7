/*
 * Checks every row of the dataset under DataId against the field definitions registered for it.
 * Required fields must be non-empty, and values must fit their declared type or length. Run
 * collects one message per failing field and row into a single string and throws one exception
 * carrying all of them at the end, so a caller sees every problem rather than only the first. Tags
 * can limit the check to some field codes. A missing DataId, row list or field list ends the run
 * with no check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 数据验证
    /// </summary>
    public class TDataValidateWorker : ITDataWorker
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
        /// 验证标签
        /// </summary>
        [JsonProperty("tags")]
        public String Tags
        {
            get { return GetString("Tags"); }
            set { SetValue(value, "Tags"); }
        }

        /// <inheritdoc />
        public override void Run(TDataWorkContext context)
        {
            if (String.IsNullOrEmpty(DataId))
            {
                return;
            }
            var objList = context.GetDynamics(DataId);
            if (objList == null)
            {
                return;
            }
            var tdfs = context.GetDataFields(DataId);
            if (tdfs == null)
            {
                return;
            }

            var err = "";
            for (var i = 0; i < objList.Count; i++)
            {
                // Rows that are not dictionaries are skipped without any error.
                IDictionary<String, Object> obj = objList[i] as IDictionary<String, Object>;
                if (obj != null)
                {
                    // Tags is a comma-separated list of field codes, and an empty Tags checks
                    // every field. The added commas let every tag match whole: "a,b" becomes
                    // ",a,b,", which contains ",b,".
                    var ts = "," + String.Join(",", (Tags ?? "").Split(',').Select(t => t.Trim())) + ",";
                    foreach (var tdf in tdfs)
                    {
                        // Codes are compared exactly, after spaces around each tag have been
                        // trimmed.
                        if (String.IsNullOrEmpty(Tags) || ts.Contains("," + tdf.Code + ","))
                        {
                            // A missing key reads as null, so an absent field is treated the same
                            // as an empty one.
                            obj.TryGetValue(tdf.Code, out var val);
                            var vStr = val != null ? val.ToString() : null;

                            // Empty means null or a ToString of ""; such a value is only an error
                            // when the field is not nullable, and it is never type-checked.
                            if (String.IsNullOrEmpty(vStr))
                            {
                                if (!tdf.IsNullable)
                                {
                                    err += BuildErrorInfo(i, tdf, "不允许为空");
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Each case ends with continue, which moves on to the next
                                    // field; a type name with no case passes unchecked.
                                    switch (tdf.Type)
                                    {
                                        case "bool":
                                            // A value passes if it already has the .NET type or
                                            // its text parses, so "false" passes for bool while
                                            // "yes" fails.
                                            if (val is Boolean || String.IsNullOrEmpty(vStr) ||
                                                Boolean.TryParse(vStr, out var boolVal))
                                            {
                                                continue;
                                            }
                                            err += BuildErrorInfo(i, tdf, "不能转Bool");
                                            continue;
                                        case "int":
                                            if (val is Int32 || String.IsNullOrEmpty(vStr) ||
                                                Int32.TryParse(vStr, out var intVal))
                                            {
                                                continue;
                                            }
                                            err += BuildErrorInfo(i, tdf, "不能转Int");
                                            continue;
                                        case "datetime":
                                        case "date":
                                            // Both date and datetime accept any text
                                            // DateTime.TryParse understands, so a "date" field may
                                            // also carry a time.
                                            if (val is DateTime || DateTime.TryParse(vStr, out var dtVal))
                                            {
                                                continue;
                                            }
                                            err += BuildErrorInfo(i, tdf, "不能转DateTime");
                                            continue;
                                        case "double":
                                            if (val is Double || String.IsNullOrEmpty(vStr) ||
                                                Double.TryParse(vStr, out var doubleVal))
                                            {
                                                continue;
                                            }
                                            err += BuildErrorInfo(i, tdf, "不能转double");
                                            continue;
                                        case "string":
                                            // Length is counted in characters and only checked
                                            // when a positive limit is set; with Length 10, a
                                            // 12-character value reports 10|12.
                                            if (tdf.Length > 0 && val != null && val.ToString().Length > tdf.Length)
                                            {
                                                err += BuildErrorInfo(i, tdf,
                                                    String.Format("超过最大字符串限制:{0}|{1}", tdf.Length,
                                                        val.ToString().Length));
                                            }
                                            continue;
                                        case "long":
                                            if (val is Int64 || String.IsNullOrEmpty(vStr) ||
                                                Int64.TryParse(vStr, out var longVal))
                                            {
                                                continue;
                                            }
                                            err += BuildErrorInfo(i, tdf, "不能转long");
                                            continue;
                                        case "map":
                                            // A map must be a string-to-string dictionary or JSON
                                            // text of one; the parse result is discarded and only
                                            // its failure matters.
                                            if (val is Dictionary<String, String> || String.IsNullOrEmpty(vStr))
                                            {
                                                continue;
                                            }
                                            try
                                            {
                                                JsonConvert.DeserializeObject<Dictionary<String, String>>(vStr);
                                            }
                                            catch (Exception er)
                                            {
                                                err += BuildErrorInfo(i, tdf, "不能转map");
                                                // The parse error is written to the console and
                                                // validation goes on with the next field.
                                                Console.WriteLine(er.Message);
                                            }
                                            continue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any other exception during a check records a format error
                                    // for that field instead of stopping the run.
                                    err += BuildErrorInfo(i, tdf, "格式异常");
                                    Console.WriteLine(ex.Message);
                                }
                            }
                        }
                    }
                }
            }

            if (!String.IsNullOrEmpty(err))
            {
                // All collected messages leave in one exception, joined end to end without
                // separators.
                throw new Exception(err);
            }
        }

        /// <summary>
        /// Formats one message with the field's name and code, the reason, and the row index i,
        /// counted from zero.
        /// </summary>
        private String BuildErrorInfo(int i, TDataField f, String msg)
        {
            return String.Format("名称:{0} 编码:{1} {2} 在:{3}行", f.Name, f.Code, msg, i);
        }
    }
}
