/*
 * Three batch upload handlers send selected catalog mapping rows to the medical-insurance item API
 * as "general" mappings, one per category scope. Each handler takes the rows of MuLuMappingList
 * that are YBHisCommCAD and match its category filter. It requires all of them to share one
 * GyyyjdjBM, turns each row into a field dictionary and uploads the whole list in one awaited
 * YbHisItemApi.UpdateStatus call. It then reports the success count and reloads the current page
 * through LoadData(PageIndex). The handlers share the Loading overlay, which the finally block
 * hides on every path inside the try, including early returns taken before it was shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using RenneZa.His.Models;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Extension;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Api;
using RenneZa.Api;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM
    {
        /// <summary>
        /// 批量通用映射（西药，中成药，中草药，诊疗项目）
        /// </summary>
        public async void TongYongYingShe(object obj)
        {
            // This check sits outside the try, so an empty list returns without reaching the
            // finally block and Loading.Hide.
            if (MuLuMappingList == null || MuLuMappingList.Count == 0)
            {
                this.ShowMessage("目前没有可操作数据!", IconType.Info);
                return;
            }
            try
            {
                // The command parameter selects the mode: "2" asks for confirmation first, "1"
                // requires a non-empty selection, and any other value does nothing.
                if (!object.Equals("1", obj) && !object.Equals("2", obj)) return;

                // Only rows that cast to YBHisCommCAD and whose BdlbBM passes
                // BdlbHelper.IsTongYong are kept. The later casts in this method rely on that
                // filter to be non-null.
                var items = MuLuMappingList.FindAll(o => (o as YBHisCommCAD) != null && BdlbHelper.IsTongYong((o as YBHisCommCAD).BdlbBM));

                // In mode "2" an empty selection is not reported here. It falls through to the
                // grouping, where FirstOrDefault yields null and the empty-code check below
                // returns silently.
                if (object.Equals("2", obj))
                {
                    if (WdWinUtils.AskYesNo("确定要执行通用映射吗？", "询问") != MessageBoxResult.Yes) return;
                }
                else
                {
                    // Mode "1" applies the same filter as above, then stops with a message when
                    // nothing matches.
                    items = MuLuMappingList.FindAll(o => (o as YBHisCommCAD) != null && BdlbHelper.IsTongYong((o as YBHisCommCAD).BdlbBM));

                    if (items.Count == 0)
                    {
                        this.ShowMessage("目前没有可操作的数据!", IconType.Info);
                        return;
                    }
                }

                // A single upload carries one hospital-level code. For example, rows coded A, A
                // and B form two groups, so the count check rejects them before anything is sent.
                var query = items.GroupBy(o => (o as YBHisCommCAD).GyyyjdjBM);

                if (query.Count() > 1)
                {
                    WdWinUtils.Alert("操作失败：待通用的数据不可跨医院等级！", "提示");
                    return;
                }

                // The null-conditional covers the empty case, where there is no group and so no
                // Key.
                var yyjdjBM = query.FirstOrDefault()?.Key;

                // Empty input or a group whose code is null or empty ends the method without
                // uploading.
                if (string.IsNullOrEmpty(yyjdjBM)) return;

                // Each row becomes one request dictionary. In this variant the index id comes from
                // HisInfo.GetXyItem(), yy_id from HisInfo, and the hospital and manufacturer names
                // are included. The category is always sent as BdlbHelper.XYTongYong, whatever the
                // row's own BdlbBM.
                var postDataList = items.Select(o => o as YBHisCommCAD).Select(o => new Dictionary<string, object>()
                {
                    ["his_id"] = o.YiBaoXianMu.Id,
                    ["bdlbBM"] = BdlbHelper.XYTongYong,
                    ["INSU_INDEXINFO"] = o.HisInfo.GetXyItem().Id,
                    ["yy_id"] = o.HisInfo.YyId.ToString(),
                    ["yy_bm"] = o.HisInfo.YyBm,
                    ["yy_mc"] = o.HisInfo.YyMc,
                    ["yy_level_bm"] = o.HisInfo.YyLevelBm,
                    ["yp_cd"] = o.MedisWLS.YypcCD,
                    ["yp_gg"] = o.MedisWLS.YpGgBH,
                    ["yp_sccjbm"] = o.HisInfo.YpSccjBm,
                    ["yp_sccjmc"] = o.HisInfo.YpSccjMc,
                    ["mzzd_jls"] = o.HisCode,
                    ["zxks_bm"] = o.HisInfo.ZxketBm,
                    ["zxks_mc"] = o.HisInfo.ZxketMc,
                    ["mzxh"] = o.Mzxh,
                    ["zfbl"] = o.HisInfo.Zfbl,
                    ["js_bm"] = o.HisInfo.JsBm,
                    ["js_mc"] = o.HisInfo.JsMc,
                    ["ISZYYP"] = "1"
                }).ToList();

                Loading?.Show("正在上传通用映射...");

                // UpdateStatus receives the category, the shared level code and every dictionary
                // at once. Its result is shown as the success count next to the total sent.
                var success = await YbHisItemApi.UpdateStatus(BdlbHelper.XYTongYong, yyjdjBM, postDataList);

                WdWinUtils.Alert($"操作完成，总共上传通用映射数据：{postDataList.Count}条；成功上传：{success}条！", "提示");

                // Reloading the current page refreshes the rows so the uploaded mappings show
                // their new state.
                LoadData(PageIndex);
            }
            catch (Exceptions.YBException ex)
            {
                // A YBException's message is shown as-is in an alert. Any other exception is shown
                // with a "功能异常:" prefix as an error.
                WdWinUtils.Alert(ex.Message, "提示");
            }
            catch (Exception e)
            {
                ShowErrorMsg("功能异常:" + e.Message, IconType.Error);
            }
            finally
            {
                // Hide runs even when the method returned before Show was called.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 批量区级通用映射（西药，中成药）
        /// </summary>
        public async void TongYongYingSheQuJi(object obj)
        {
            // As in the first handler, this early return bypasses the try and its finally.
            if (MuLuMappingList == null || MuLuMappingList.Count == 0)
            {
                this.ShowMessage("目前没有可操作数据!", IconType.Info);
                return;
            }
            try
            {
                // Only parameter "1" is accepted, and no confirmation is asked.
                if (!object.Equals("1", obj)) return;

                // SfTy is read through dynamic, so it is bound at run time. If a row's type has no
                // SfTy member, the binder throws and the general catch shows the error. The filter
                // keeps rows whose SfTy is false and whose BdlbBM passes IsXyZcy.
                var items = MuLuMappingList.FindAll(o => (o as YBHisCommCAD) != null
                    && ((dynamic)o).SfTy == false
                    && (BdlbHelper.IsXyZcy((o as YBHisCommCAD).BdlbBM)));

                if (items.Count == 0)
                {
                    this.ShowMessage("目前没有可操作的数据!", IconType.Info);
                    return;
                }

                var query = items.GroupBy(o => (o as YBHisCommCAD).GyyyjdjBM);

                if (query.Count() > 1)
                {
                    WdWinUtils.Alert("操作失败：待通用的数据不可跨医院等级！", "提示");
                    return;
                }

                // FirstOrDefault().Key is dereferenced without a null check. The earlier Count ==
                // 0 return guarantees at least one group, but its Key may itself be null and is
                // passed on unchanged.
                var yyjdjBM = query.FirstOrDefault().Key;

                // Compared with the first handler, the index id comes from MedisWLS.Id and yy_id
                // from the row's own YyId. A fixed diqu value is added, while the hospital and
                // manufacturer names are omitted.
                var postDataList = items.Select(o => o as YBHisCommCAD).Select(o => new Dictionary<string, object>()
                {
                    ["his_id"] = o.YiBaoXianMu.Id,
                    ["bdlbBM"] = BdlbHelper.XYTongYongQJ,
                    ["INSU_INDEXINFO"] = o.MedisWLS.Id,
                    ["yy_id"] = o.YyId.ToString(),
                    ["yy_bm"] = o.HisInfo.YyBm,
                    ["yp_cd"] = o.MedisWLS.YypcCD,
                    ["yp_gg"] = o.MedisWLS.YpGgBH,
                    ["yp_sccjbm"] = o.HisInfo.YpSccjBm,
                    ["zxks_bm"] = o.HisInfo.ZxketBm,
                    ["zxks_mc"] = o.HisInfo.ZxketMc,
                    ["diqu"] = "430100",
                    ["mzxh"] = o.Mzxh,
                    ["zfbl"] = o.HisInfo.Zfbl,
                    ["js_bm"] = o.HisInfo.JsBm,
                    ["js_mc"] = o.HisInfo.JsMc,
                    ["yy_level_bm"] = o.HisInfo.YyLevelBm,
                    ["ISZYYP"] = "1"
                }).ToList();

                Loading?.Show("正在上传通用映射...");

                // The category code BdlbHelper.XYTongYongQJ is sent both as the call argument and
                // in every dictionary.
                var success = await YbHisItemApi.UpdateStatus(BdlbHelper.XYTongYongQJ, yyjdjBM, postDataList);

                WdWinUtils.Alert($"操作完成，总共上传通用映射数据：{postDataList.Count}条；成功上传：{success}条！", "提示");

                LoadData(PageIndex);
            }
            catch (Exceptions.YBException ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            catch (Exception e)
            {
                ShowErrorMsg("功能异常:" + e.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 批量区级通用映射（中草药）
        /// </summary>
        public async void TongYongYingSheQuJiCaoYao(object obj)
        {
            if (MuLuMappingList == null || MuLuMappingList.Count == 0)
            {
                this.ShowMessage("目前没有可操作数据!", IconType.Info);
                return;
            }
            try
            {
                if (!object.Equals("1", obj)) return;

                // This filter is the same as in the previous handler except that it tests
                // BdlbHelper.IsCaoYao.
                var items = MuLuMappingList.FindAll(o => (o as YBHisCommCAD) != null
                    && ((dynamic)o).SfTy == false
                    && (BdlbHelper.IsCaoYao((o as YBHisCommCAD).BdlbBM)));

                if (items.Count == 0)
                {
                    this.ShowMessage("目前没有可操作的数据!", IconType.Info);
                    return;
                }

                var query = items.GroupBy(o => (o as YBHisCommCAD).GyyyjdjBM);

                if (query.Count() > 1)
                {
                    WdWinUtils.Alert("操作失败：待通用的数据不可跨医院等级！", "提示");
                    return;
                }

                // A group exists because of the empty check above, so this dereference cannot hit
                // a null group.
                var yyjdjBM = query.FirstOrDefault().Key;

                // The field set matches the previous handler, except that yp_cd is sent as an
                // empty string instead of MedisWLS.YypcCD and the category is ZCYTongYongQJ.
                var postDataList = items.Select(o => o as YBHisCommCAD).Select(o => new Dictionary<string, object>()
                {
                    ["his_id"] = o.YiBaoXianMu.Id,
                    ["bdlbBM"] = BdlbHelper.ZCYTongYongQJ,
                    ["INSU_INDEXINFO"] = o.MedisWLS.Id,
                    ["yy_id"] = o.YyId.ToString(),
                    ["yy_bm"] = o.HisInfo.YyBm,
                    ["yp_cd"] = "",
                    ["yp_gg"] = o.MedisWLS.YpGgBH,
                    ["yp_sccjbm"] = o.HisInfo.YpSccjBm,
                    ["zxks_bm"] = o.HisInfo.ZxketBm,
                    ["zxks_mc"] = o.HisInfo.ZxketMc,
                    ["diqu"] = "430100",
                    ["mzxh"] = o.Mzxh,
                    ["zfbl"] = o.HisInfo.Zfbl,
                    ["js_bm"] = o.HisInfo.JsBm,
                    ["js_mc"] = o.HisInfo.JsMc,
                    ["yy_level_bm"] = o.HisInfo.YyLevelBm,
                    ["ISZYYP"] = "1"
                }).ToList();

                Loading?.Show("正在上传通用映射...");

                // The result is reported and the page reloaded in the same way as in the other two
                // handlers.
                var success = await YbHisItemApi.UpdateStatus(BdlbHelper.ZCYTongYongQJ, yyjdjBM, postDataList);

                WdWinUtils.Alert($"操作完成，总共上传通用映射数据：{postDataList.Count}条；成功上传：{success}条！", "提示");

                LoadData(PageIndex);
            }
            catch (Exceptions.YBException ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            catch (Exception e)
            {
                ShowErrorMsg("功能异常:" + e.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
