/*
 * Shows fees, notices and a cost summary for the selected outpatient order. Selecting an order
 * filters its cost rows from the shared YzCostCacheList into YiZhuFeiYongList, then rebuilds the
 * summary text from that list. ShowYongYaoTiShi keeps at most one notice open in the builder field
 * and closes the old one through CloseNotifier before showing a new one. DelYzFareCache removes
 * one order's rows from the cache, and YzEnterProcess turns Enter into adding a top-level or child
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using RenneZa.His.MenZhen.ViewModel;
using System.Windows;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医嘱页面
    /// </summary>
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// 显示费用明细到界面
        /// </summary>
        private void ShowFareToView(MzYzRecViewModel yzRecModel)
        {
            if (yzRecModel == null)
                return;

            if (string.IsNullOrWhiteSpace(yzRecModel.YzCode))
                return;

            if (YiZhuFeiYongList != null)
                YiZhuFeiYongList.Clear();

            this.YiZhuFeiYongList = (from item in YzCostCacheList where item.YzCode == yzRecModel.YzCode select item).ToList();

            // The city-level column is shown only when the global flag is on and the selected
            // order's FareType is 4.
            if (IsShowCityLevel)
                IsShowCityLevelExt = yzRecModel.FareType == 4;
            else
                IsShowCityLevelExt = false;

            this.YiZhuFeiYongList.ForEach((item) =>
            {
                if (item == null)
                    return;
                // The suffix check stops repeated selections from appending the level again; for
                // example, name "X" with level "A" becomes "X-A" once.
                if (item.FareType == 4 && !string.IsNullOrEmpty(item.CityLevel) && !(item.FareShowName ?? string.Empty).EndsWith("-" + item.CityLevel))
                    item.FareShowName += "-" + item.CityLevel;
            });

            // This runs after the filter on purpose, because the drug sum in ShowYzFyStr reads the
            // freshly filtered YiZhuFeiYongList.
            YzFyTjStr = ShowYzFyStr(yzRecModel);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// 显示药品剂型信息提示
        /// </summary>
        private void ShowYongYaoTiShi(MzYzRecViewModel yzRecModel)
        {
            try
            {
                if (IsMbEdit)
                    return;

                if (yzRecModel == null)
                    return;

                if (string.IsNullOrWhiteSpace(yzRecModel.YzTypeCode))
                    return;

                if (!string.Equals(yzRecModel.YzTypeCode, HisConstant.YaoPinYzCode) && !string.Equals(yzRecModel.YzTypeCode, HisConstant.ZhongCaoYaoYzCode))
                    return;

                if (OpenYiZhuDatas?.Count <= 0)
                    return;

                // The notice is shown only when system parameter SYS_PA_100190 reads "0", which is
                // also its default when unset.
                if (!"0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100190, "0", false)))
                    return;

                // The selected record must be one of the currently open records; otherwise no
                // notice is shown.
                var model = OpenYiZhuDatas.FirstOrDefault(item => item == yzRecModel);
                if (model == null)
                    return;

                if (builder != null)
                    CloseNotifier();

                if (model != null)
                {
                    // TiShiText is resolved at runtime through dynamic, so a missing member throws
                    // and is swallowed by the catch; a null value becomes empty and falls back to
                    // the default text.
                    string showText = Convert.ToString(((dynamic)model).TiShiText);
                    if (string.IsNullOrEmpty(showText))
                        showText = "药品剂型信息只能在医嘱登记修改";

                    // A duration of int.MaxValue with AutoClose(false) keeps the notice up until
                    // CloseNotifier closes it.
                    builder = Notifier?.Builder(showText, "提示", IconType.Info, int.MaxValue).AutoClose(false);
                    builder?.Notice();
                }
            }
            catch (Exception) { }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseNotifier()
        {
            try
            {
                builder.Close();
                // Clearing the field lets the next caller see that no notice is open.
                builder = null;
            }
            catch (Exception) { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ShowYzFyStr(MzYzRecViewModel yzRecModel)
        {
            decimal totalAumont = 0;
            decimal durgAumont = 0;

            if (YiZhuList.Count > 0)
            {
                // Only orders with YzBillingType 1 count toward the total and the drug amount.
                var cureList = YiZhuList.ToList().FindAll(item => item.YzBillingType == 1);

                if (cureList.Count > 0)
                {
                    cureList.ToList().ForEach(cItem =>
                    {
                        // Drug amount adds Aumont plus ActuallyAmount for fee rows of orders
                        // executed by the three pharmacies, but only rows in YiZhuFeiYongList,
                        // which holds the selected order's fees.
                        if (cItem.ExecDptName == "西药房" || cItem.ExecDptName == "中药房" || cItem.ExecDptName == "草药房")
                        {
                            if (this.YiZhuFeiYongList != null && this.YiZhuFeiYongList.Count > 0)
                            {
                                this.YiZhuFeiYongList.ForEach(yzCostItem =>
                                {
                                    if (yzCostItem != null && yzCostItem.YzCode == cItem.YzCode)
                                        durgAumont += (yzCostItem.Aumont + yzCostItem.ActuallyAmount);
                                });
                            }
                        }
                        totalAumont += (cItem.UnitPrice * cItem.TotalNum);
                    });
                }
            }

            // A zero total becomes 1 so the ratio never divides by zero, and the text then shows a
            // total of 1. For example, a drug amount of 30 against a total of 120 gives 25%.
            if (totalAumont == 0)
                totalAumont = 1;

            var showStr = string.Format("医嘱共计：{0}条(总额：{1}，药物比：{2}%)", this.YiZhuList.Count, totalAumont, Math.Round(((durgAumont / totalAumont) * 100), 4));

            // Without a selected record, the current order's cost is left out of the text.
            if (yzRecModel != null)
                return string.Format("{0}，当前选择医嘱费用：{1}", showStr, (yzRecModel.UnitPrice * yzRecModel.TotalNum));

            return showStr;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DelYzFareCache(string yzCode)
        {
            if (this.YzCostCacheList == null)
                return;

            if (this.YzCostCacheList.Count == 0)
                return;

            List<RenneZa.His.Models.Model.MzYzCostRecViewModel> todelList = (from cItem in this.YzCostCacheList where cItem.YzCode == yzCode select cItem).ToList();

            if (todelList == null)
                return;

            if (todelList.Count == 0)
                return;

            // Removing items by walking a separate list keeps the cache from changing while it is
            // being enumerated.
            foreach (RenneZa.His.Models.Model.MzYzCostRecViewModel item in todelList)
                this.YzCostCacheList.Remove(item);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// 医嘱界面回车处理
        /// </summary>
        internal void YzEnterProcess()
        {
            if (SelectedYiZhuItem == null)
                return;
            //新增新医嘱
            try
            {
                // An FyzCode of "0" marks a top-level order, so Enter adds a new order; any other
                // value adds a child order. Failures are sent as a warning through the parent
                // fragment's messenger.
                if (string.Equals(SelectedYiZhuItem.FyzCode, "0"))
                    OnCommandYzAdd(null);
                else                  //新增子医嘱
                    OnCommandYzAddChild(null);
            }
            catch (Exception ex)
            {
                Fragment.ParentFragment?.Messager?.Send(ex.Message, IconType.Warning);
            }
        }
    }
}
