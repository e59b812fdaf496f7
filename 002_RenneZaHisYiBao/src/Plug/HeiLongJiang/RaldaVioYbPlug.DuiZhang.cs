/*
 * Runs the reconciliation query for the insurance plug-in and feeds the results to the
 * reconciliation views. Records come from RaldaVioYbApi.ListDuiZhang, and the user may choose to
 * merge in records from a local cache file. Each record then gets extra display fields, and
 * duplicate-account groups can be dropped. The totals and query parameters are copied to the panel
 * view model. The panel's button is disabled while the query runs.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using BribeFen.TDataDriver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client;
using RenneZa.Common;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 东软
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or catch its errors; every exception is
        /// caught here and shown as a message instead.
        /// </summary>
        private async void DuiZhang()
        {
            try
            {
                //不可点击等待请求完成后再显示请求完成
                DuiZhangPanelVM.CanDoDuiZhang = false;

                Dictionary<string, object> para = new Dictionary<string, object>
                {
                    {"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
                    {"patientId", ID},
                    {"insutype",DuiZhangViewModel.InsureType},
                    {"limitCode","aa02.04.992" },
                    {"clrType",DuiZhangViewModel.QingSuanType },
                    {"stmtBegndate",DuiZhangViewModel.Begin?.Date },
                    {"stmtEnddate",DuiZhangViewModel.End?.Date.AddDays(1).AddSeconds(-1) },
                    {"clrOptins",DuiZhangViewModel.GuiShuType }
                };

                List<object> list = await RaldaVioYbApi.ListDuiZhang(para);


                try
                {
                    // The cache file is named from the hospital code and the query's Begin value.
                    string path = string.Format(@"Download\\对账缓存文件\{0}-{1}.", RenneZa.His.Common.His.his.HospitalCode, this.DuiZhangViewModel.Begin);
                    if (File.Exists(path))
                    {
                        if (WdWinUtils.AskYesNo("检测到已下载对账缓存文件，是否需要参考？", "温馨提示") == MessageBoxResult.Yes)
                        {
                            JObject jObject = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path));
                            string CLR_TYPE = this.DuiZhangViewModel.QingSuanType;
                            // The cache is read as a JSON object keyed by clearing type, with an
                            // array of records under each key. Only the array for the current
                            // clearing type is used.
                            if (jObject.ContainsKey(CLR_TYPE))
                            {
                                JArray jToken = jObject.Value<JArray>(CLR_TYPE);
                                list?.AddRange(JsonConvert.DeserializeObject<List<ExpandoObject>>(jToken.ToString()));
                                // The filter runs on the whole merged list, so API records that
                                // fail MatchInsureType are dropped too.
                                list = list?.FindAll(MatchInsureType);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Cache problems are only logged; the query goes on with the API records
                    // alone.
                    Console.WriteLine(ex.Message);
                }

                // Each record must accept new members at runtime, because UpdateDynamicMembers
                // assigns fields that may not exist yet.
                list?.ForEach(UpdateDynamicMembers);

                // Without refunds, every VERI_ACOUNT group with more than one record is removed
                // entirely. For example, three records under key A and one under key B leave only
                // the B record.
                if (!DuiZhangViewModel.IsHaveRefund)
                {
                    var tmpList = list?.GroupBy<object, string>(it =>
                    {
                        dynamic dynamic = it;
                        return dynamic.VERI_ACOUNT;
                    });
                    // GroupBy builds all its groups on the first enumeration, so removing items
                    // from list inside this loop does not disturb the grouping.
                    foreach (var item in tmpList)
                    {
                        if (item.Count() <= 1)
                            continue;
                        ///选出返回数据中条数不为1的分组
                        foreach (dynamic inneritem in item)
                        {
                            list.Remove(inneritem);
                        }
                    }
                }

                DuiZhangViewModel.SetPatients(list);
                // The earlier comparison results are cleared so the view shows only the new query.
                DuiZhangViewModel.SetYBResultPatients(new List<object>());
                DuiZhangViewModel.SetHisResultPatients(new List<object>());
                DuiZhangPanelVM.INSUTYPE = DuiZhangViewModel.InsureType;
                DuiZhangPanelVM.CLR_TYPE = DuiZhangViewModel.QingSuanType;
                DuiZhangPanelVM.STMT_BEGNDATE = DuiZhangViewModel.Begin;
                DuiZhangPanelVM.STMT_ENDDATE = DuiZhangViewModel.End;
                // Each amount goes through Convert.ToDecimal. A value that cannot be converted
                // throws and reaches the outer catch.
                DuiZhangPanelVM.MEDFEE_SUMAMT = list.Select(x =>
                {
                    dynamic dynamic = x;
                    decimal MEDFEE = Convert.ToDecimal(dynamic.MEDFEE_SUMAMT);
                    return MEDFEE;
                }).Sum(x => x);
                DuiZhangPanelVM.FUND_PAY_SUMAMT = list.Select(x =>
                {
                    dynamic dynamic = x;
                    decimal FUND_PAY_SUMAMT = Convert.ToDecimal(dynamic.FUND_PAY_SUMAMT);
                    return FUND_PAY_SUMAMT;
                }).Sum(x => x);
                DuiZhangPanelVM.ACCT_PAY = list.Select(x =>
                {
                    dynamic dynamic = x;
                    decimal ACCT_PAY = Convert.ToDecimal(dynamic.ACCT_PAY);
                    return ACCT_PAY;
                }).Sum(x => x);
                DuiZhangPanelVM.FIXMEDINS_SETL_CNT = list.Count;


                DuiZhangPanelVM.SETL_OPTINS = RaldaVioYbPlug.AREA_CODE;
                //解锁可对账
                DuiZhangPanelVM.CanDoDuiZhang = true;


                DuiZhangViewModel.ShowErrorMsg("对账查询完成", IconType.Success);
            }
            catch (Exception ex)
            {
                DuiZhangViewModel.ShowErrorMsg("对账查询出错:" + ex.Message, IconType.Error);
            }
        }

        private void UpdateDynamicMembers(dynamic p)
        {
            // Chooses between two looked-up strings depending on whether LCIsDownload equals a
            // third one. The other two fields map the upload and cancel flags through
            // GetFieldValueByKey.
            p.LCIsSkip = StringTable.StringLookup.Lookup(804).Equals(p.LCIsDownload) ? StringTable.StringLookup.Lookup(129544) : StringTable.StringLookup.Lookup(129564);

            p.LCIsLocallyDownloadNotUploaded = GetFieldValueByKey(StringTable.StringLookup.Lookup(131102), p.LCIsUpload);

            p.LCIsUploadWhenAlreadyCanceled = GetFieldValueByKey(StringTable.StringLookup.Lookup(129524), p.LCIsCancel);
        }
    }
}
