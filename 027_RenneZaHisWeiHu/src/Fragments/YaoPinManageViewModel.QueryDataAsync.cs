/*
 * Loads one page of drug records from the "PublicService/YaoPin.GetYaoPin" service, using the view
 * model's filter fields and paging values. Each returned drug is then tagged as in stock or out of
 * stock by matching its code against two local stock cache lists and a set of zero-stock codes.
 * With an empty code the whole list is replaced and the first row is selected. Non-root users also
 * get YaoPinErrorInfo run on each enabled drug and, once, a hospital-wide safety summary. With a
 * code, only the row at the given index is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using RenneZa.Common.Util;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class YaoPinManageViewModel : ListViewModel<System.Dynamic.ExpandoObject>
    {
        /// <summary>
        /// An empty ypCode runs a full page query, and any other value refreshes one row at index.
        /// Only a boxed int in pageIndex is used as the page number.
        /// </summary>
        public async Task QueryDataAsync(string ypCode = "", object pageIndex = null, int index = 0)
        {
            try
            {
                // When IsInited is false nothing is queried, but the finally block still hides the
                // loading indicator.
                if (IsInited)
                {

                    if (string.IsNullOrEmpty(ypCode))
                    {
                        // The list is cleared only for a full query, so a single-row refresh keeps
                        // the collection whose item at index it replaces.
                        YaoPinDatas = null;
                    }

                    Loading?.Show("查询数据中…");
                    // For example, a boxed 3 gives page 3, while null or the string "3" gives 0.
                    PageIndex = (pageIndex as int?) ?? 0;
                    // PiDrugCode takes ypCode when one is given, otherwise the trimmed YaoPinCode.
                    // SerachAll is "1" only for the root admin, and HospId carries the number of
                    // entries in HospitalYiBaoDatas.
                    ResponseEntityV2 data = await ServiceRequestV2.Get("PublicService/YaoPin.GetYaoPin")
                                                    .Arg("SerachAll", IsRootAdmin ? "1" : "0")
                                                    .Arg("PiDrugCode", !string.IsNullOrEmpty(ypCode) ? ypCode : YaoPinCode?.Trim() ?? "")
                                                    .Arg("DrugName", YaoPinName)
                                                    .Arg("PiZhunWenHao", PiZhunWenHao?.Trim() ?? "")
                                                    .Arg("Manufactor", ChangJia?.Trim() ?? "")
                                                    .Arg("StockFlag", YaoPinState)
                                                    .Arg("DrugType", YaoPinType)
                                                    .Arg("FareType", FareType)
                                                    .Arg("FareAttrType", CaiWuType)
                                                    .Arg("BaseType", BaseType)
                                                    .Arg("HospId", HospitalYiBaoDatas.Count.ToString() ?? "")
                                                    .Arg("StartIndex", PageIndex.ToString())
                                                    .Arg("PageSize", PageSize.ToString())
                                                    .RequestAsync();
                    // Count is the total number of matches, not the page size, and becomes
                    // PageTotal for full queries.
                    int count = data.One<int>("Count");
                    if (count == 0)
                    {
                        Messager?.Send("没有查询到数据", IconType.Success);
                    }
                    else
                    {
                        // 取数据
                        List<WdYaoPin> danWeis = data.List<WdYaoPin>("YaoPin");
                        // The true and false cache lists are merged into one list for the stock
                        // lookup below.
                        List<dynamic> mck = HisLocalCacheUtil.KuCunCacheData(true);
                        mck.AddRange(HisLocalCacheUtil.KuCunCacheData(false));

                        foreach (var item in danWeis)
                        {
                            item.ErrorInfo = "";
                            // The lookup is a linear scan per drug that takes the first cache
                            // entry with an equal DrugCode.
                            var cacheData = mck.FirstOrDefault(e => e.DrugCode.Equals(item.DrugCode));
                            if (cacheData == null)
                            {
                                // A drug missing from the cache still shows as in stock when its
                                // code is in ZeroDrugStockCodes.
                                if (CacheConstant.ZeroDrugStockCodes.Contains(item.DrugCode))
                                {
                                    item.HaveInStock = "有库存";
                                }
                                else
                                {
                                    item.HaveInStock = "无库存";
                                }
                            }
                            else
                            {
                                item.HaveInStock = "有库存";
                            }
                        }

                        if (string.IsNullOrEmpty(ypCode))
                        {
                            PageTotal = count;
                            YaoPinDatas = new ObservableCollection<WdYaoPin>(danWeis);

                            if (YaoPinDatas?.Count > 0)
                            {
                                // 如果药品出现价格异常，改变颜色
                                foreach (var yp in YaoPinDatas)
                                {
                                    if (!IsRootAdmin)
                                    {
                                        // Drugs whose DisableSign is "1" are skipped, and the root
                                        // admin skips this check for every drug.
                                        if (!"1".Equals(yp.DisableSign?.ToString()))
                                        {
                                            this.YaoPinErrorInfo(yp);
                                        }
                                    }
                                }

                                if (!IsRootAdmin)
                                {
                                    if (!Common.His.his.Iswsj && !Common.His.his.IsRootHospital)
                                    {
                                        // The summary is fetched only while TjFmtStr is empty, so
                                        // later pages reuse the first result.
                                        if (string.IsNullOrEmpty(TjFmtStr))
                                        {
                                            dynamic line = NetUtils.AddressRowByCurrentUrl();
                                            string safeFlag = "0";
                                            // The flag is "1" only when the Name of the current
                                            // address row contains "thirdLine".
                                            if (((string)(line?.Name ?? "")).Contains("thirdLine"))
                                            {
                                                safeFlag = "1";
                                            }
                                            dynamic resp = await ServiceRequestV2.Get("PublicService/System.StatSafetyDrug").Arg("SafeFlag", safeFlag).RequestOne();
                                            if (resp != null)
                                            {
                                                int riskCount = NumberUtil.ToInt(resp.UnSafeCount, 0);
                                                int safeCount = NumberUtil.ToInt(resp.SafeCount, 0);
                                                int drugCount = NumberUtil.ToInt(resp.DrugCount, 0);
                                                // Ratio of safe to total counts, rounded to six
                                                // decimals, then times 100; for example, safe 12 of
                                                // 15 drugs gives 80. Zero drugs gives 0.
                                                double safeScale = drugCount == 0 ? 0 : Math.Round(safeCount * 1.0 / drugCount, 6) * 100;
                                                // For example, 15 drugs with 12 safe and 3 unsafe
                                                // gives a safety rate of 80%.
                                                TjFmtStr = string.Format("全院共维护药品：{0} 种,安全药品：{1} 种,非安全药品：{2} 种,安全率：{3}%", drugCount, safeCount, riskCount, safeScale);
                                            }
                                        }
                                    }
                                }

                                // After a full query, the first row becomes the selected row.
                                YaoPinDataRow = YaoPinDatas[0];
                            }
                        }
                        else
                        {
                            // The first returned record replaces the item at index and becomes the
                            // selected row.
                            WdYaoPin yp = danWeis[0];
                            YaoPinDatas[index] = yp;
                            YaoPinDataRow = yp;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; only its message is shown to the user.
                Messager?.Send(ex.Message, IconType.Success);
            }
            finally
            {
                // Runs on every path, including the early skip and errors, so the indicator never
                // stays visible.
                Loading?.Hide();
            }
        }
    }
}
