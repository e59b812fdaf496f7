/*
 * Prints long-term order execution sheets by grouping the rows in dtbTmp on YZBH, turning each
 * group into one report line, and writing five numbered slots per page into the shared parameter
 * dictionary before each ReportHelper.PrintAsync call. System settings pick which rows print. A
 * high-alert pass takes orders whose IsWarning is above 3 and below 7. After it comes either one
 * pass filtered by the comma-separated dosage-form list in LongYzExeDanPa, or one separate pass
 * for each listed form. The parameter dictionary is both input and output, so ClearRepoetContent
 * empties the slots between pages to keep an earlier page's rows from showing up again.
 */
using System.Linq;
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    partial class YzPrintUtil
    {
        /// <summary>
        /// The parameter dictionary must contain ZSCFGYFS, or its indexer throws
        /// KeyNotFoundException. Each row must be readable three ways: through GetPropValue, as
        /// IDictionary&lt;string, object&gt;, and through a YzMc member.
        /// </summary>
        internal async Task PrintDocsAdviceDoc(string yzExeNo, string patNo, List<dynamic> dtbTmp, bool isPreview, Dictionary<string, object> parameter)
        {
            //模块ID
            var moduleBzd = HisModule.HisReport(YiZhuZhiXingDanFgm.MODULE_ID, "ZY_YiZhuZhiXingBZD", "");
            // Both modules are resolved up front. Every print below uses moduleBzd when IsA4 is
            // set and moduleDzd otherwise.
            var moduleDzd = HisModule.HisReport(YiZhuZhiXingDanFgm.MODULE_ID, "ZY_YiZhuZhiXingDzD", "");

            // This is an exact, case-sensitive match against lowercase "true". When it holds, the
            // high-alert pass runs and the method returns right after it.
            var IsGyfs = "true".Equals(parameter["ZSCFGYFS"].ToString());

            // Rows that share one order number become one printed line. The query is lazy, so each
            // loop below enumerates the grouping again.
            var sInfos = dtbTmp.GroupBy(item => ((object)item).GetPropValue("YZBH")).Select(item => item);

            if (SysConstant.LongExeDanIsZl == "1" || IsGyfs)
            {
                // i is the slot (1 to 5) on the current page and position is the page number.
                int i = 1;
                int position = 1;
                
                foreach (var item in sInfos)
                {
                    // Rows with JLZT "9" are left out. If every row of a group is "9", the group
                    // is skipped entirely.
                    var result = dtbTmp.FindAll(zlInfo => (string)((object)zlInfo).GetPropValue("JLZT") != "9" && (string)((object)zlInfo).GetPropValue("YZBH") == (string)item.Key);
                    if (result.Count == 0) continue;
                    // The first remaining row supplies the shared fields: dosage form, unit,
                    // route, remark, time and users.
                    IDictionary<string, object> dataLogInfo = result[0];
                    decimal tempSt;

                    bool IsHigh = false;

                    // A non-numeric IsWarning leaves IsHigh false and the order is skipped. Values
                    // 4, 5, 6 or 3.5 pass; 3 and 7 do not.
                    if (decimal.TryParse(dataLogInfo["IsWarning"].ToString(), out tempSt))
                    {
                        // 如果  3 < IsWarning < 7  说明药品是高危
                        if (tempSt > 3 && tempSt < 7)
                        {
                            IsHigh = true;
                        }
                    }

                    if (!IsHigh) continue;
                    var sb = new StringBuilder();
                    // The YzMc of every row in the group is joined with no separator, then Jx,
                    // Cjdw and the rate code follow, separated by spaces.
                    foreach (var zlInfo in result)
                    {
                        sb.Append(zlInfo.YzMc);
                    }
                    // The route name in Gytj is converted to a rate code through the parameter
                    // data.
                    var rateCode = GetGyRateCodeByName(parameter, dataLogInfo["Gytj"]?.ToString());
                    sb.Append(dataLogInfo["Jx"]).Append(" ").Append(dataLogInfo["Cjdw"]).Append(" ").Append(rateCode);
                    var key = $"DataLog{i}"; // 配置药品名 + 剂型
                    parameter[key] = sb.ToString();
                    var key2 = $"OrderExecRemark{i}";
                    parameter[key2] = dataLogInfo["Zt"];
                    var key3 = $"DataDate{i}"; // 医嘱时间
                    parameter[key3] = dataLogInfo["Kssj"];
                    var key4 = $"OrderExecUserName{i}";
                    parameter[key4] = dataLogInfo["Xgr"];
                    var key5 = $"ExecUserName{i}"; // 执行人
                    parameter[key5] = dataLogInfo["Zxr"];
                    
                    // The page is marked as high-alert, and the page number is written with every
                    // slot.
                    parameter["IsHighAlert"] = "true";
                    parameter["Position"] = position;
                    // Paging trace with 7 orders: slots 1 to 5 fill page 1 and print when i
                    // reaches 5. Then i resets to 1 and position becomes 2. Orders 6 and 7 go into
                    // slots 1 and 2, leaving i at 3.
                    if (i % 5 == 0)
                    {
                        i = 1;
                        position++;
                        
                        if (IsA4)
                        {
                            await ReportHelper.PrintAsync(moduleBzd, parameter, isPreview);
                        }
                        else
                        {
                            await ReportHelper.PrintAsync(moduleDzd, parameter, isPreview);
                        }

                        // Clearing after a full page stops its five slots from reappearing on a
                        // shorter following page.
                        ClearRepoetContent(parameter);
                    }
                    else
                    {
                        i++;
                    }
                }

                // i above 1 means a partial page is waiting. With exactly 5 orders, i was reset to
                // 1, so no empty extra page prints.
                if (i > 1)
                {
                    if (IsA4)
                    {
                        await ReportHelper.PrintAsync(moduleBzd, parameter, isPreview);
                    }
                    else
                    {
                        await ReportHelper.PrintAsync(moduleDzd, parameter, isPreview);
                    }
                }

                // When IsGyfs is set, the method ends here and parameter keeps the last page's
                // slots. Otherwise they are cleared before the next pass.
                if (IsGyfs) return;
                ClearRepoetContent(parameter);
            }
            // When LongExeDanIsFl is not "1", a single combined pass runs. Here row is the slot
            // and i the page number, the reverse of the other two passes.
            if (!SysConstant.LongExeDanIsFl.Equals("1"))
            {
                var i = 1;
                var row = 1;
                foreach (var item in sInfos)
                {
                    var drugTypes = new List<string>();
                    var matched = false;
                    var result = dtbTmp.FindAll(zlInfo => (string)((object)zlInfo).GetPropValue("JLZT") != "9" && (string)((object)zlInfo).GetPropValue("YZBH") == (string)item.Key);
                    if (result.Count == 0) continue;

                    // An empty setting yields one "" entry. Because Contains("") is true, every
                    // order then matches.
                    if (string.IsNullOrEmpty(SysConstant.LongYzExeDanPa))
                    {
                        drugTypes.Add("");
                    }
                    else
                    {
                        string[] types = SysConstant.LongYzExeDanPa.Split(',');
                        if (types.Length > 0)
                        {
                            for (int j = 0; j < types.Length; j++)
                            {
                                drugTypes.Add(types[j]);
                            }
                        }
                        else
                        {
                            drugTypes.Add("");
                        }
                    }

                    IDictionary<string, object> dataLogInfo = result[0];

                    for (int j = 0; j < drugTypes.Count; j++)
                    {
                        // A substring match on Jx against any one listed form is enough. A null Jx
                        // string counts as no match.
                        if (dataLogInfo["Jx"].ToString()?.Contains(drugTypes[j]) ?? false)
                        {
                            matched = true;
                            break;
                        }
                    }

                    if (!matched) continue;
                    var sb = new StringBuilder();
                    foreach (var zlInfo in result)
                    {
                        sb.Append(zlInfo.YzMc);
                    }
                    var rateCode = GetGyRateCodeByName(parameter, dataLogInfo["Gytj"]?.ToString());

                    sb.Append(dataLogInfo["Jx"]).Append(" ").Append(dataLogInfo["Cjdw"]).Append(" ").Append(rateCode);

                    var key = $"DataLog{row}"; // 配置药品名 + 剂型
                    parameter[key] = sb.ToString();

                    var key2 = $"OrderExecRemark{row}";
                    parameter[key2] = dataLogInfo["Zt"];

                    var key3 = $"DataDate{row}"; // 医嘱时间
                    parameter[key3] = dataLogInfo["Kssj"];

                    var key4 = $"OrderExecUserName{row}";
                    parameter[key4] = dataLogInfo["Xgr"];

                    var key5 = $"ExecUserName{row}"; // 执行人
                    parameter[key5] = dataLogInfo["Zxr"];
                    // This pass writes an empty IsHighAlert.
                    parameter["IsHighAlert"] = "";
                    parameter["Position"] = i;
                    // This paging follows the same five-slot rule as the high-alert pass.
                    if (row % 5 == 0)
                    {
                        row = 1;
                        i++;
                        if (IsA4)
                        {

                            await ReportHelper.PrintAsync(moduleBzd, parameter, isPreview);
                        }
                        else
                        {
                            await ReportHelper.PrintAsync(moduleDzd, parameter, isPreview);
                        }

                        ClearRepoetContent(parameter);
                    }
                    else
                    {
                        row++;
                    }
                }

                // The leftover partial page is printed but not cleared.
                if (row > 1)
                {
                    if (IsA4)
                    {
                        await ReportHelper.PrintAsync(moduleBzd, parameter, isPreview);
                    }
                    else
                    {
                        await ReportHelper.PrintAsync(moduleDzd, parameter, isPreview);
                    }
                }
                // Returning here keeps the per-form pass below from also running.
                return;
            }

            //以药品划分
            List<string> drugTypeList = new List<string>();
            // In the per-form pass, each entry of LongYzExeDanPa gets its own pages numbered from
            // 1. An order whose Jx contains two entries prints under both.
            if (string.IsNullOrEmpty(SysConstant.LongYzExeDanPa))
            {
                drugTypeList.Add("");
            }
            else
            {
                string[] result = SysConstant.LongYzExeDanPa.Split(',');
                if (result.Length > 0)
                {
                    for (int j = 0; j < result.Length; j++)
                    {
                        drugTypeList.Add(result[j]);
                    }
                }
                else
                {
                    drugTypeList.Add("");
                }
            }

            for (int k = 0; k < drugTypeList.Count; k++)
            {
                int i = 1;
                int position = 1;
                // Clearing at the start of each form drops the previous form's trailing partial
                // page, which was printed without being cleared.
                ClearRepoetContent(parameter);
                foreach (var item in sInfos)
                {
                    var result =
                        dtbTmp.FindAll(
                            zlInfo => (string)((object)zlInfo).GetPropValue("JLZT") != "9" && (string)((object)zlInfo).GetPropValue("YZBH") == (string)item.Key);
                    if (result.Count == 0) continue;
                    IDictionary<string, object> dataLogInfo = result[0];
                    // Unlike the combined pass, this uses ToString() without a null check before
                    // Contains.
                    var drugType = dataLogInfo["Jx"].ToString();

                    var matched = false;
                    if (drugType.Contains(drugTypeList[k]))
                    {
                        matched = true;
                    }

                    if (!matched) continue;
                    var sb = new StringBuilder();
                    foreach (var zlInfo in result)
                    {
                        sb.Append(zlInfo.YzMc);
                    }
                    var rateCode = GetGyRateCodeByName(parameter, dataLogInfo["Gytj"]?.ToString());

                    sb.Append(dataLogInfo["Jx"]).Append(" ").Append(dataLogInfo["Cjdw"]).Append(" ").Append(rateCode);

                    var key = $"DataLog{i}"; // 配置药品名 + 剂型
                    parameter[key] = sb.ToString();


                    var key2 = $"OrderExecRemark{i}";
                    parameter[key2] = dataLogInfo["Zt"];

                    var key3 = $"DataDate{i}"; // 医嘱时间
                    parameter[key3] = dataLogInfo["Kssj"];

                    var key4 = $"OrderExecUserName{i}";
                    parameter[key4] = dataLogInfo["Xgr"];

                    var key5 = $"ExecUserName{i}"; // 执行人
                    parameter[key5] = dataLogInfo["Zxr"];

                    // IsHighAlert carries the current form entry, or an empty string when the list
                    // had only the "" entry.
                    if (drugTypeList[k] == "")
                    {
                        parameter["IsHighAlert"] = "";
                    }
                    else
                    {
                        parameter["IsHighAlert"] = drugTypeList[k];
                    }

                    parameter["Position"] = position;
                    // A page prints after every fifth matching order of this form, and the form's
                    // page counter then advances.
                    if (i % 5 == 0)
                    {
                        i = 1;
                        position++;

                        if (IsA4)
                        {
                            await ReportHelper.PrintAsync(moduleBzd, parameter, isPreview);
                        }
                        else
                        {
                            await ReportHelper.PrintAsync(moduleDzd, parameter, isPreview);
                        }
                        ClearRepoetContent(parameter);
                    }
                    else
                    {
                        i++;
                    }
                }

                // The final partial page of this form prints here. Its slots are cleared at the
                // start of the next form's loop.
                if (i > 1)
                {
                    if (IsA4)
                    {
                        await ReportHelper.PrintAsync(moduleBzd, parameter, isPreview);
                    }
                    else
                    {
                        await ReportHelper.PrintAsync(moduleDzd, parameter, isPreview);
                    }
                }
            }
        }
    }
}
