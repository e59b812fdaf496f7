/*
 * Runs the batch-supplement upload for the catalogue mapping list when the command parameter is
 * toolbarItemSupplement. Rows with SupplementDsr equal to 1 are filtered, checked for a single
 * YbTenantId and copied into new mappings. Those mappings are uploaded through YBService for that
 * tenant. The fields returned by the upload are then written back through
 * YbHisItemApi.UpdateStatus, and the current page is reloaded.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BribeFen.TDataDriver;
using RenneZa.Api.V2.His;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 收费类别映射：数据管理-》医保数据管理-》医保项目匹配
    /// </summary>
    public partial class YiBaoXiangMuMappingMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// 上传新租户数据
        /// </summary>
        /// <param name="obj"></param>
        public async void UploadYiBaoBatch(object obj)
        {
            // This check runs before the try block, so returning here never reaches the finally
            // block and never touches Loading.
            if (MuLuMappingList == null || MuLuMappingList.Count == 0)
            {
                this.ShowMessage("请先读取目录");
                return;
            }
            try
            {
                List<object> modelList;
                // Only the supplement command is handled; any other parameter falls through to the
                // finally block and only hides the loading indicator.
                if (Equals(toolbarItemSupplement, obj))
                {
                    modelList = MuLuMappingList.FindAll(x =>
                    {
                        return (x.Dto<YBXiangMuMapping>().SupplementDsr == 1);
                    });
                    if (modelList.Count == 0)
                    {
                        this.ShowMessage("当前页没有明细需要补录");
                        return ;
                    }
                    // Rows are grouped by tenant, so a single YbTenantId yields one group; rows
                    // from two tenants yield two groups and stop the upload.
                    var groupBy = modelList.GroupBy(x => x.Dto<YBXiangMuMapping>().YbTenantId);
                    if (groupBy.Count() > 1)
                    {
                        WdWinUtils.Alert("批次中的数据【医保租户ID】不一致，请相同【医保租户ID】批次上传", "确认");
                        return;
                    }
                    // The key is later passed to int.Parse, so a null or non-numeric tenant id
                    // throws there and ends in the general catch.
                    var tenatId = groupBy.FirstOrDefault().Key;

                    //1.上传
                    List<YBXiangMuMapping> list = new List<YBXiangMuMapping>();
                    // Only the fields assigned below are copied into each fresh mapping; every
                    // other property keeps its default value.
                    modelList.ForEach(x =>
                    {
                        YBXiangMuMapping mapping = new YBXiangMuMapping();
                        mapping.RuleInfo = x.Dto<YBXiangMuMapping>().RuleInfo;
                        mapping.PriceId = x.Dto<YBXiangMuMapping>().PriceId;
                        mapping.MapType = x.Dto<YBXiangMuMapping>().MapType;
                        mapping.ItemCode = x.Dto<YBXiangMuMapping>().ItemCode;
                        mapping.ItemName = x.Dto<YBXiangMuMapping>().ItemName;
                        mapping.ItemNameMark = x.Dto<YBXiangMuMapping>().ItemNameMark;
                        mapping.LX = x.Dto<YBXiangMuMapping>().LX;
                        mapping.ItemLevel = x.Dto<YBXiangMuMapping>().ItemLevel;
                        mapping.SformType = x.Dto<YBXiangMuMapping>().SformType;
                        mapping.SpecInfo = x.Dto<YBXiangMuMapping>().SpecInfo;
                        mapping.DosageC = x.Dto<YBXiangMuMapping>().DosageC;
                        mapping.Unit = x.Dto<YBXiangMuMapping>().Unit;
                        mapping.Price = x.Dto<YBXiangMuMapping>().Price;
                        mapping.TaxPrice = x.Dto<YBXiangMuMapping>().TaxPrice;
                        list.Add(mapping);
                    });
                    Loading?.Show("上传医保平台中");
                    // This call is not awaited, so the upload runs synchronously before the first
                    // await in this method.
                    var result = YBService.New(int.Parse(tenatId), true).UploadMuLuMapping(list);

                    //2.更新至本地
                    List<Dictionary<string, object>> postDataList = new List<Dictionary<string, object>>();
                    // The local update is built from the returned mappings rather than the
                    // uploaded list, keyed by PriceId under "id".
                    result.ForEach(x =>
                    {
                        postDataList.Add(new Dictionary<string, object>()
                        {
                            { "id", x.PriceId },
                            { "RuleInfo", x.RuleInfo },
                            { "MapType", x.MapType },
                            { "LX", x.LX },
                            { "ItemLevel", x.ItemLevel },
                            { "SformType", x.SformType },
                            { "DosageC", x.DosageC },
                        });
                    });
                    Loading?.Show("更新本地中");
                    // v is the number of rows the API reports as updated, which may differ from
                    // the uploaded count.
                    int v = await YbHisItemApi.UpdateStatus(Parame.ID, tenatId, postDataList);

                    WdWinUtils.Alert($"批量{list.Count}上传成功\n更新本地{v}条数据", "提示");
                    // Reloading the current page refreshes the rows with their updated values.
                    LoadData(PageIndex);
                }
            }
            catch (YBException e)
            {
                // Errors raised by the insurance service are shown as a plain alert; any other
                // exception goes to the error message below.
                WdWinUtils.Alert(e.Message, "提示");
            }
            catch (Exception e)
            {
                ShowErrorMsg("上传数据异常：" + e.Message);
            }
            finally
            {
                // Runs on success, on the early returns inside try and on both catches, so the
                // indicator from either loading phase is hidden.
                Loading?.Hide();
            }
        }
    }
}
