/*
 * Checks the inpatient order rows being edited before they are accepted, and throws at the first
 * problem it finds. It walks YiZhuEditDatas from the last row to the first. Most checks set
 * YiZhuEditRow to the row at fault before throwing, so the caller can point at it. A few throw a
 * plain Exception without doing that. A blank row at the end of the list is removed rather than
 * rejected, rows with type code "YH" skip every check after the item-name test, and a changed
 * price can open a confirm dialog.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Returning normally means every remaining row passed, and any exception means the edit is
        /// rejected. The method can also shorten YiZhuEditDatas by removing blank trailing rows, so
        /// callers should read the list again afterwards.
        /// </summary>
        internal void CheckEmptyData()
        {

            // A YiZhuType of zero means no order type is chosen, so the check stops before looking
            // at any row.
            if (YiZhuType == 0)
            {
                throw new ZhuYuanException("编辑医嘱类型为空！");
            }
            var datas = YiZhuEditDatas;

            // Going backwards lets RemoveAt(i) drop the current last row without shifting rows not
            // yet visited. It also means the bad row reported is the lowest one in the list: if
            // rows 0 and 2 both fail, row 2 is reported.
            for (int i = datas.Count - 1; i >= 0; i--)
            {
                PatientYiZhuRec yiZhuRow = datas[i];

                if (string.IsNullOrWhiteSpace(yiZhuRow.YzTypeCode))
                {
                    YiZhuEditRow = yiZhuRow;
                    throw new ZhuYuanException("数据验证失败：医嘱类别为空！", "请输入医嘱类别！");
                }
                // A row whose own YzNo equals its FyzNo is rejected as being its own attached
                // item.
                if ((yiZhuRow.YzNo == yiZhuRow.FyzNo))
                {
                    YiZhuEditRow = yiZhuRow;
                    throw new ZhuYuanException("数据验证失败：医嘱类别为空！", "医嘱本身不能是本身的附加项目");
                }
                if (string.IsNullOrWhiteSpace(yiZhuRow.YzThing))//删除医嘱编辑行
                {
                    // Only the current last row is dropped silently. After a removal, i - 1
                    // becomes the new Count - 1, so a run of blank rows at the end is cleared. For
                    // example, with Count = 3 and rows 1 and 2 blank, i = 2 is removed and Count
                    // becomes 2, then i = 1 is also removed. A blank row anywhere else is an
                    // error.
                    if (i == datas.Count - 1)
                    {
                        datas.RemoveAt(i);
                    }
                    else
                    {
                        YiZhuEditRow = yiZhuRow;
                        throw new ZhuYuanException("数据验证失败：输入的医嘱项目为空，如不需要该行，请【删除】！", "请修改医嘱项目！");
                    }
                }
                else if (!"YH".Equals(yiZhuRow.YzTypeCode))
                {
                    // Rows that are not IsZt need at least one fare entry, and a null list counts
                    // as empty. YiZhuEditRow is set before the count test, so it is left pointing
                    // at this row even when the row passes.
                    if (!yiZhuRow.IsZt)
                    {
                        YiZhuEditRow = yiZhuRow;
                        if ((yiZhuRow.YzFareDatas?.Count ?? 0) == 0)
                        {
                            throw new Exception("数据验证失败："+ yiZhuRow.ItemNames + "费用为空，选择的项目被禁用或不存在");
                        }
                    }

                    // TimeSpan.Days truncates toward zero, so a SendDate 2.5 days ahead gives 2.
                    // Past dates give zero or negative values, which never exceed the limit below.
                    int days = (yiZhuRow.SendDate - DateTime.Now).Days;
                    if (yiZhuRow.SendDate < PatientInfo.EnterTime)
                    {
                        YiZhuEditRow = yiZhuRow;
                        throw new ZhuYuanException("数据验证失败：医嘱执行时间不能小于入院时间！", "数据验证失败：" + yiZhuRow.ItemNames + "执行时间小于入院登记时间" + PatientInfo.EnterTime.ToString(DateTimeUtil.DateFormatLong) + "！");
                    }
                    // RuKeDate is read with .Value, so it must have a value once a row gets this
                    // far, otherwise reading it throws.
                    if (yiZhuRow.SendDate < PatientInfo.RuKeDate.Value)
                    {
                        YiZhuEditRow = yiZhuRow;
                        throw new ZhuYuanException("数据验证失败：医嘱执行时间不能小于入科时间！", "数据验证失败：" + yiZhuRow.ItemNames + "执行时间小于入科时间" + PatientInfo.RuKeDate.Value.ToString(DateTimeUtil.DateFormatLong) + "！");
                    }
                    // The order may start at most SysConstant.ZyYzOpenDateLimit whole days after
                    // now, counted as above.
                    if (days > SysConstant.ZyYzOpenDateLimit)
                    {
                        YiZhuEditRow = yiZhuRow;
                        throw new ZhuYuanException("数据验证失败：医嘱执行时间不能大于入院时间！", string.Format(@"{0}执行时间大于今天为{1:d}天", yiZhuRow.ItemNames, days));
                    }
                    if (yiZhuRow.IsOnceCountEdit)
                    {
                        if (!yiZhuRow.SingleNum.HasValue)
                        {
                            YiZhuEditRow = yiZhuRow;
                            throw new ZhuYuanException("数据验证失败：医嘱单次用量为空！", "数据验证失败：" + yiZhuRow.ItemNames + "单次用量为空");
                        }
                        if (string.IsNullOrWhiteSpace(yiZhuRow.MeasureUnit))
                        {
                            YiZhuEditRow = yiZhuRow;
                            throw new ZhuYuanException("数据验证失败：医嘱计价包装单位为空！", "数据验证失败：" + yiZhuRow.ItemNames + "的计价包装单位为空！");
                        }
                    }
                    if (yiZhuRow.IsTotailCountEdit)
                    {
                        if (!yiZhuRow.TotalNum.HasValue)
                        {
                            YiZhuEditRow = yiZhuRow;
                            throw new ZhuYuanException("数据验证失败：医嘱开立数量为空！", "数据验证失败：" + yiZhuRow.ItemNames + "医嘱开立数量为空");
                        }
                        if (string.IsNullOrWhiteSpace(yiZhuRow.TotalUnit))
                        {
                            YiZhuEditRow = yiZhuRow;
                            throw new ZhuYuanException("数据验证失败：医嘱计价包装单位为空！", "数据验证失败：" + yiZhuRow.ItemNames + "的计价包装单位为空！");
                        }
                    }
                    // MeasureUnit was already checked non-blank in the IsOnceCountEdit block, so
                    // calling Equals on it here cannot fail on null.
                    if (yiZhuRow.IsOnceCountEdit && IsOnceOrTotalFocus && yiZhuRow.MeasureUnit.Equals(yiZhuRow.TotalUnit))
                    {
                        // Nullable Equals treats two missing values as equal. When the single-dose
                        // unit and the total unit match, the two amounts must be the same number.
                        if (!yiZhuRow.TotalNum.Equals(yiZhuRow.SingleNum))
                        {
                            throw new ZhuYuanException("数据验证失败：医嘱单次用量和开立数量不匹配！", "数据验证失败：" + yiZhuRow.ItemNames + "医嘱单次用量和开立数量不匹配");
                        }
                    }
                    if (yiZhuRow.IsTuJinEdit && string.IsNullOrWhiteSpace(yiZhuRow.DrugWayCode))
                    {
                        YiZhuEditRow = yiZhuRow;
                        throw new ZhuYuanException("数据验证失败：给药途径为空！", "数据验证失败：" + yiZhuRow.ItemNames + "给药途径为空");
                    }
                    if (!yiZhuRow.IsZt && yiZhuRow.IsPinLvEdit && string.IsNullOrWhiteSpace(yiZhuRow.FrequenceCode))
                    {
                        YiZhuEditRow = yiZhuRow;
                        throw new ZhuYuanException("数据验证失败：频率为空！", "数据验证失败：" + yiZhuRow.ItemNames + "频率为空");
                    }
                    if (yiZhuRow.IsExecuteDeptEdit && yiZhuRow.ReceiveDeptId == 0)
                    {
                        YiZhuEditRow = yiZhuRow;
                        throw new ZhuYuanException("数据验证失败：医嘱执行科室为空！", "数据验证失败：" + yiZhuRow.ItemNames + "医嘱执行科室为空");
                    }

                    if (yiZhuRow.IsPartEdit && string.IsNullOrWhiteSpace(yiZhuRow.CheckBody) && yiZhuRow.YjType == 2 && IsCheckYjPart)
                    {
                        YiZhuEditRow = yiZhuRow;
                        throw new ZhuYuanException("数据验证失败：检验标本为空，请选择！", "数据验证失败：" + yiZhuRow.ItemNames + "检验标本为空");
                    }
                    //输液泵控制必须填写输液速度
                    if ("1".Equals(yiZhuRow.DrugWayCode) && yiZhuRow.FyzNo == 0 && string.IsNullOrWhiteSpace(yiZhuRow.DoctorZt) && IsCtrlTransfusionSpeed)
                    {
                        YiZhuEditRow = yiZhuRow;
                        throw new ZhuYuanException("数据验证失败：输液泵控制药品未填写医嘱备用字段（输液速度），医嘱无法下达", "数据验证失败：" + yiZhuRow.ItemNames + "未填写输液速度");
                    }
                    // Each fare entry needs a name, a nonzero cost category and a nonzero
                    // quantity. These throws do not set YiZhuEditRow.
                    foreach (var row in yiZhuRow.YzFareDatas)
                    {
                        if (string.IsNullOrWhiteSpace(row.ItemName))
                        {
                            throw new Exception("数据验证失败：费用名称为空！");
                        }
                        if (row.CostCategoryId == 0)
                        {
                            throw new Exception("数据验证失败：费用分类为空！");
                        }
                        if (row.Quantity == 0)
                        {
                            throw new Exception("数据验证失败：数量为零！");
                        }

                        // A non-blank message from CheckPriceChanged is shown for confirmation.
                        // Declining throws an Exception with no message, which ends validation.
                        string priceTip = CheckPriceChanged(yiZhuRow, row);
                        if (!string.IsNullOrWhiteSpace(priceTip) && !WdWinUtils.WinConfirm(priceTip + "，是否继续？", "提示"))
                        {
                            throw new Exception();
                        }

                        // This multiple-of-dose check applies only when the order type is not 1
                        // and the row is not IsZt.
                        if (YiZhuType != 1 && !yiZhuRow.IsZt)
                        {
                            // The matching item is found in YaoPinDatas through dynamic access, by
                            // cost category and item id. If no item matches, the check is skipped.
                            dynamic fareItem = YaoPinDatas.FirstOrDefault(p => (int?)((dynamic)p).CostCategoryId == row.CostCategoryId && ((dynamic)p).Id == row.ItemId);
                            if (fareItem != null && (int)fareItem.IsZhuanShuYao == 0)
                            {
                                int num = (int)fareItem.ChaFangNum;
                                // The quantity is truncated to int before the modulo. With
                                // ChaFangNum 10, a quantity of 25 leaves 5 and fails, while 30
                                // passes.
                                if ((int)row.Quantity % num != 0)
                                {
                                    throw new ZhuYuanException("数据验证失败：专属药品数量必须为专属药剂量的倍数！", "数据验证失败：" + yiZhuRow.ItemNames + "中的" + row.ItemName + "必须为专属药剂量的倍数");
                                }
                            }

                        }
                    }

                    // Stock is required only for the codes YF, YZ, YP and GK. For YP every fare
                    // item needs its own stock entry, and for the other codes the row's ProjectId
                    // must be in stock.
                    if ("YF".Equals(yiZhuRow.YzTypeCode) || "YZ".Equals(yiZhuRow.YzTypeCode) || "YP".Equals(yiZhuRow.YzTypeCode) || "GK".Equals(yiZhuRow.YzTypeCode))
                    {
                        if ("YP".Equals(yiZhuRow.YzTypeCode))
                        {
                            foreach (var fareItem in yiZhuRow.YzFareDatas)
                            {
                                // Stock rows are matched on their "key_id" entry against the fare
                                // item's ItemId.
                                var rows = KuCunDatas.FirstOrDefault(p => (int?)((IDictionary<string, object>)p)["key_id"] == fareItem.ItemId);
                                if (rows == null)//库存没有
                                {
                                    // The row number in the message is i + 1, the row's one-based
                                    // position in the current list, so i = 0 is reported as row 1.
                                    throw new Exception(string.Format(@"中草药项目第{0}行{1}没有库存！", i + 1, fareItem.ItemName));
                                }
                            }
                        }
                        else
                        {
                            // For codes other than YP, one stock entry whose key_id equals
                            // ProjectId is enough for the whole row.
                            var rows2 = KuCunDatas.FirstOrDefault(p => ((dynamic)p).key_id == yiZhuRow.ProjectId);
                            if (rows2 == null)//库存没有
                            {
                                throw new Exception(string.Format(@"项目第{0}行{1}没有库存！", i + 1, yiZhuRow.YzThing));
                            }
                        }
                    }
                }
            }
        }
    }
}
