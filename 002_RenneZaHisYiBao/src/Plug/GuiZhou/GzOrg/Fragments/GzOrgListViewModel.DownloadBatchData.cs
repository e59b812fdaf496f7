/*
 * Downloads the checked prescription records of the selected patient through the GzOrgYbPlug 3511
 * query. It handles one record at a time and shows progress on the loading panel. When a record's
 * query fails, it reloads that record from HIS through GetHisData and queries it once more.
 * Per-record outcomes and exception messages build one error text, which decides between an alert
 * plus view refresh and a success message.
 */
using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        public async Task DownloadBatchData()
        {
            if (Patient == null)
            {
                ShowErrorMsg("请选择人员", IconType.Warning);
                return;
            }
            var patient = Patient;
            // Only records with IsTrue set are kept; a null RecList yields null, which the
            // following check rejects.
            var recList = RecList?.FindAll(item => item.IsTrue == true);
            if (recList?.Any() != true)
            {
                ShowErrorMsg("请选择需要下载的明细", IconType.Warning);
                return;
            }
            // Answering No cancels the download. Answering Yes also enables the reload-and-retry for failed records.
            bool downloadAgain = WdWinUtils.AskYesNo($"确定下载选中的 {recList.Count} 条处方信息?", "确定") == MessageBoxResult.Yes;
            if (!downloadAgain)
            {
                return;
            }

            // This runs outside the per-record try, so a failure here or in the cast ends the
            // method before any record is processed.
            var yb = YBService.New(GzOrgYbPlug.ID, true);
            var guiZhouYb = (GzOrgYbPlug)yb.Interface;
            string errmgs = "";
            for (int i = 0; i < recList.Count; i++)
            {
                var itemInfo = recList[i];
                string process = $"进度：{i + 1}/{recList.Count}";
                string query3511Ret;
                try
                {
                    MgrPanelVm.Loading?.Show($"{process}正在下载{itemInfo.patn}的 {itemInfo.recno} 明细……");
                    IDictionary<string, object> query3511Param = this.to3511Object(patient, itemInfo);
                    query3511Ret = guiZhouYb.Query3511Data(query3511Param);
                    string query3511RetStatus = "";
                    bool flag = true;
                    if (string.IsNullOrEmpty(query3511Ret))
                    {
                        flag = false;
                    }
                    else
                    {
                        JArray query3511RetJArray = JsonConvert.DeserializeObject<JArray>(query3511Ret);
                        // Success means the last array element has a status of exactly the string
                        // "200". An empty array indexes -1 and throws, and the catch below records
                        // it.
                        flag = "200".Equals(query3511RetJArray[query3511RetJArray.Count - 1].Value<string>("status"));
                        MgrPanelVm.Loading?.Show($"正在下载{itemInfo.patn}的 {itemInfo.recno} 明细……" + (flag ? "成功" : "失败"));
                    }
                    query3511RetStatus = flag ? "下载成功" : "下载失败";
                    if (flag)
                    {
                        // A record that succeeds on the first query adds nothing to errmgs, so a
                        // run with only such records reaches the success branch.
                        continue;
                    }

                    // The user must have answered Yes to get here, so every record that fails its
                    // first query gets exactly one reload and retry.
                    if (downloadAgain)
                    {
                        itemInfo.psdat = 0;
                        var list3504Data = new List<object>();
                        list3504Data.Add(itemInfo);
                        // The single record is wrapped in a list, and the progress callback is a
                        // no-op. The integer result is stored as text in patient.yBErrorMessage.
                        int rer = await GetHisData(patient.QuerySeltInfo, list3504Data, OnlyUploadBindingTRC, new Action<int, object>((Num, QueryVoid) => { }), false, IsQuerySeltInfo);//查询HIS中处方明细

                        itemInfo.downloadDate = DateTime.Now;
                        patient.yBErrorMessage = rer.ToString();

                        MgrPanelVm.Loading?.Show($"{process}正在下载{itemInfo.patn}的 {itemInfo.recno} 明细……");

                        IDictionary<string, object> query3511RetObject = this.to3511Object(patient, itemInfo);

                        query3511Ret = guiZhouYb.Query3511Data(query3511RetObject);

                        if (string.IsNullOrEmpty(query3511Ret))
                        {
                            flag = false;
                        }
                        else
                        {
                            JArray query3511RetJArray = JsonConvert.DeserializeObject<JArray>(query3511Ret);
                            flag = "200".Equals(query3511RetJArray[query3511RetJArray.Count - 1].Value<string>("status"));
                        }
                    }

                    // itemError reflects the retry while query3511RetStatus keeps the first
                    // attempt, so a record that failed once and then succeeded still lands in
                    // errmgs and triggers the alert.
                    var itemError = "处方下载" + (flag ? "成功" : "失败");
                    errmgs += $"\n{itemInfo.patn}的 {itemInfo.recno} {query3511RetStatus}，{itemError}";
                }
                catch (Exception ex)
                {

                    // The exception message is recorded and the loop moves on to the next record.
                    errmgs += $"\n{itemInfo.patn}的 {itemInfo.recno} 处方下载异常:" + ex.Message;
                    continue;
                }
            }
            if (!string.IsNullOrEmpty(errmgs))
            {
                WdWinUtils.Alert("下载结束。以下是下载错误提示信息：" + errmgs, "下载结束");
                UploadView(patient);
            }
            else
            {
                ShowSuccessMsg($"成功下载{recList.Count}条处方记录");
            }

            // The loading panel is hidden in both branches; the early returns above never showed
            // it.
            MgrPanelVm.Loading?.Hide();
        }
    }
}
