/*
 * Binds scanned drug traceability codes to dispensing records and validates them before saving.
 * BindTraceAsync takes the rows of TracingDatas not yet marked IsProcessed and runs three checks:
 * a per-row check, a check for codes shared across drugs, and a check of scanned counts against
 * each drug's configured count. It then posts the rows in pages of 800 and marks each posted page
 * processed. After that it may upload, print, post held return details and close the dialog.
 * TracingBindCode is the scanning side: it splits the scanner text into codes, matches each by
 * prefix against identification codes and writes it into a row's TracingCode. The IsRequesting
 * flag, Loading and the message boxes are shared with the rest of the partial class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using static RenneZa.His.Common.HisCache.HisLocalCacheUtil;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class YfSendDrugBindTracingModal : ModalViewModel
    {
        /// <summary>
        /// Because this is async void, exceptions cannot reach the caller, so both catch blocks
        /// show an alert instead. A second call while IsRequesting is set does nothing. The finally
        /// block clears the flag, hides loading and restores scan focus on every exit, including
        /// early returns.
        /// </summary>
        public async void BindTraceAsync()
        {
            if (IsRequesting) return;
            try
            {
                IsRequesting = true;
                Loading?.Show("追溯码校验...");
                var oldbinddatas = TracingDatas; // 以前绑定过的 
                // Only these pending rows are validated and posted. Rows processed in an earlier
                // run stay in oldbinddatas, where they supply row numbers and take part in the
                // upload grouping.
                var curTracingCodeInfos = oldbinddatas.FindAll(x => !x.IsProcessed);

                // An empty pending set shows an alert and returns before any request is made.
                if (curTracingCodeInfos.Count == 0 && oldbinddatas.FindAll(x => x.IsProcessed).Count == oldbinddatas.Count)
                {
                    WdMessageBox.Alert(Messager, "没有追溯码数据需要绑定！");
                    return;
                }
                else if (curTracingCodeInfos.Count == 0)
                {
                    WdMessageBox.Alert(Messager, "没有待绑定的追溯码数据！！");
                    return;
                }
                var haveredsetold = false;
                var namesetold = new StringBuilder(200);
                namesetold.AppendLine($"扫描的追溯码：");
                // Row numbers in messages are 1-based positions in the full TracingDatas list, so
                // they match the grid even when processed rows sit between pending ones.
                for (var i = 0; i < oldbinddatas.Count; i++)
                {
                    if (!oldbinddatas[i].IsProcessed)
                    {
                        if (curTracingCodeInfos.FirstOrDefault(x => x.ItemCode == oldbinddatas[i].ItemCode) == null)
                        {
                            haveredsetold = true;
                            namesetold.AppendLine($"第 {i + 1} 行不是需要绑定的药品");
                        }
                        else
                        {
                            // The first row that fails TracingCodeCheck stops the whole run. The
                            // row prefix is passed in so its message names that row.
                            if (!TracingCodeCheck(oldbinddatas[i], $"第 {i + 1} 行追溯码："))
                            {
                                return;
                            }

                        }
                    }
                }
                if (haveredsetold)
                {
                    // Confirming this box aborts the run. Declining continues, but haveredsetold
                    // stays true, so the dialog will not close at the end.
                    if (WdMessageBox.WinConfirm(namesetold.ToString(), "操作提示！"))
                    {
                        return;
                    }
                }
                // sameData counts rows per (drug, code) pair, while tracingdatas counts rows per
                // code only. Their lengths differ only when one code sits on rows of different
                // drugs. For example, (A,X),(A,X),(B,X) gives two pairs but one code. The same
                // code scanned twice for the same drug only raises that pair's count.
                var sameData = curTracingCodeInfos.GroupBy(x => new Tuple<string, string>(x.ItemCode, x.TracingCode)).Select(y => new Tuple<string, string, int>(y.Key.Item1, y.Key.Item2, y.Count())).ToList();  // 重复扫描的追溯码
                var tracingdatas = curTracingCodeInfos.GroupBy(x => new Tuple<string>(x.TracingCode)).Select(y => new Tuple<string, int>(y.Key.Item1, y.Count())).ToList(); // 记录追溯码个数
                if (sameData.Count() != tracingdatas.Count()) // 重复扫描的情况
                {
                    var strb = new StringBuilder();
                    strb.AppendLine($"重复扫描追溯码：");
                    foreach (var item in tracingdatas)
                    {
                        var tracingcode = item.Item1;
                        var traces = sameData.FindAll(x => x.Item2 == tracingcode);
                        // The code is listed under more than one drug pair.
                        if (traces.Count > 1) // 重复扫描
                        {
                            var firstIndex = oldbinddatas.FindIndex(x => x.TracingCode == tracingcode);
                            var endIndex = oldbinddatas.FindIndex(x => x.TracingCode == tracingcode);
                            strb.AppendLine($"第 {firstIndex + 1} 行第 {endIndex + 1} 行追溯码重复扫描");
                        }
                    }
                    // Here the sense is reversed: declining aborts and confirming continues.
                    if (!WdMessageBox.WinConfirm(strb.ToString(), "操作提示！"))
                    {
                        return;
                    }
                }
                try
                {
                    var sendRecordCounts = TracingCodeCounts; // 已经保存了的记录   // 库中的
                    // Only codes of pairs whose drug has no saved-count entry yet are queried.
                    // When the list is empty, the count request is skipped.
                    var uncountedCodes = sameData.Where(x => !sendRecordCounts.Exists(t => t.ItemCode == x.Item1))?.Select(x => x.Item2).Distinct().ToList() ?? new List<string>();
                    if (uncountedCodes.Count > 0)
                    {
                        var counts = await TraceCodesCountAsync(uncountedCodes);
                        if (counts?.Count > 0)
                        {
                            sendRecordCounts.AddRange(counts);
                        }
                    }
                    // curTraces maps a drug code to its configured number of codes. Drugs missing
                    // from it are looked up with FindYpInfoByCode and cached. A drug that is still
                    // unknown is skipped by the count check.
                    var curTraces = YpTracingMap(4);
                    var errorrrecords = new StringBuilder();
                    errorrrecords.AppendLine($"扫描的追溯码：");
                    var haveerrorrcode = false;
                    foreach (var trace in sameData) // 这里不查询库了，直接记录
                    {
                        var tracingCode = trace.Item2;
                        // Pairs carrying TraceWMCode are never checked against a count.
                        if (TraceWMCode.Equals(tracingCode))
                        {
                            continue;
                        }
                        var itemCode = trace.Item1;
                        var bindCount = trace.Item3;
                        var haved = 0;
                        var tracinglength = 0;
                        var length = 0;
                        if (!curTraces.ContainsKey(itemCode))
                        {
                            var item = FindYpInfoByCode(itemCode);
                            if (item != null)
                            {
                                curTraces[itemCode] = item.TracingCount;
                            }
                        }
                        if (curTraces.TryGetValue(itemCode, out var leng))
                        {
                            tracinglength = int.Parse(leng.ToString());
                            haved = sendRecordCounts.FirstOrDefault(x => x.ItemCode == itemCode)?.Count ?? 0;
                            // Worked example: configured 2, saved 1 and this pair scanned 2 gives
                            // length 3 > 2, so an error line is added. The comparison is per pair
                            // and is not summed over a drug's different codes.
                            length = haved + bindCount;
                            if (tracinglength < length)
                            {
                                // The error names the last pending row of that drug.
                                var entry = curTracingCodeInfos.LastOrDefault(x => x.ItemCode == itemCode);
                                if (entry != null)
                                {
                                    haveerrorrcode = true;
                                    errorrrecords.AppendLine($"第 {oldbinddatas.IndexOf(entry) + 1} 行的『{entry.ItemName}』一共扫描 {length} 个追溯码，已配置的追溯码个数为：{tracinglength} ，请扫描正确的追溯码（请检查追溯码是否已配置）");
                                }
                            }

                        }

                    }
                    // Confirming aborts here, before anything is posted.
                    if (haveerrorrcode && WdMessageBox.WinConfirm(errorrrecords.ToString(), "操作提示！"))
                    {
                        return;
                    }
                    // From this point the flag records only failed pages.
                    haveerrorrcode = false;
                    var step = 800;
                    var totalNum = curTracingCodeInfos.Count;
                    // This is ceiling division: 1700 rows give 3 pages of 800, 800 and 100.
                    var maxPageNumber = (totalNum + step - 1) / step;
                    var strb = new StringBuilder();
                    strb.AppendLine($"绑定发药记录时出错记录：");
                    for (var p = 0; p < maxPageNumber; p++)
                    {
                        var pageIndex = p * step;
                        var datacount = Math.Min(step, totalNum - pageIndex);
                        var reqDatas = curTracingCodeInfos.GetRange(pageIndex, datacount);
                        try
                        {
                            Loading?.Show($"正在上传追溯码...{p + 1}/{maxPageNumber}");
                            // MzZyType 1 selects the Out endpoint and any other value selects In.
                            // Rows are marked processed only after their page's request completes.
                            // A failed page therefore keeps its rows pending for a retry while
                            // later pages still run.
                            await ServiceRequestV2.Post($"/Fy/Drug/BindSend/v2/{(MzZyType == 1 ? "Out" : "In")}BindTracingCode").Json().Add("Datas", reqDatas, true).RequestAsync();
                            foreach (var item in reqDatas)
                            {
                                item.IsProcessed = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            HisUtils.RecordErrorInfo("绑定发药记录-Error", ex);
                            // The row range is reported from the position of the page's first row.
                            var startIndex = oldbinddatas.IndexOf(reqDatas[0]) + 1;
                            strb.AppendLine($"从第{startIndex}行到{startIndex + datacount}行失败:{ex.Message}");
                            haveerrorrcode = true;
                        }
                    }
                    // Confirming aborts. Declining goes on to upload and print, but the dialog
                    // stays open because the flag remains set.
                    if (haveerrorrcode && WdMessageBox.WinConfirm(strb.ToString(), "操作提示！"))
                    {
                        return;
                    }
                    if (IsUploadAfterBinded && MzZyType == 1)
                    {
                        // The processed rows include those from earlier runs. They are reduced to
                        // distinct (RegisterId, PrescriptNo) pairs and keyed by prescription
                        // number, with the registration id as value. The same prescription number
                        // under two registrations would make Dictionary.Add throw, which ends in
                        // the inner catch.
                        var foolresult = oldbinddatas.FindAll(x => x.IsProcessed).GroupBy(x => new Tuple<string, string>(x.RegisterId, x.PrescriptNo)).Select(y => new Tuple<string, string>(y.Key.Item2, y.Key.Item1)).ToList();
                        var data = new Dictionary<string, object>();
                        foreach (var item in foolresult)
                        {
                            data.Add(item.Item1, item.Item2);
                        }
                        await TraceUpload(data);
                    }
                    // Printing is offered even if some pages failed, and it prints the whole
                    // pending set captured at the start.
                    if (oldbinddatas.FindAll(x => x.IsProcessed).Count > 0)
                    {
                        if (PrintCodeAfterBinded && WdMessageBox.WinConfirm("是否打印条码？", "操作提示！"))
                        {
                            Loading?.Show("正在打印码单...");
                            PrintTracingCode(curTracingCodeInfos);
                        }
                    }
                    else
                    {
                        WdMessageBox.Alert("药品追溯码绑定中的药品追溯码均已被绑定！", "操作提示！");
                    }
                    // The dialog closes only when no failed page or unmatched row was recorded.
                    // Otherwise it stays open for another attempt.
                    if (!haveerrorrcode && !haveredsetold)
                    {
                        // A return handed its details to the dialog (the pages skip their own post on
                        // success): it is posted here, as the pages post it, once its codes are bound.
                        if (MzBackDetails != null)
                        {
                            // MzBackDetails takes precedence over ZyBackDetails. For
                            // ZyBackDetails, MzZyType 3 picks the BackAuth route and any other
                            // type picks UserBack.
                            await ServiceRequestV2.Post("MzClinicService/MZBackDrug").Json().Add("details", MzBackDetails, true).RequestAsync("", true, 1);
                        }
                        else if (ZyBackDetails != null && MzZyType == 3)
                        {
                            await ServiceRequestV2.Post("BackAuth + ZhuYuanBindBackAuth").Json().Add("request", ZyBackDetails, true).RequestAsync("", true, 1);
                        }
                        else if (ZyBackDetails != null)
                        {
                            await ServiceRequestV2.Post("InpatientYf/ZyYao/UserBack").Json().Add("Entity", ZyBackDetails).RequestAsync();
                        }
                        // This is the only place the dialog-close callback is invoked.
                        OnDialogCloseAction?.Invoke(true);
                    }
                }
                catch (Exception bindEx)
                {
                    // The inner catch covers the count query through closing. The outer catch
                    // covers the earlier validation stage.
                    HisUtils.RecordErrorInfo("绑定追溯码-Error", bindEx);
                    WdMessageBox.Alert(Messager, bindEx.Message);
                }
            }
            catch (Exception e)
            {
                HisUtils.RecordErrorInfo("查询已发药列表-Error", e);
                WdMessageBox.Alert(Messager, e.Message);
            }
            finally
            {
                Loading?.Hide();
                IsRequesting = false;
                ResetAutoScanFocus();
            }
        }

        /// <summary>  追溯码绑定已扫描的追溯码
        /// 
        /// </summary>
        public async Task TracingBindCode()
        {
            try
            {
                // Work happens only when the text ends with CRLF, that is, after the scanner
                // finishes a line. The split then leaves a trailing empty entry, which the blank
                // check skips. Distinct removes repeats within one text.
                Loading?.Show("正在校验追溯码...");
                var codes = TraceCodes;
                if (!string.IsNullOrWhiteSpace(codes) && codes.EndsWith("\r\n"))
                {
                    var ret_errorCode = ErrorTraceCodes; // 绑定错误的追溯码列表
                    var tmpCodes = codes.Split(new string[] { "\r\n" }, StringSplitOptions.None).Distinct().ToArray();
                    var sendTraceCodes = TracingDatas;
                    var ynIds = YcIdentificationCodes;
                    foreach (var code in tmpCodes)
                    {
                        // Codes under 7 characters cannot yield the prefix key. A code is added to
                        // HaveScanedCodes before matching, so a rejected code is also not tried
                        // again on a later call.
                        if (string.IsNullOrWhiteSpace(code) || code.Length < 7 || HaveScanedCodes.Contains(code))
                        {
                            continue;
                        }
                        HaveScanedCodes.Add(code);
                        var key7 = code.Substring(0, 7);
                        // isGe16 is true only when the length is strictly greater than 16, so a
                        // 16-character code gets no key16.
                        var isGe16 = code.Length > 16;
                        var key16 = isGe16 ? code.Substring(0, 16) : "";

                        // Identification entries are read through dynamic. The code's first 7
                        // characters must prefix an entry's IdentificationCode. With no match, the
                        // code goes to the error list, with no duplicates.
                        var tmpYnIds = ynIds.FindAll(x => ((string)((dynamic)x).IdentificationCode).StartsWith(key7)).Select(x => x).ToList();
                        if (tmpYnIds.Count == 0)
                        {
                            if (!ret_errorCode.Contains(code))
                            {
                                ret_errorCode.Add(code);
                            }
                            continue;
                        }
                        // The first row whose TracingCode equals the 7-character prefix, else the first
                        // row of a matched drug that has no code yet, takes the full scanned code.
                        var tracing = sendTraceCodes.FirstOrDefault(x => x.TracingCode == key7 || (string.IsNullOrEmpty(x.TracingCode) && tmpYnIds.Exists(y => x.ItemCode == Convert.ToString((object)((dynamic)y).ItemCode))));
                        if (tracing == null)
                        {
                            // As a fallback, the row whose TracingCode equals the code's first 16
                            // characters is used.
                            tracing = isGe16 ? sendTraceCodes.FirstOrDefault(x => x.TracingCode == key16) : null;
                            if (tracing == null)
                            {
                                if (!ret_errorCode.Contains(code))
                                {
                                    ret_errorCode.Add(code);
                                }
                                continue;
                            }
                        }
                        tracing.TracingCode = code;
                        // The full scanned code replaces the row's TracingCode before
                        // CopyTraceWithAllRow is called with true.
                        await CopyTraceWithAllRow(tracing, true);
                    }
                    // ShowErrorCodes lists every code in the error list, joined by CRLF.
                    // HaveErrorTraceCode is only ever set here, never cleared.
                    if (ret_errorCode.Count > 0)
                    {
                        HaveErrorTraceCode = true;
                        ShowErrorCodes = string.Join("\r\n", ret_errorCode); // 输出绑定错误的追溯码
                    }
                }
            }
            finally
            {
                // With no catch block, exceptions from CopyTraceWithAllRow or the dynamic reads
                // reach the caller once loading is hidden.
                Loading?.Hide();
            }
        }

    }
}
