/*
 * Handles edits to a doctor's order row. A change of receiving department is copied to the row's
 * fee lines and to the sub-orders that QuerySubYiZhuInfo returns. A change of total or single dose
 * sets each fee line's Quantity through SetQuantity, which may call TotalBigInfo to round up to
 * whole large packages and then calls CalcSelectedMoney. NumberLostFocus and OpeningDoctZt share
 * the IsOnceOrTotalFocus flag: it is set when a quantity cell loses focus, and the next panel
 * opening is cancelled and clears it.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.Service.Client;
using System.Windows.Documents;
using RenneZa.His.Dip;
using RenneZa.His.Models;
using RenneZa.His.YiJi;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        void YzDeptChanged(object obj)
        {
            var yzRow = YiZhuEditRow;
            if (yzRow == null || yzRow.YzFareDatas == null) return;

            long yzNo = yzRow.YzNo;
            long receiveDeptId = yzRow.ReceiveDeptId;
            //存在房医嘱
            if (yzRow.FyzNo != 0)
            {
                // When FyzNo is non-zero, the order number and department come from the row in
                // YiZhuEditDatas whose YzNo equals FyzNo, so the whole group takes that row's
                // department.
                var firstYzRow = YiZhuEditDatas?.ToList().First(x => x.YzNo == yzRow.FyzNo);
                yzNo = firstYzRow.YzNo;
                receiveDeptId = firstYzRow.ReceiveDeptId;
            }

            // A null result from QuerySubYiZhuInfo is treated as having no sub-orders.
            var yzDatas = QuerySubYiZhuInfo(yzNo) ?? new List<PatientYiZhuRec>();
            foreach (var yz in yzDatas)
            {
                yz.ReceiveDeptId = receiveDeptId;
                // Fee lines with IsGroupBinding set keep their own ReceiveDeptId, and every other
                // line takes the new department.
                foreach (var fare in yz.YzFareDatas)
                {
                    //检测是否为组合子记录
                    if (!fare.IsGroupBinding)
                    {
                        fare.ReceiveDeptId = receiveDeptId;
                    }
                }
            }

            // The edited row's own fee lines are updated separately from the sub-orders, using the
            // same IsGroupBinding rule.
            foreach (var fare in yzRow.YzFareDatas)
            {
                if (!fare.IsGroupBinding)
                {
                    fare.ReceiveDeptId = receiveDeptId;
                }
            }
        }

        void YzDeptLostFocus(object obj)
        {
            RecDeptNext();
        }


        void JiJiaUnitSelectedChanged(object obj)
        {

        }

        #region 数量变化监听事件

        /// <summary>
        /// 总量变化监听事件
        /// </summary>
        /// <param name="obj"></param>
        void TotalCountChanged(object obj)
        {
            var yzRow = YiZhuEditRow;
            // A null TotalNum leaves every fee line as it is.
            if (yzRow == null || yzRow.YzFareDatas == null
                || yzRow.TotalNum == null)
            {
                return;
            }

            // RowTypeName returns a code string that chooses the rule. Row types other than "12"
            // go to SetQuantity with isMustUpdate true, so every non-route fee line is rewritten
            // and no single dose is copied.
            var rowInfo = RowTypeName(yzRow);
            //批量修改用药频率
            if ("12".Equals(rowInfo))
            {
                foreach (var fare in yzRow.YzFareDatas)
                {
                    // Each line gets the total times its own SingleNum, with 1 used when that is
                    // null. For example, a total of 3 and a SingleNum of 2 give 6. This path skips
                    // SetQuantity and CalcSelectedMoney.
                    fare.Quantity = yzRow.TotalNum.Value * fare.SingleNum.GetValueOrDefault(1);
                }
                return;
            }
            //处理数量信息
            SetQuantity(yzRow, (decimal)yzRow.TotalNum, true);
        }

        /// <summary>
        /// 单词用量变化监听事件
        /// </summary>
        /// <param name="obj"></param>
        void OnceCountChanged(object obj)
        {
            var yzRow = YiZhuEditRow;
            if (yzRow == null || yzRow.YzFareDatas == null)
            {
                return;
            }

            decimal? totalQuantity = null;

            //处理联合数量信息
            var rowInfo = RowTypeName(yzRow);

            //医嘱开立界面
            if ("08".Equals(rowInfo) || "00".Equals(rowInfo) || "36".Equals(rowInfo) || "98".Equals(rowInfo)
                  || (yzRow.IsOnceCountEdit && yzRow.IsTotailCountEdit))
            {
                // For these row types, or when both counts are editable, the total is derived from
                // the row, its type and GeiYaoPinLvDatas, and is written back to TotalNum.
                yzRow.TotalNum = CalculateTotalNumberUtil.CalcTotalNum(yzRow, rowInfo, GeiYaoPinLvDatas);
                totalQuantity = yzRow.TotalNum;
            }

            //没有需要计算总数量的数据，默认获取单词量
            if (totalQuantity == null || totalQuantity == 0)
            {
                // A total that is null or zero falls back to the single dose, and a null single
                // dose reaches SetQuantity as 0.
                totalQuantity = yzRow.SingleNum;
            }

            //处理数量信息
            SetQuantity(yzRow, totalQuantity.GetValueOrDefault());
        }


        /// <summary>
        /// 设置打印数量方法
        /// 计算规则：
        /// 单词频次，每日频次，单词频次有小数的按照一次一片计算
        /// 其余频次在第1次没有则打印总数，如第十天钩量，则为0.5片打印欸有则，则根据正常打印
        /// </summary>
        /// <param name="yzRow"></param>
        private void SetQuantity(PatientYiZhuRec yzRow, decimal quantity, bool isMustUpdate = false)
        {
            if (yzRow == null || yzRow.YzFareDatas == null)
            {
                return;
            }

            //长期医嘱，提示长期嘱托量
            if (yzRow.Virtue == 1 && !string.IsNullOrEmpty(yzRow.LongSingleQuantity))
            {
                // For Virtue 1 with a non-empty LongSingleQuantity, that text replaces the passed
                // quantity. Decimal.Parse throws if the text is not a number.
                quantity = Decimal.Parse(yzRow.LongSingleQuantity);
            }

            decimal singalNum = yzRow.SingleNum.GetValueOrDefault();

            //必须更新全部数量，则丢弃单次用量
            if (isMustUpdate)
            {
                // A value of 0 stops the SingleNum copy further down.
                singalNum = 0;
            }

            foreach (var fareRow in yzRow.YzFareDatas)
            {
                // Route lines (IsTuJingData true) are never changed.
                if (fareRow.IsTuJingData == true)
                {
                    continue;
                }
                //第一次强制更新
                if (!isMustUpdate && "0".Equals(fareRow.Farely))
                {
                    // The flag is never reset inside the loop, so the first line with Farely "0"
                    // and every line after it are updated. For lines with Farely "1", "0", "1",
                    // the first line is left alone and the other two change.
                    isMustUpdate = true;
                }

                if (isMustUpdate)
                {
                    var rowInfo = RowTypeName(yzRow);
                    // For types 36, 37 and 38, only lines with Flag 1 change, to quantity times
                    // their SingleNum (default 1), and the single dose is never copied.
                    if ("36".Equals(rowInfo) || "37".Equals(rowInfo) || "38".Equals(rowInfo))
                    {
                        //采血试管和其他费别，数量变化，不变化总数
                        if (quantity > 0 && fareRow.Flag == 1)
                        {
                            fareRow.Quantity = quantity * fareRow.SingleNum.GetValueOrDefault(1);
                        }
                        continue;
                    }
                    else
                    {
                        // A quantity of zero or less leaves Quantity unchanged, but SingleNum may
                        // still be copied below.
                        if (quantity > 0)
                        {
                            if (rowInfo.Contains("西药") || rowInfo.Equals("98") || rowInfo.Equals("36"))
                            {
                                var yaoPinYaoRow = YaoPinDatas.FirstOrDefault(x => x.Value("YpCode") == fareRow.ItemCode);

                                // Quantities below 1 are raised to 1, so 0.5 becomes 1.
                                decimal totalNum = quantity < 1 ? 1 : quantity;

                                //大包装打印数量，等比增大
                                Dictionary<string, Object> totalInfo = TotalBigInfo(fareRow.ItemCode, totalNum, yzRow.SingleNum);
                                fareRow.Quantity = Convert.ToDecimal(totalInfo["PrintQuantity"]);
                                // When several lines match, the row keeps the SellTotalInfo of the
                                // last one processed.
                                yzRow.SellTotalInfo = totalInfo["SellTotalInfo"].ToString();

                            }
                            else
                            {
                                fareRow.Quantity = quantity;
                            }
                        }

                        //如果是医嘱模态，默认更新数据为原有数据
                        if (singalNum > 0)
                        {
                            fareRow.SingleNum = singalNum;
                        }
                    }
                }
            }

            // Money is recalculated after the loop even when no line changed.
            CalcSelectedMoney();
        }

        /// <summary>
        /// 计算药品大包装数量和售价
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Object> TotalBigInfo(string ypCode, decimal quantity, decimal? singNum)
        {

            // The drug is found by matching YpCode in YaoPinDatas against the item code.
            dynamic yaoPinRow = YaoPinDatas.FirstOrDefault(x => x.Value("YpCode") == ypCode);
            var totalQuantity = quantity < 1 ? 1 : quantity;

            var result = new Dictionary<string, Object>()
                {
                    { "PrintQuantity", totalQuantity },
                    { "SellTotalInfo", "" }
                };

            // Package rounding applies only when IsSplitUseBigPackage is on, YiZhuType is not 1
            // and the drug's Dosage is 0. For a total of 25 and a PackRation of 10, shang is 3,
            // PrintQuantity is 30 and SellTotalInfo is "3" followed by the unit name from
            // JiLiangUtilDatas.
            if (SysConstant.IsSplitUseBigPackage && YiZhuType != 1)
            {
                if ((int) yaoPinRow.Dosage == 0)
                {
                    var rate = (int) yaoPinRow.PackRation;
                    //获取倍数
                    var shang = (int) Math.Ceiling((double) totalQuantity / rate);

                    var unitName = JiLiangUtilDatas[yaoPinRow.Unit].ToString();
                    result["SellTotalInfo"] = string.Format("{0}{1}",
                        shang, unitName);
                    result["PrintQuantity"] = shang * rate;
                }
            }

            //长期医嘱打印处理
            if (YiZhuType == 1 && singNum.HasValue && (int) yaoPinRow.Dosage == 1)
            {
                // For YiZhuType 1 with Dosage 1 and a known single dose, PrintQuantity ignores the
                // quantity. A single dose of 15 with a PackRation of 10 gives 2.
                decimal rate = Convert.ToDecimal(yaoPinRow.PackRation);
                result["PrintQuantity"] = (int) Math.Ceiling(singNum.Value / rate);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// 失去焦点切换到关注数量列
        /// </summary>
        /// <param name="obj"></param>
        void NumberLostFocus(object obj)
        {
            if (YiZhuEditRow == null) return;

            // An argument of "1" means the single-dose cell. Anything else, including null, moves
            // to the total count.
            var isOnce = ("1").Equals(obj?.ToString());
            // Setting this makes the next OpeningDoctZt call cancel the panel.
            IsOnceOrTotalFocus = true;

            if (isOnce)
            {
                OnceCountNext();
            }
            else
            {
                TotalCountNext();
            }
        }

        void OpeningDoctZt(object obj)
        {
            if (obj is PanelOpeningEventArgs args)
            {
                // The panel opens only when OpenDrugWayCodes, a comma-delimited list, contains the
                // route code, FyzNo is 0 and DoctorZt is blank.
                var row = YiZhuEditRow;
                //判断是否为余药滴数，且次数是否为空，且医嘱未发送
                if (OpenDrugWayCodes.Contains("," + row.DrugWayCode + ",") && row.FyzNo == 0 && string.IsNullOrWhiteSpace(row.DoctorZt))
                {
                    row.DocZhuTuoFocuseOpen = true;
                }
                else
                {
                    args.Cancel = true;
                }

                //数量失去焦点关闭检索面板
                if (IsOnceOrTotalFocus)
                {
                    // This runs after the check above, so it cancels the opening even when
                    // DocZhuTuoFocuseOpen has just been set to true.
                    args.Cancel = true;
                    IsOnceOrTotalFocus = false;
                }
            }
        }

    }
}
