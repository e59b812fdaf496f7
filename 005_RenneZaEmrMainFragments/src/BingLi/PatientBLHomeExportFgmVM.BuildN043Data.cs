/*
 * Builds the CSV lines for the N043 inpatient case export. It fetches case rows, discharge
 * diagnoses and surgeries through PatientCaseInfoApi, merges the diagnoses and up to two surgeries
 * into each case by Pid, and then writes one comma-separated line per case in the order of
 * _headers. IsExportHeader, CsvStyle, IsCheckRule and IsIgnoreCheckError decide whether a header
 * line is written, which extra fields are filled, and how empty required fields are handled. A
 * loading message tracks progress and is hidden in a finally block, whether the loop ends normally
 * or throws.
 */
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        public async Task<List<string>> BuildN043Data()
        {
            Fragment?.Loading?.Show("正在查询住院病案...");
            var inpaDatas = await PatientCaseInfoApi.ListN043(BuildQueryData());
            // With no case rows, the user is warned and null is returned rather than an empty
            // list, so callers must check for null.
            if (inpaDatas == null || inpaDatas.Count == 0)
            {
                WdWinUtils.Alert("未查询到任何病人信息", "警告");
                return null;
            }
            Fragment?.Loading?.Show("正在查询住院病案...");
            Fragment?.Loading?.Show("正在查询出院诊断...");
            var chuYuanDiags = await PatientCaseInfoApi.ListPatientChuYuanDiagOnlyCase(BuildQueryData());
            var surgeryDatas = await PatientCaseInfoApi.ListSurgeryOnlyCase(BuildQueryData());

            var csvData = new List<string>();
            if (IsExportHeader)
            {
                var csvHeaderTxt = "";
                foreach (var item in _headers)
                {
                    csvHeaderTxt += item + ",";
                }
                // Drops the comma that the loop left after the last header name.
                csvHeaderTxt = csvHeaderTxt.Substring(0, csvHeaderTxt.Length - 1);
                csvData.Add(csvHeaderTxt);
            }
            #region 遍历病人基本信息

            try
            {
                string totalErrMsg = "";
                int errCount = 0;
                for (int i = 0; i < inpaDatas.Count; i++)
                {
                    Fragment?.Loading?.Show($"正在上传[{i+1}/{inpaDatas.Count}]");
                    var item = inpaDatas[i];
                    // Handling the row as a dictionary lets fields be added or overwritten by name
                    // before the row is written out.
                    IDictionary<string, object> dict = item;
                    long pid = item.Id;
                    string ypcid = item.ypcid;
                    dict["NEAddDeptID"] = HospName;
                    dict["NEditDeptID"] = "";
                    dict["NEAddUserID"] = "";
                    // Only the WJW style fills the begin time and the two organisation IDs. Other
                    // styles leave those keys unset by this method.
                    if ("WJW".Equals(CsvStyle))
                    {
                        dict["begintime"] = Begin?.ToString("yyyy-MM-dd HH:mm:ss");
                        dict["WJWID"] = WJWID;
                        dict["YLJGID"] = YLJGID;
                    }

                    //将病人出院诊断补充到基本信息
                    var chuYuanDiagDatas = chuYuanDiags?.FindAll(p => p.Pid == pid);
                    if (chuYuanDiagDatas != null && chuYuanDiagDatas.Count > 0)
                    {
                        // The main diagnosis is copied only when the case lacks its own ICD10 code
                        // or disease name. Find returns the first match with IsMain true.
                        if (string.IsNullOrEmpty(dict["ICD10"]?.ToString()) ||
                            string.IsNullOrEmpty(dict["diseasename"]?.ToString()))
                        {
                            var first = chuYuanDiagDatas.Find(p => p.IsMain == true);
                            if (first != null)
                            {
                                dict["ICD10"] = first.ICD10;
                                dict["diseasename"] = first.Name;
                                dict["diseasecode"] = first.DiseaseCode;
                            }
                        }

                        // The first non-main diagnosis is always written into the secondary
                        // fields, overwriting whatever the case already held.
                        var second = chuYuanDiagDatas.Find(p => p.IsMain == false);
                        if (second != null)
                        {
                            dict["ICD102"] = second.ICD10;
                            dict["diseasename2"] = second.Name;
                            dict["diseasecode2"] = second.DiseaseCode;
                        }
                    }

                    var sgDats2 = surgeryDatas?.FindAll(p => p.Pid == pid);
                    if (sgDats2 != null && sgDats2.Count > 0)
                    {
                        // Caps the copy at two surgeries. For example, with three surgeries the
                        // first fills sspcid/qkbm/qkname, the second fills the fields ending in 2,
                        // and the third is left out.
                        var maxSgCount = sgDats2.Count > 2 ? 2 : sgDats2.Count;
                        for (int j = 0; j < maxSgCount; j++)
                        {
                            if (j == 0)
                            {
                                dict["sspcid"] = sgDats2[j].ssid;
                                dict["qkbm"] = sgDats2[j].operation;
                                dict["qkname"] = sgDats2[j].qkname;
                            }
                            else
                            {
                                dict["sspcid2"] = sgDats2[j].ssid;
                                dict["qkbm2"] = sgDats2[j].operation;
                                dict["qkname2"] = sgDats2[j].qkname;
                            }
                        }
                    }

                    // Fee data is loaded into the row only when the case has a nonzero total cost.
                    if (item.TotalCost != 0)
                    {
                        await LoadZyFyMap(ypcid, dict);
                    }

                    FormatYbCaseAddress(dict["homeplace"]?.ToString(), "homeplace", dict);
                    FormatYbCaseAddress(dict["presidaddr"]?.ToString(), "presidaddr", dict);

                    string tmpStr = "";
                    var sErrMsg = "";
                    for (int j = 0; j < _headers.Length; j++)
                    {
                        var header = _headers[j];
                        //处理代码类字段内容全为1的情况
                        if (_codeFields.Contains($".{header}."))
                        {
                            // For code fields listed in _codeFields, a one-character value is
                            // left-padded with "0", so "1" becomes "01".
                            if (((string)dict[header])?.Length == 1)
                            {
                                dict[header] ="0" + dict[header]?.ToString();
                            }
                        }

                        // The value is read under the upper-case form of the header name.
                        var str = dict[header.ToUpper()]?.ToString();
                        if (IsCheckRule &&
                            _N043NotNullFieldMap.ContainsKey(header) &&
                            string.IsNullOrEmpty(str))
                        {
                            // In ignore mode only the message is kept and the loop goes on, so the
                            // row is later dropped instead of the export stopping. Otherwise the
                            // throw ends the whole export after the alert.
                            if (IsIgnoreCheckError)
                            {
                                sErrMsg =
                                    $"住院病案[{dict["jzzbm"]}]中的[{_N043NotNullFieldMap[header]}]不允许为空值";
                            }
                            else
                            {
                                var errMsg =
                                    $"住院病案[{dict["jzzbm"]}]中的[{_N043NotNullFieldMap[header]}]不允许为空值";
                                WdWinUtils.Alert(errMsg, "警告");
                                throw new Exception(errMsg);
                            }
                        }

                        if (!string.IsNullOrEmpty(str))
                        {
                            // Follows CSV quoting: inner quotes are doubled, and the value is
                            // wrapped in quotes when it holds a comma or quote or its field is
                            // listed in _StringFields. For example, a"b is written as "a""b".
                            str = str.Replace("\"", "\"\"");
                            if (str.Contains(",") || str.Contains("\"") || _StringFields.Contains(header.ToUpper()))
                            {
                                tmpStr += "\"" + str + "\"" + ",";
                            }
                            else
                            {
                                tmpStr += str + ",";
                            }
                        }
                        else
                        {
                            // Each field adds exactly one comma, even when empty, so column
                            // positions stay aligned with the header line.
                            tmpStr += ",";
                        }
                    }

                    if (string.IsNullOrEmpty(sErrMsg))
                    {
                        // Embedded CRLF pairs are removed so that each case stays on a single CSV
                        // line.
                        csvData.Add(tmpStr.Replace("\r\n", ""));
                    }
                    else
                    {
                        // A row with a failed check is counted once and its message is added to
                        // the summary shown after the loop.
                        errCount++;
                        totalErrMsg += sErrMsg + "\r\n";
                    }

                    dict = null;
                }

                if (errCount > 0)
                {
                    ShowErrorMsg($"本次共有{errCount}条校验错误未被上传\r\n{totalErrMsg}", IconType.Warning);
                }
            }
            finally
            {
                Fragment?.Loading?.Hide();
            }

            #endregion

            return csvData;
        }
    }
}
