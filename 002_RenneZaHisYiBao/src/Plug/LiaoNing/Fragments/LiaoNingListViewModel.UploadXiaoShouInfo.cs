/*
 * Uploads drug sale records row by row to a medical-insurance plugin and then records upload
 * status through RaldaVioYbApi. Rows are dynamic objects, read and written through cached
 * runtime-binder call sites keyed by member name. Before the loop, two lookup maps are filled from
 * the local cache if they are empty. Each row is then checked and its tracing codes are loaded and
 * trimmed to the row's required count. The row is split into one upload per unit, and per-row
 * flags are set so a repeated run skips finished steps. A final patient-level status call returns
 * the method's result.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;
using static StringTable.StringLookup;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Cache of getter call sites, one per member name, so each distinct name builds its binder
        /// only once; the concurrent dictionary lets the static cache be shared between threads.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> rowGetSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();
        /// <summary>
        /// Setter counterpart of rowGetSites, keyed by member name in the same way.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>> rowSetSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object, object>>>();

        /// <summary>
        /// Equivalent to reading row.name through dynamic, with the member name chosen at run time;
        /// a missing member raises a RuntimeBinderException at the call.
        /// </summary>
        private static dynamic GetRowValue(object row, string name)
        {
            // GetOrAdd may run the factory more than once under contention, but only one site is
            // kept per name; binding uses this class as the access context.
            var site = rowGetSites.GetOrAdd(name, key => CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, key, typeof(LiaoNingListViewModel), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            return site.Target(site, row);
        }

        /// <summary>
        /// Equivalent to the dynamic assignment row.name = value, using a cached site per name.
        /// </summary>
        private static void SetRowValue(object row, string name, object value)
        {
            var site = rowSetSites.GetOrAdd(name, key => CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, key, typeof(LiaoNingListViewModel), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) })));
            site.Target(site, row, value);
        }

        /// <summary>
        /// 销售信息上传
        /// </summary>
        /// <param name="onlyUploadBindingTRC">是否仅上传绑定代辅码的药品</param>
        public async Task<int> UploadXiaoShouInfo(string batchKey, List<object> recList, bool onlyUploadBindingTRC, Action<int, object> uploadPreCall = null, bool errContinu = false)
        {
            // The map is filled once, while empty; only entries whose value parses as an integer
            // above zero are kept, so a null or non-numeric value is dropped.
            if (YaoPingTranCountMap.Count <= 0)
            {
                await HisLocalCacheUtil.WaitCacheLoaded();
                // The cache result is cast directly, so any other return type throws here; keys
                // are stored by their ToString text.
                var map = (Dictionary<object, object>)HisLocalCacheUtil.YpTracingMap(5);
                foreach (var item in map)
                {
                    if (int.TryParse(item.Value?.ToString() ?? "", out int value) && value > 0)
                    {
                        YaoPingTranCountMap[item.Key.ToString()] = value;
                    }
                }
            }
            // Same loading rule as above. Because only positive values enter this map, the later
            // division by the pack size can never divide by zero.
            if (MinPrepareCountMap.Count <= 0)
            {
                await HisLocalCacheUtil.WaitCacheLoaded();
                var map = (Dictionary<object, object>)HisLocalCacheUtil.YpTracingMap(6);
                foreach (var item in map)
                {
                    if (int.TryParse(item.Value?.ToString() ?? "", out int value) && value > 0)
                    {
                        MinPrepareCountMap[item.Key.ToString()] = value;
                    }
                }
            }
            // Any row matching IsRecordIncluded aborts the whole call before any row is touched or
            // uploaded, with the count of such rows in the message.
            var bingTrc = recList.FindAll(IsRecordIncluded);
            if (bingTrc.Any())
            {
                throw new Exception(string.Format("存在{0}条未绑定的可追溯药品", bingTrc.Count));
            }

            // Holds the bill number of the most recently visited row, including rows later
            // skipped. It is sent to every status call, and with an empty list the final call
            // receives null.
            string currentName = null;
            for (int index4 = 0; index4 < recList.Count; index4++)
            {
                dynamic currentItem = recList[index4];
                // The text chosen from this field's sign is used only in the confirmation prompt
                // below.
                string pendingCode = GetRowValue(currentItem, Lookup(413034)) < 0 ? Lookup(411242) : Lookup(412578);
                // The row's position is stored on it and clears any earlier error text, so a rerun
                // starts without stale messages.
                SetRowValue(currentItem, Lookup(413804), index4);
                SetRowValue(currentItem, "错误数据", "");
                currentName = GetRowValue(currentItem, "fphm");
                // Rows whose drug code has no pack size get an error marker and are skipped
                // without throwing, even when errContinu is false.
                if (!MinPrepareCountMap.ContainsKey(GetRowValue(currentItem, "drug_code")))
                {
                    SetRowValue(currentItem, "错误数据", Lookup(413828));
                    continue;
                }
                try
                {
                    // The callback runs inside the try, so its exceptions are handled like upload
                    // errors.
                    uploadPreCall?.Invoke(index4, currentItem);
                    // Tracing codes are loaded only when the field is still null; a row that
                    // already has a list, even an empty one, is not reloaded.
                    if (GetRowValue(currentItem, Lookup(408988)) == null)
                    {
                        await LoadTracingCode(batchKey, currentItem);
                    }
                    List<object> tracingCodes = (List<object>)GetRowValue(currentItem, Lookup(408988)) ?? new List<object>();
                    // In binding-only mode, rows without any code are skipped silently.
                    if (onlyUploadBindingTRC && tracingCodes.Count == 0)
                    {
                        continue;
                    }
                    // The code list is reconciled with the row's required count before uploading.
                    if (tracingCodes.Count != GetRowValue(currentItem, Lookup(270242)))
                    {
                        if (tracingCodes.Count > GetRowValue(currentItem, Lookup(270242)))
                        {
                            // Codes matching the row text are preferred and cut to the required
                            // count, with the shortfall filled from the front of the keyword
                            // matches. Example: required 3, five codes, two text matches, so the
                            // first keyword match is appended. If fewer keyword matches exist than
                            // the shortfall, GetRange throws and the catch below handles it.
                            List<object> selected = tracingCodes.FindAll(MatchesRecordText);
                            if (selected.Count > GetRowValue(currentItem, Lookup(270242)))
                            {
                                selected = selected.GetRange(0, (int)GetRowValue(currentItem, Lookup(270242)));
                            }
                            if (selected.Count < GetRowValue(currentItem, Lookup(270242)))
                            {
                                List<object> extra = tracingCodes.FindAll(ContainsRecordKeyword).GetRange(0, (int)(GetRowValue(currentItem, Lookup(270242)) - selected.Count));
                                selected.AddRange(extra);
                            }
                            tracingCodes = selected;
                            SetRowValue(currentItem, Lookup(408988), tracingCodes);
                        }
                        else
                        {
                            // With too few codes the user decides. Answering No skips the row,
                            // while Yes uploads with the shorter list.
                            string message = string.Format(Lookup(413884), new object[] { GetRowValue(currentItem, Lookup(234492)), pendingCode, GetRowValue(currentItem, Lookup(270242)), tracingCodes.Count });
                            if (WdWinUtils.AskYesNo(message, Lookup(122024)) != MessageBoxResult.Yes)
                            {
                                continue;
                            }
                        }
                    }

                    // This flag marks the sale upload as done. Rows already at 1 skip straight to
                    // the change-status step, which keeps reruns from uploading twice.
                    if (GetRowValue(currentItem, Lookup(411202)) != 1)
                    {
                        int minPrepareCount = MinPrepareCountMap[GetRowValue(currentItem, "drug_code")];
                        int saleCount = (int)GetRowValue(currentItem, Lookup(412610));
                        // The count is made positive for the loop count and its sign kept for the
                        // quantity. Example: -2 units with pack size 10 give two uploads of
                        // quantity -10 each.
                        int sign = 1;
                        if (saleCount < 0)
                        {
                            saleCount *= -1;
                            sign = -1;
                        }
                        // Per-piece price is the row price over the pack size, rounded to six
                        // places. Example: 12.5 / 3 gives 4.166667.
                        decimal unitPrice = Math.Round((decimal)GetRowValue(currentItem, Lookup(410038)) / (decimal)minPrepareCount, 6);
                        for (int j = 0; j < saleCount; j++)
                        {
                            // Every unit upload gets a fresh Snowflake id, so split uploads of one
                            // row never share an id.
                            string saleId = SnowflakeTool.NextId().ToString();
                            int quantity = minPrepareCount * sign;
                            // Each unit gets its own tracing code while enough exist; after that
                            // the first code is reused. With an empty list, indexing [0] throws
                            // and the catch handles it.
                            object code = tracingCodes.Count > j ? tracingCodes[j] : tracingCodes[0];
                            List<Dictionary<string, object>> tracingList = new List<Dictionary<string, object>>();
                            var tracing = new Dictionary<string, object>();
                            tracing.Add(Lookup(234638), GetRowValue(code, Lookup(412844)));
                            tracingList.Add(tracing);

                            var ybPlug = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface;
                            var paraInp = new Dictionary<string, object>();
                            paraInp[Lookup(195656)] = GetRowValue(currentItem, Lookup(233806));
                            paraInp[Lookup(402644)] = GetRowValue(currentItem, "drug_code");
                            paraInp[Lookup(402686)] = GetRowValue(currentItem, Lookup(234492));
                            paraInp[Lookup(209894)] = saleId;
                            paraInp[Lookup(233836)] = GetRowValue(currentItem, Lookup(413110));
                            paraInp[Lookup(233874)] = GetRowValue(currentItem, Lookup(413148));
                            paraInp[Lookup(414026)] = GetRowValue(currentItem, Lookup(413180));
                            paraInp[Lookup(233906)] = GetRowValue(currentItem, Lookup(413262));
                            paraInp[Lookup(233938)] = GetRowValue(currentItem, Lookup(413294));
                            paraInp[Lookup(233964)] = GetRowValue(currentItem, Lookup(413320));
                            paraInp[Lookup(233986)] = GetRowValue(currentItem, Lookup(413342));
                            paraInp[Lookup(133056)] = GetRowValue(currentItem, Lookup(414054));
                            paraInp[Lookup(197798)] = GetRowValue(currentItem, Lookup(204556));
                            paraInp[Lookup(227088)] = GetRowValue(currentItem, Lookup(234380));
                            paraInp[Lookup(193098)] = GetRowValue(currentItem, Lookup(204574));
                            paraInp[Lookup(127676)] = GetRowValue(currentItem, Lookup(217494));
                            paraInp[Lookup(191304)] = GetRowValue(currentItem, Lookup(217524));
                            paraInp[Lookup(191320)] = GetRowValue(currentItem, Lookup(217474));
                            paraInp[Lookup(234024)] = GetRowValue(currentItem, Lookup(408792));
                            paraInp[Lookup(234050)] = GetRowValue(currentItem, Lookup(408818));
                            paraInp[Lookup(234072)] = GetRowValue(currentItem, Lookup(408840));
                            paraInp[Lookup(132884)] = GetRowValue(currentItem, Lookup(408720));
                            paraInp[Lookup(143098)] = GetRowValue(currentItem, Lookup(409354));
                            paraInp[Lookup(410006)] = unitPrice;
                            paraInp[Lookup(201428)] = GetRowValue(currentItem, Lookup(414088));
                            paraInp[Lookup(201440)] = GetRowValue(currentItem, Lookup(414100));
                            paraInp[Lookup(414128)] = GetRowValue(currentItem, Lookup(414152));
                            paraInp[Lookup(414176)] = GetRowValue(currentItem, Lookup(414198));
                            paraInp[Lookup(414220)] = GetRowValue(currentItem, Lookup(414234));
                            paraInp[Lookup(234638)] = GetRowValue(currentItem, Lookup(414248));
                            paraInp[Lookup(414280)] = GetRowValue(currentItem, Lookup(414312));
                            paraInp[Lookup(414344)] = GetRowValue(currentItem, Lookup(414368));
                            // The sign is taken from another field. Example: sale count -3 with
                            // package size 10 gives -10, which stays -10 when the field does not
                            // match.
                            paraInp[Lookup(414392)] = Math.Abs(quantity) * (Lookup(412578).Equals(GetRowValue(currentItem, Lookup(411252))) ? 1 : -1);
                            paraInp[Lookup(234124)] = GetRowValue(currentItem, Lookup(234154));
                            paraInp[Lookup(234184)] = GetRowValue(currentItem, Lookup(413418));
                            paraInp[Lookup(196202)] = GetRowValue(currentItem, Lookup(234350));
                            paraInp[Lookup(414420)] = GetRowValue(currentItem, Lookup(414454));
                            paraInp["tracingList"] = tracingList;
                            // The call is synchronous and its result is not inspected. Only a
                            // thrown exception stops the row, leaving its flag unset so the row is
                            // retried later.
                            ybPlug.UploadXiaoShouInfo(paraInp);
                        }

                        // The sale status is recorded once per row, after all its unit uploads
                        // have finished, and only then is the flag set to 1.
                        var paraStatus = new Dictionary<string, object>();
                        paraStatus.Add("djBranch", ((His.Common.His)His.Common.His.his).HospitalCode);
                        paraStatus.Add("djBillNo", currentName);
                        paraStatus.Add(Lookup(411416), GetRowValue(currentItem, Lookup(234350)));
                        paraStatus.Add(Lookup(409048), GetRowValue(currentItem, Lookup(410510)));
                        paraStatus.Add(Lookup(289896), GetRowValue(currentItem, Lookup(209280)));
                        paraStatus.Add("hosp_rec_djlb", batchKey);
                        paraStatus.Add(Lookup(407226), SnowflakeTool.NextId().ToString());
                        paraStatus.Add(Lookup(414488), GetRowValue(currentItem, Lookup(414524)));
                        // The same field whose sign chose the prompt text also selects which of
                        // two values is sent here.
                        paraStatus.Add(Lookup(411496), GetRowValue(currentItem, Lookup(413034)) < 0 ? Lookup(804) : Lookup(798));
                        paraStatus.Add(Lookup(411362), GetRowValue(currentItem, Lookup(411388)));
                        paraStatus.Add(Lookup(406270), GetRowValue(currentItem, Lookup(361888)));
                        paraStatus.Add(Lookup(411508), GetRowValue(currentItem, Lookup(411454)));
                        paraStatus.Add(Lookup(411442), GetRowValue(currentItem, Lookup(209280)));
                        await RaldaVioYbApi.UpdateXiaoShouStatus(paraStatus);
                        SetRowValue(currentItem, Lookup(411202), 1);
                    }
                    // The change-status step runs only for rows whose upload flag reads 1 at this
                    // point.
                    if (GetRowValue(currentItem, Lookup(411202)) != 1)
                    {
                        continue;
                    }
                    // A second flag makes the change-status update run once per row, with its own
                    // new id.
                    if (GetRowValue(currentItem, Lookup(408194)) != 1)
                    {
                        string changeId = SnowflakeTool.NextId().ToString();
                        var changeStatus = new Dictionary<string, object>();
                        changeStatus.Add("djBranch", ((His.Common.His)His.Common.His.his).HospitalCode);
                        changeStatus.Add("djBillNo", currentName);
                        changeStatus.Add(Lookup(411416), GetRowValue(currentItem, Lookup(234350)));
                        changeStatus.Add(Lookup(409048), GetRowValue(currentItem, Lookup(410510)));
                        changeStatus.Add(Lookup(289896), GetRowValue(currentItem, Lookup(209280)));
                        changeStatus.Add("hosp_rec_djlb", batchKey);
                        changeStatus.Add(Lookup(407226), changeId);
                        await RaldaVioYbApi.UpdateXiaoShouChangeStatus(changeStatus);
                        SetRowValue(currentItem, Lookup(408194), 1);
                    }
                }
                catch (Exception ex)
                {
                    // The message and stack trace are kept on the row. Without errContinu the
                    // exception propagates, stopping the remaining rows and the final status call.
                    SetRowValue(currentItem, "错误数据", ex.Message + "\r\n" + ex.StackTrace);
                    if (!errContinu)
                    {
                        throw;
                    }
                }
            }

            //销售信息状态更新
            return await RaldaVioYbApi.UpdatePatientXiaoShouStatus(new Dictionary<string, object>() { { "djBranch", ((His.Common.His)His.Common.His.his).HospitalCode }, { "djBillNo", currentName }, { "hosp_rec_djlb", batchKey } });
        }
    }
}
