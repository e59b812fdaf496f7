/*
 * Imports a list of order template rows into the editable order list, checking each row against
 * the open-item list before adding it. Parent rows are handled first: each one that passes its
 * type checks is added, then its child rows are checked and added with their parent link set to
 * the new parent's order number. Once all rows are in, the list is processed again, and each row
 * appended beyond the earlier count has its change handlers rerun. IsBatchNotShowGiveAlert stays
 * true for the whole import and is cleared on the early return, the normal end and the
 * caught-exception path.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using System.Windows;
using RenneZa.His.Models.View;
using RenneZa.His.Common;
using RenneZa.Service.Client;
using RenneZa.His.Common.Util;
using RenneZa.Controls;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Interface;
using RenneZa.Lis.Agreement;
using System.Windows.Controls.Primitives;
using RenneZa.His.YiBao;
using RenneZa.His.Models;
using System.Windows.Threading;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱编辑
    /// </summary>
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 医嘱导入合并模板
        /// </summary>
        private void ImportTemplateDatas(List<PatientYiZhuRec> yiZhuDatas, DateTime kdDate)
        {
            // Set before the try so the flag covers everything the import triggers.
            IsBatchNotShowGiveAlert = true;
            try
            {
                {
                    if (yiZhuDatas == null || yiZhuDatas.Count == 0)
                    {
                        this.Messager?.Info("未获取到医嘱模板!!!");
                        IsBatchNotShowGiveAlert = false;
                        return;
                    }
                    // Loading is shown only after the empty check, so the early return has no
                    // loader to hide.
                    this.Loading?.Show();
                    // currentCount marks where newly imported rows begin. It stays 0 when a new
                    // collection has to be created.
                    var currentCount = 0;
                    var oldYiZhuDatas = YiZhuEditDatas;
                    if (oldYiZhuDatas == null)
                    {
                        oldYiZhuDatas = YiZhuEditDatas = new ObservableCollection<PatientYiZhuRec>();
                    }
                    else
                    {
                        currentCount = oldYiZhuDatas.Count;
                    }
                    foreach (var yiZhuRow in RenneZa.His.Common.Util.ZhuYuanUtils.YzParentDatas(yiZhuDatas))
                    {
                        var yiZhuType = yiZhuRow.YzTypeCode;
                        // Looks up the row's item code in the open-item list, where null means the
                        // code has no entry. If an entry is found but its type code differs from
                        // the template's, the row is reported and skipped, and its children are
                        // skipped with it.
                        dynamic checkOpen = OpenYiZhuDatas.FirstOrDefault(item => item.Value("ItemCode") == yiZhuRow.ItemCode);
                        if (checkOpen != null && !yiZhuType.Equals(checkOpen.YzTypeCode))
                        {
                            this.Messager?.Error("未获取到医嘱类型" + yiZhuRow.ItemNames + "，请排查修正!!!");
                        }
                        else
                        {
                            // For these five types, a row with an item code must have an open
                            // entry. If the code is absent from the open list, an alert is shown
                            // and the whole group is skipped.
                            if (YiZhuTypes.ChangYong.Equals(yiZhuType) || YiZhuTypes.ZhiLiao.Equals(yiZhuType)
                                || YiZhuTypes.ShiXian.Equals(yiZhuType) || YiZhuTypes.ShuYe.Equals(yiZhuType)
                                || YiZhuTypes.MoRen.Equals(yiZhuType))
                            {
                                if (!string.IsNullOrEmpty(yiZhuRow.ItemCode))
                                {
                                    {
                                        if (checkOpen == null)
                                        {
                                            WdWinUtils.Alert(yiZhuRow.ItemNames + "：设置状态为不可开，请修改医嘱模板信息", "提示");
                                            continue;
                                        }
                                    }
                                    if (!YiZhuTypes.ShuYe.Equals(yiZhuType))
                                    {
                                        // The factor is taken from the open entry rather than the
                                        // template and rounded to one decimal, so 1.26 becomes
                                        // 1.3. ShuYe rows keep their own factor.
                                        yiZhuRow.ZyFactor = Math.Round(Convert.ToDouble(checkOpen.ZyFactor), 1);
                                    }
                                }
                            }
                            else
                            {
                                // For other types, a missing open entry blocks only rows that are
                                // not IsZt and have an item code. A row with an empty code passes
                                // on.
                                if (!yiZhuRow.IsZt && checkOpen == null)
                                {
                                    if (!string.IsNullOrEmpty(yiZhuRow.ItemCode))
                                    {
                                        WdWinUtils.Alert(yiZhuRow.ItemNames + "：医保状态为不可开，请修改医嘱模板信息", "提示");
                                        continue;
                                    }
                                }
                                else if (YiZhuTypes.FuJia.Equals(yiZhuType) && checkOpen != null)
                                {
                                    // FuJia rows need an ItemKs value from the open entry, which
                                    // is copied into CheckEq. If that value is empty, the row is
                                    // skipped.
                                    var ksValue = Convert.ToString(checkOpen.ItemKs);
                                    if (string.IsNullOrEmpty(ksValue))
                                    {
                                        WdWinUtils.Alert(yiZhuRow.ItemNames + "：未获取到皮试数值，请修改医嘱模板信息", "提示");
                                        continue;
                                    }
                                    yiZhuRow.CheckEq = ksValue;
                                }
                            }
                            // Children are matched on the template's YzNo, but below they are
                            // linked to the YzNo of the row returned by YiZhuTemplateAdd.
                            var yzRows = RenneZa.His.Common.Util.ZhuYuanUtils.YiZhuSubDatas(yiZhuDatas, yiZhuRow.YzNo);
                            yiZhuRow.IsFirstAll = IsFirstAllDay;
                            var newParentRow = YiZhuTemplateAdd(yiZhuRow, kdDate);
                            long parentNo = newParentRow.YzNo;
                            // When the open entry's ItemYesNo is "Y", the group's detail items are
                            // bound, and each resulting fare item is matched to its insurance item
                            // by code.
                            if (checkOpen != null && "Y".Equals(checkOpen.ItemYesNo))
                            {
                                GroupBindClDetail(newParentRow, checkOpen.ItemCode);
                                foreach (var tempItem in newParentRow.YzFareDatas)
                                {
                                    HisUtils.GetYbMatchItemByCode(tempItem.ItemCode, tempItem, false);
                                }
                            }
                            // A failing child is skipped on its own while its siblings continue.
                            // Its alert uses the parent's item names.
                            foreach (var subRow in yzRows)
                            {
                                var subYiZhuType = subRow.YzTypeCode;
                                dynamic checkSubOpen = OpenYiZhuDatas.FirstOrDefault(item => item.Value("ItemCode") == subRow.ItemCode);
                                if (YiZhuTypes.ChangYong.Equals(subYiZhuType) || YiZhuTypes.ZhiLiao.Equals(subYiZhuType)
                                   || YiZhuTypes.ShiXian.Equals(subYiZhuType) || YiZhuTypes.ShuYe.Equals(subYiZhuType)
                                   || YiZhuTypes.MoRen.Equals(subYiZhuType))
                                {
                                    if (!string.IsNullOrEmpty(subRow.ItemCode))
                                    {
                                        {
                                            if (checkSubOpen == null)
                                            {
                                                WdWinUtils.Alert(yiZhuRow.ItemNames + "：设置状态为不可开，请修改医嘱模板信息", "提示");
                                                continue;
                                            }
                                        }
                                        if (!YiZhuTypes.ShuYe.Equals(subYiZhuType))
                                        {
                                            subRow.ZyFactor = Math.Round(Convert.ToDouble(checkSubOpen.ZyFactor), 1);
                                        }
                                    }
                                }
                                else
                                {
                                    {
                                        if (checkSubOpen == null && !string.IsNullOrEmpty(subRow.ItemCode))
                                        {
                                            WdWinUtils.Alert(yiZhuRow.ItemNames + "：医保状态为不可开，请修改医嘱模板信息", "提示");
                                            continue;
                                        }
                                    }
                                }
                                // Setting FyzNo to parentNo and copying the parent's IsFirstAll
                                // ties the child to the newly added parent.
                                subRow.FyzNo = parentNo;
                                subRow.IsFirstAll = yiZhuRow.IsFirstAll;
                                YiZhuTemplateAdd(subRow, kdDate);
                            }
                        }
                    }
                    // Runs once, after every row has been added and before the per-row updates
                    // below.
                    YiZhuDatasProcess();
                    // Only rows at or beyond the earlier count are revisited, so with 3 rows
                    // before and 5 after, indexes 3 and 4 are processed. YiZhuEditRow is set first
                    // because the handlers are passed null rather than a row.
                    for (var i = currentCount; i < oldYiZhuDatas.Count; i++)
                    {
                        var editRow = oldYiZhuDatas[i];
                        YiZhuEditRow = editRow;
                        OnceCountChanged(null);
                        YzTuJinChanged(null);
                        // A skin-test row that has no temporary order yet gets one opened.
                        if (editRow.IsPs && !editRow.HaveTempYiZhu)
                        {
                            LongPiShiOpenTemp();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure is shown as a warning and not rethrown, so the lines after the catch
                // still hide the loader and clear the flag.
                this.Messager?.Warning(ex.Message);
            }
            this.Loading?.Hide();
            IsBatchNotShowGiveAlert = false;
        }
    }
}
