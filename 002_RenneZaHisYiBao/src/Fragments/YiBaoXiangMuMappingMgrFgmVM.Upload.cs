using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client.Data;
using RenneZa.His.YiBao.Api;
using BribeFen.TDataDriver;
using RenneZa.Common.Constant;
using RenneZa.Controls;
using System.Windows.Controls;
using RenneZa.Api.V2.His;
using System.Threading;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM:ListViewModel<object>
    {
        /// <summary>
        /// This is async void, so callers cannot await it. Every failure is caught here and
        /// reported through ShowErrorMsg.
        /// </summary>
        private async void GetCataLogDicts()
        {
            try
            {
                YBClassMap = new Dictionary<object, object>() { {"",""},
                           { "1","诊断"}, { "2","医疗服务项目"}, { "3","诊疗项目"}, { "4","医疗机构制剂"}};
                YBClass = "";
                StatusMap = new Dictionary<object, object>() { {"",""},
                           { "0",""}, { "1",""}, { "2",""}, { "3",""}};

                Status = "";
                var useMap = await RenneZa.Api.V2.His.Api.YbDictSubApi.GetUseMap(RenneZa.His.Common.His.his.HospitalCode);
                // On a null or empty map the method returns before WorkDriverManager is created,
                // so no data is loaded. The finally block still clears WaitMessage.
                if(useMap == null || useMap.Count == 0)
                {
                    WdWinUtils.Alert("医保字典加载失败","信息提示");
                    return;
                }
                var map = new Dictionary<object,object>();
                map[""] = "";
                foreach (var item in useMap)
                {
                    map[item.Key] = item.Value;
                }
                YBTypeMap = map;
                YBType = "";

                // The work driver must be loaded before LoadData, because Page_change queries
                // through it.
                WorkDriverManager = new WorkDriverManager();
                WorkDriverManager.LoadWork("YiBaoXiangMuMappingQueryxml.xml", typeof(YiBaoXiangMuMappingMgrFgmVM), "RenneZa.His.YiBao.WorkDrivers", System.Text.Encoding.UTF8);
                PageSize = 50;
                LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"查询出错:{ex.Message}", IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        protected async void Page_change(int index)
        {
            WdProgress.Start(Thread.CurrentThread.ManagedThreadId, WaitMessage = "加载中");
            try
            {
                object resp = null;
                resp = await WorkDriverManager.Query("GetXiangMuMappingList", (index + 1)*PageSize, PageSize);
                // When Succeeded is false, the grid keeps its previous rows and no message is
                // shown.
                if (Convert.ToBoolean(WorkDriverManager.GetValue(resp, "Succeeded")))
                {
                    var dt = (DataTable)WorkDriverManager.GetValue(resp, "Paged.Rows");
                    DataTable = dt as DataTable;

                    // The total used for paging comes from the table's ZongJiLu.
                    SetTotalCount(dt.ZongJiLu);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"查询出错:{ex.Message}", IconType.Error);
            }
            finally
            {
                WdProgress.Stop(Thread.CurrentThread.ManagedThreadId);
            }
        }

        public void Query()
        {
            LoadData(0);
        }

        /// <summary>
        /// Sends the selected mappings one at a time on a worker thread, using two calls per item.
        /// It returns at once, before any item is sent.
        /// </summary>
        public void upload()
        {
            WdProgress.Start(Thread.CurrentThread.ManagedThreadId, WaitMessage = "正在上传");
            Task.Run(async delegate {
                try
                {
                    // Cast is lazy. An entry that is not a YBXiangMuMapping throws only when the
                    // loop reaches it, after the earlier items have been sent.
                    var amlm = m_Selected.Cast<YBXiangMuMapping>();
                    foreach (var mlm in amlm)
                    {
                        // Each selected mapping is posted alone, as a one-element list. A failed
                        // item therefore does not stop the later ones, and each item gets its own
                        // message.
                        var list = new List<YBXiangMuMapping>() { mlm };
                        var postDataList = new List<Dictionary<string, object>>();
                        list.ForEach(ml => postDataList.Add(new Dictionary<string, object> {
                            { "Code", ml.Code},
                            { "YBCode", ml.YBCode },
                            { "CoreType",ml.CoreType },
                            { "UploadId",ml.UploadId }
                        }));

                        var resp = await YBServiceEntry.YbXiangMuMappingUploadApi.UploadList(postDataList);
                        // A null response ends the whole loop. Later selected items are not sent
                        // and Query is skipped, though finally still stops the progress indicator.
                        if (resp == null)
                            return;

                        // The second call runs only after UploadList parses as Succeeded. Any
                        // other result shows the first response's ErrMsg, and the loop moves on to
                        // the next item.
                        switch ((UploadResponse)Api.JsonUtil.ParseObject<UploadResponse>(resp.Resp))
                        {
                            case UploadResponse.Succeeded:
                                var resp2 = await YBServiceEntry.YbXiangMuMappingApi.xiangmumapping_gxupload(postDataList);
                                if (resp2 == null)
                                    return;

                                switch (((ResponseBase)Api.JsonUtil.ParseObject<ResponseBase>(resp2.Resp)).Resp.Code)
                                {
                                    case "0":
                                        ShowSuccessMsg("上传成功", IconType.Success);
                                        // This blocks the worker thread for one second after each
                                        // success, so 10 successful items take at least 10
                                        // seconds.
                                        System.Threading.Tasks.Task.Delay(1000).Wait();
                                        break;
                                    default:
                                        ShowErrorMsg($"上传失败:{((ResponseBase)Api.JsonUtil.ParseObject<ResponseBase>(resp2.Resp)).Resp.ErrMsg}", IconType.Error);
                                        break;
                                }
                                break;
                            default:
                                ShowErrorMsg($"上传失败:{((ResponseBase)Api.JsonUtil.ParseObject<ResponseBase>(resp.Resp)).Resp.ErrMsg}", IconType.Error);
                                break;
                        }
                    }
                    // The list is reloaded from page 0 only when every selected item was processed
                    // without an early return or an exception.
                    Query();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg($"上传出错:{ex.Message}", IconType.Error);
                }
                finally
                {
                    WdProgress.Stop(Thread.CurrentThread.ManagedThreadId);
                }
            });
           
        }

        /// <summary>
        /// Follows the same two-step, per-item flow as upload, but posts only Code, YBCode and
        /// UploadId.
        /// </summary>
        public void remove()
        {
            WdProgress.Start(Thread.CurrentThread.ManagedThreadId, WaitMessage = "正在上传");
            Task.Run(async delegate {
                try
                {
                    var amlm = m_Selected.Cast<YBXiangMuMapping>();
                    foreach (var mlm in amlm)
                    {
                        var list = new List<YBXiangMuMapping>() { mlm };
                        var postDataList = new List<Dictionary<string, object>>();
                        list.ForEach(ml => postDataList.Add(new Dictionary<string, object> {
                            { "Code", ml.Code},
                            { "YBCode", ml.YBCode },
                            { "UploadId",ml.UploadId }
                        }));

                        var resp = await YBServiceEntry.YbXiangMuMappingUploadApi.Remove(postDataList);
                        if (resp == null)
                            return;

                        switch ((UploadResponse)Api.JsonUtil.ParseObject<UploadResponse>(resp.Resp))
                        {
                            case UploadResponse.Succeeded:
                                // This call runs only after Remove parses as Succeeded.
                                var resp2 = await YBServiceEntry.YbXiangMuMappingApi.RemoveUploadMap(postDataList);
                                if (resp2 == null)
                                    return;

                                switch (((ResponseBase)Api.JsonUtil.ParseObject<ResponseBase>(resp2.Resp)).Resp.Code)
                                {
                                    case "0":
                                        ShowSuccessMsg("上传成功", IconType.Success);
                                        System.Threading.Tasks.Task.Delay(1000).Wait();
                                        break;
                                    default:
                                        ShowErrorMsg($"上传失败:{((ResponseBase)Api.JsonUtil.ParseObject<ResponseBase>(resp2.Resp)).Resp.ErrMsg}", IconType.Error);
                                        break;
                                }
                                break;
                            default:
                                ShowErrorMsg($"上传失败:{((ResponseBase)Api.JsonUtil.ParseObject<ResponseBase>(resp.Resp)).Resp.ErrMsg}", IconType.Error);
                                break;
                        }
                    }
                    Query();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg($"上传出错:{ex.Message}", IconType.Error);
                }
                finally
                {
                    WdProgress.Stop(Thread.CurrentThread.ManagedThreadId);
                }
            });
            
        }
        /// <summary>
        /// Audits each selected mapping with a single call. There is no second request, unlike
        /// upload and remove.
        /// </summary>
        public void audit()
        {
            WdProgress.Start(Thread.CurrentThread.ManagedThreadId, WaitMessage = "正在审核");
            Task.Run(async delegate {
                try
                {
                    var amlm = m_Selected.Cast<YBXiangMuMapping>();
                    foreach (var mlm in amlm)
                    {
                        var list = new List<YBXiangMuMapping>() { mlm };
                        var postDataList = new List<Dictionary<string, object>>();
                        list.ForEach(ml => postDataList.Add(new Dictionary<string, object> {
                            { "Code", ml.Code},
                            { "UploadId",ml.UploadId },
                            { "Status","1".Equals(ml.Status)?"1":"2"},
                            { "AuditRemark",ml.AuditRemark}
                        }));

                        var resp = await YBServiceEntry.YbXiangMuMappingUploadApi.audit(postDataList);
                        if (resp == null)
                            return;

                        switch ((UploadResponse)Api.JsonUtil.ParseObject<UploadResponse>(resp.Resp))
                        {
                            case UploadResponse.Succeeded:
                                ShowSuccessMsg("审核成功", IconType.Success);
                                // This blocks the worker thread for one second per successfully
                                // audited item.
                                Task.Delay(1000).Wait();
                                break;
                            default:
                                ShowErrorMsg($"审核失败:{((ResponseBase)Api.JsonUtil.ParseObject<ResponseBase>(resp.Resp)).Resp.ErrMsg}", IconType.Error);
                                break;
                        }
                    }
                    Query();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg($"审核出错:{ex.Message}", IconType.Error);
                }
                finally
                {
                    WdProgress.Stop(Thread.CurrentThread.ManagedThreadId);
                }
            });
           
        }
#if false // repeat: ctor() is built from YiBaoXiangMuMappingMgrFgmVM.cs
        public YiBaoXiangMuMappingMgrFgmVM()
        {

        }
#endif
    }
}
