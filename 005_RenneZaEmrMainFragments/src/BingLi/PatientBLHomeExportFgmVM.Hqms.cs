using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// The HQMS lines of the query: one CSV line per front page under the chosen headers, as the
        /// N041 lines are built. Returns null after an alert when the query finds nothing; an empty
        /// required field stops the export when the rules are checked.
        /// </summary>
        private async Task<List<string>> BuildHQMS()
        {
            Loading?.Show("正在获取首页数据...");
            List<dynamic> list = await PatientCaseInfoApi.ListHQMS(BuildQueryData());
            if (list == null || list.Count == 0)
            {
                WdWinUtils.Alert("没有找到首页.", "提示");
                return null;
            }
            var lines = new List<string>();
            if (IsExportHeader)
            {
                lines.Add(string.Join(",", _headers));
            }
            foreach (var row in list)
            {
                var detail = (IDictionary<string, object>)row;
                string line = "";
                foreach (string header in _headers)
                {
                    detail.TryGetValue(header.ToUpper(), out object field);
                    string value = field?.ToString();
                    if (string.IsNullOrEmpty(value) && _HqmsNotNullFieldDefault.ContainsKey("_" + header + "_"))
                    {
                        value = _HqmsNotNullFieldDefault["_" + header + "_"];
                    }
                    if (IsCheckRule && _HQMSNotNullFieldMap != null && _HQMSNotNullFieldMap.ContainsKey(header) && string.IsNullOrEmpty(value))
                    {
                        detail.TryGetValue("NAME", out object name);
                        string message = string.Format("{0}的{1}不能为空", name, _HQMSNotNullFieldMap[header]);
                        WdWinUtils.Alert(message, "提示");
                        throw new Exception(message);
                    }
                    if (!string.IsNullOrEmpty(value))
                    {
                        value = value.Replace("\"", "\"\"");
                        if (value.Contains(",") || value.Contains("\"") || _StringFields.Contains(header.ToUpper()))
                        {
                            line = line + "\"" + value + "\",";
                        }
                        else
                        {
                            line = line + value + ",";
                        }
                    }
                    else
                    {
                        line += ",";
                    }
                }
                lines.Add(line.Replace("\n", ""));
            }
            return lines;
        }

        /// <summary>
        /// Opens the address the export service returned (the exported file) with the system's handler.
        /// </summary>
        private void OpenUri(Uri uri)
        {
            Process.Start(uri.AbsoluteUri);
        }
    }
}
