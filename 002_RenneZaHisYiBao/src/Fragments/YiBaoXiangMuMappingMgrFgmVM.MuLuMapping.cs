/*
 * Loads one page of mapping rows from the server into MuLuMappingList and lets the user move the
 * loaded rows through status changes. Search sends the current filter properties with a page
 * number. Each action method then filters the loaded rows by status and requires them to share a
 * single hospital code. It builds a payload, posts it through YbHisItemApi.UpdateStatus with an
 * action string, and re-runs Search on the current page. The two delete paths first pass the rows
 * to a YBService created for that hospital code and upload only what it returns. Rows are read as
 * IDictionary<string, object>, so the keys used below must be present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// async void with every exception caught inside, so callers never see a failure; index is
        /// the page number passed to YbHisItemApi.List together with PageSize.
        /// </summary>
        async void Search(int index)
        {
            try
            {
                Loading?.Show("查询对照数据中...");

                // Filter keys sent to the server; the hospital code comes from the shared His
                // instance, not from the rows, while the other values are the view model's current
                // filter properties.
                var dict = new Dictionary<string, object>
                {
                    { "hospitalcode", RenneZa.His.Common.His.his.HospitalCode },
                    { "yb_type", YBType },
                    { "yb_class", YBClass },
                    { "status", Status },
                    { "keyword", Keyword }
                };
                var data = await YbHisItemApi.List(dict, PageSize, index);

                // Paging state changes only after the call succeeds, so a failed query leaves the
                // previous PageIndex, PageTotal and list untouched.
                PageIndex = index;
                PageTotal = data.Total;
                MuLuMappingList = data.DataList;
                MuLuMappingList?.ForEach(item =>
                {
                });
                // The count shown is the number of rows on this page, not PageTotal; for example,
                // with PageSize 20 and 57 matches, the second page reports 20.
                ShowErrorMsg($"查询完毕,共{MuLuMappingList?.Count}条匹配数据。", IconType.Info);
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"查询对照数据时发生:{ex.Message}", IconType.Error);
            }
            finally
            {
                // Runs on success and on error, so the loading overlay is always dismissed.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// obj is the command parameter; only the value "ApplyMapping" does anything, and any other
        /// value falls straight through to the finally block without a message.
        /// </summary>
        async void UpdateMapping(object obj)
        {
            // Checked before the try, so an empty list returns without touching the loading
            // overlay.
            if (MuLuMappingList == null || MuLuMappingList.Count == 0)
            {
                this.ShowMessage("没有需要处理的数据", IconType.Warning);
                return;
            }

            try
            {
                if (object.Equals("ApplyMapping", obj))
                {
                    var list = MuLuMappingList.FindAll(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        // Status is compared as the text of the enum's integer value. A row that
                        // is not a dictionary row, or that lacks "status", throws here
                        // and is reported by the general catch.
                        return model["status"].ToString() == ((int)YBMuluMappingStatus.待申请对照).ToString();
                    });//再加一次查询,可能在查询结束之前用户修改了对照信息,再次提交时 防止重复

                    if (list.Count == 0)
                    {
                        this.ShowMessage("请选择需要提交的数据(待对照)", IconType.Warning);
                        return;
                    }

                    // Rows are grouped by their own "hospitalcode". If the pending rows carry
                    // codes 1001 and 1002, there are two groups, so nothing is posted and the user
                    // is alerted.
                    var groupList = list.GroupBy(item =>
                    {
                        var model = item as IDictionary<string, object>;
                        return model["hospitalcode"].ToString();
                    });
                    if (groupList.Count() > 1)
                    {
                        WdWinUtils.Alert("医院编码不唯一,请检查", "提示");
                        return;
                    }
                    // list is non-empty at this point and has exactly one group, so FirstOrDefault
                    // cannot be null here.
                    string HospitalCode = groupList.FirstOrDefault().Key;

                    var postDataList = new List<Dictionary<string, object>>();
                    // The server identifies rows only by record_id, so that is the only field sent
                    // for an apply.
                    list.ForEach(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        postDataList.Add(new Dictionary<string, object>
                        {
                            {"record_id",model["record_id"]}
                        });
                    });

                    Loading?.Show("上传数据中...");
                    // postResult is the server's processed count; the alert shows it next to the
                    // number sent so that a partial success is visible.
                    var postResult = await YbHisItemApi.UpdateStatus("clientapply", HospitalCode, postDataList);

                    WdWinUtils.Alert($"上传数据{postDataList.Count}个,成功处理数量{postResult}", "提示");
                    // Search is async void and is not awaited, so this method's finally hides the
                    // overlay while the refresh may still be running.
                    Search(PageIndex);
                }
            }
            catch (YBException ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"上传处理药品目录时发生异常:{ex.Message}", IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Same selection as UpdateMapping (rows waiting to apply). The rows are first removed
        /// through YBService, and only then is the server status updated with "clientdel".
        /// </summary>
        async void DeleteApplyMuLuMapping(object obj)
        {
            if (MuLuMappingList == null || MuLuMappingList.Count == 0)
            {
                this.ShowMessage("没有需要处理的数据", IconType.Warning);
                return;
            }

            try
            {
                if (object.Equals("ApplyMapping", obj))
                {
                    // Same status test as in UpdateMapping; a row lacking "status" throws and is
                    // reported by the general catch.
                    var list = MuLuMappingList.FindAll(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        return model["status"].ToString() == ((int)YBMuluMappingStatus.待申请对照).ToString();
                    });//再加一次查询,可能在查询结束之前用户修改了对照信息,再次提交时 防止重复

                    if (list.Count == 0)
                    {
                        this.ShowMessage("请选择需要删除的数据(待对照)", IconType.Warning);
                        return;
                    }

                    var groupList = list.GroupBy(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        return model["hospitalcode"].ToString();
                    });
                    if (groupList.Count() > 1)
                    {
                        WdWinUtils.Alert("医院编码不唯一,请检查", "提示");
                        return;
                    }
                    string hospitalCode = groupList.FirstOrDefault().Key;

                    // Each row becomes a YBXiangMuMapping. Parsing yb_class and yb_type to int and
                    // back normalises them, for example "02" becomes "2". A non-numeric value
                    // throws FormatException, which the general catch reports.
                    List<YBXiangMuMapping> mappingList = new List<YBXiangMuMapping>();
                    list.ForEach(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        mappingList.Add(
                            new YBXiangMuMapping()
                            {
                                HospCode = model["hospitalcode"].ToString(),
                                Code = model["his_code"].ToString(),
                                Name = model["his_name"].ToString(),
                                YBClass = int.Parse(model["yb_class"].ToString()).ToString(),
                                YBType = int.Parse(model["yb_type"].ToString()).ToString(),
                                YBCode = model["yb_code"].ToString()
                            }
                        );
                    });

                    // The hospital code must parse as an int; the service is created for that
                    // hospital with initPlug set.
                    YBService service = YBService.New(int.Parse(hospitalCode), initPlug: true);
                    Loading?.Show("删除对照数据中...");
                    // The service's returned items, not the selected rows, become the upload
                    // payload, so the count sent can differ from the number selected.
                    var deleteList = service.DeleteApplyMuLuMapping(mappingList);

                    List<Dictionary<string, object>> postDataList = new List<Dictionary<string, object>>();
                    deleteList.ForEach(
                        item =>
                        {
                            // DynamicUtil turns each returned item into a dictionary so that it
                            // can be posted like the record_id payloads.
                            var dict = DynamicUtil.DynamicToDictConverter(item);
                            postDataList.Add(dict);
                        }
                    );

                    Loading?.Show("上传数据中...");
                    var postResult = await YbHisItemApi.UpdateStatus("clientdel", hospitalCode, postDataList);

                    WdWinUtils.Alert($"上传数据{postDataList.Count}个,成功处理数量{postResult}", "提示");
                    Search(PageIndex);
                }

            }
            catch (YBException ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"删除对照时发生异常:{ex.Message}", IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Works on rows already mapped (已对照) instead of rows waiting to apply. It discards them
        /// through YBService.DeleteAuditMuLuMapping and reports the result with the "serverdel"
        /// action.
        /// </summary>
        async void DeleteAuditMuLuMapping(object obj)
        {
            if (MuLuMappingList == null || MuLuMappingList.Count == 0)
            {
                this.ShowMessage("没有需要处理的数据", IconType.Warning);
                return;
            }

            try
            {
                if (object.Equals("ApplyMapping", obj))
                {
                    var list = MuLuMappingList.FindAll(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        // Selects by the 已对照 enum value rather than the pending one, so pending
                        // rows on the same page are left alone.
                        return model["status"].ToString() == ((int)YBMuluMappingStatus.已对照).ToString();
                    });//再加一次查询,可能在查询结束之前用户修改了对照信息,再次提交时 防止重复

                    if (list.Count == 0)
                    {
                        this.ShowMessage("请选择需要废弃的数据(已对照)", IconType.Warning);
                        return;
                    }

                    var groupList = list.GroupBy(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        return model["hospitalcode"].ToString();
                    });
                    if (groupList.Count() > 1)
                    {
                        WdWinUtils.Alert("医院编码不唯一,请检查", "提示");
                        return;
                    }
                    string HospitalCode = groupList.FirstOrDefault().Key;

                    List<YBXiangMuMapping> mappingList = new List<YBXiangMuMapping>();
                    list.ForEach(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        mappingList.Add(
                            new YBXiangMuMapping()
                            {
                                HospCode = model["hospitalcode"].ToString(),
                                Code = model["his_code"].ToString(),
                                Name = model["his_name"].ToString(),
                                YBClass = int.Parse(model["yb_class"].ToString()).ToString(),
                                YBType = int.Parse(model["yb_type"].ToString()).ToString(),
                                YBCode = model["yb_code"].ToString()
                            }
                        );
                    });

                    // Here the overlay is shown before the service is created, so the service
                    // setup also runs under the "discarding" message.
                    Loading?.Show("废弃对照数据中...");
                    YBService service = YBService.New(int.Parse(HospitalCode), initPlug: true);
                    // As in the apply-delete path, only the items the service returns are
                    // uploaded.
                    var deleteList = service.DeleteAuditMuLuMapping(mappingList);

                    List<Dictionary<string, object>> postDataList = new List<Dictionary<string, object>>();
                    deleteList.ForEach(
                        view =>
                        {
                            var dict = DynamicUtil.DynamicToDictConverter(view);
                            postDataList.Add(dict);
                        }
                    );

                    Loading?.Show("上传数据中...");
                    // "serverdel" tells the server these were already-mapped rows, unlike the
                    // "clientdel" used for pending rows.
                    var postResult = await YbHisItemApi.UpdateStatus("serverdel", HospitalCode, postDataList);

                    WdWinUtils.Alert($"上传数据{postDataList.Count}个,成功处理数量{postResult}", "提示");
                    Search(PageIndex);
                }
            }
            catch (YBException ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"废弃对照时发生异常:{ex.Message}", IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Sends rows in statuses 3, 4 or 5 back to the apply state through the "move_to_apply"
        /// action; rows already at status 1 are not selected.
        /// </summary>
        async void MoveToApplyState(object obj)
        {
            if (MuLuMappingList == null || MuLuMappingList.Count == 0)
            {
                this.ShowMessage("没有需要处理的数据", IconType.Warning);
                return;
            }

            try
            {
                if (object.Equals("ApplyMapping", obj))
                {
                    // Statuses are compared as literal strings here, not through the enum; a row
                    // whose status is "1" or any other value is skipped.
                    var list = MuLuMappingList.FindAll(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        //1.待申请 3.已对照 4.完成对照 5.申请取消
                        return new[] { "3", "4", "5" }
                          .Contains(model["status"].ToString());
                    });//再加一次查询,可能在查询结束之前用户修改了对照信息,再次提交时 防止重复

                    if (list.Count == 0)
                    {
                        // Shown when no row on the page is in one of the three accepted statuses.
                        this.ShowMessage("数据非有效状态", IconType.Warning);
                        return;
                    }

                    var groupList = list.GroupBy(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        return model["hospitalcode"].ToString();
                    });

                    if (groupList.Count() > 1)
                    {
                        WdWinUtils.Alert("医院编码不唯一,请检查", "提示");
                        return;
                    }
                    string HospitalCode = groupList.FirstOrDefault().Key;

                    // As with an apply, only record_id is sent; the server resolves the rest.
                    var postDataList = new List<Dictionary<string, object>>();
                    list.ForEach(item =>
                    {
                        var model = item as IDictionary<string, object>;

                        postDataList.Add(new Dictionary<string, object>
                        {
                            {"record_id",model["record_id"]}
                        });
                    });

                    Loading?.Show("上传数据中...");
                    // postResult is compared with the count sent in the alert, and the page is
                    // then refreshed without awaiting.
                    var postResult = await YbHisItemApi.UpdateStatus("move_to_apply", HospitalCode, postDataList);

                    WdWinUtils.Alert($"上传数据{postDataList.Count}个,成功处理数量{postResult}", "提示");
                    Search(PageIndex);
                }
            }
            catch (YBException ex)
            {
                // Same exception split as the other actions: YBException as an alert, anything
                // else as an error message.
                WdWinUtils.Alert(ex.Message, "提示");
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"退回对照时发生异常:{ex.Message}", IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
